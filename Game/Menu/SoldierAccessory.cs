/*
 * Plain data types for the soldier library. SoldierInfo is one list entry, with an owned flag, the
 * base and evolution ids and a sort index. SoldierDetailInfo holds the text, rarity, voice, love
 * rank, scripts and sprites for one soldier's detail view.
 */
using UnityEngine;

namespace Menu
{
	public struct SoldierInfo
	{
		public bool valid;
		public string id;
		public string evoId;
		public int index;
		
		/// <summary>
		/// This constructor is private, so code outside the struct fills entries field by field, as
		/// SoldierLibraryHandler.setup does.
		/// </summary>
		private SoldierInfo(bool valid ,string id, string evoId, int index)
		{
			this.valid = valid;
			this.id = id;
			this.evoId = evoId;
			this.index = index;
		}
	}
	
	public class SoldierDetailInfo
	{
		public string soldierId;
		public Sprite baseArtFull;
		public Sprite evoArtFull;
		public Sprite baseArtBustup;
		public Sprite evoArtBustup;
		
		public string name;
		public float rarity;
		public string comment;
		public string eventScript1;
		public string eventScript2;
		public string voiceId;
		public int bestLoveRank;
		public bool isHadEvolution;
	}
}
