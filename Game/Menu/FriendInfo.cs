/*
 * Plain data holders for a friend's profile and the leader unit shown with it; FriendInfo builds
 * its own Unit, so leaderUnit starts non-null.
 */
using UnityEngine;

namespace Menu
{
	public class FriendInfo
	{
		public double id;
		public string name;
		public int level;
		public int state;
		public bool locked;
		public string comment;
		public string guild;
		public string finalLogin;
		public Unit leaderUnit = new Unit();
	}
	
	public class Unit
	{
		public string soldierId;
		public Sprite icon;
		public int level;
		public int maxLevel;
		public int hp;
		public int atk;
		public string skillId;
		public int skillLevel;
		public int skillCost;
	}
}
