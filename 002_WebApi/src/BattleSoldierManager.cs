using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view side of the battle: one BattleSoldier a logical unit. Each frame it takes the logical
/// commands (animations, sounds, damage numbers) and plays its soldiers' animations on.
/// </summary>
public class BattleSoldierManager
{
	private readonly Dictionary<int, BattleSoldier> soldiers_ = new Dictionary<int, BattleSoldier>();
	private readonly Dictionary<uint, string> names_ = new Dictionary<uint, string>();

	public BattleSoldier add(int handle, string soldierId, DamageParameter damageParameter)
	{
		return soldiers_[handle] = new BattleSoldier(handle, soldierId, damageParameter);
	}

	public void remove(int handle)
	{
		soldiers_.Remove(handle);
	}

	public BattleSoldier getByHandle(int handle)
	{
		BattleSoldier soldier;
		return soldiers_.TryGetValue(handle, out soldier) ? soldier : null;
	}

	/// <summary>
	/// The unit id a soldier hash was made from.
	/// </summary>
	public string getSoldierId(uint hash)
	{
		string name;
		return names_.TryGetValue(hash, out name) ? name : string.Empty;
	}

	public string getSkillName(uint hash)
	{
		return getSoldierId(hash);
	}

	/// <summary>
	/// The FNV-1a hash of a name; the name is kept so the hash can be read back.
	/// </summary>
	public uint getHash(string name)
	{
		uint hash = 2166136261u;
		foreach (char c in name)
		{
			hash = (hash ^ c) * 16777619u;
		}
		names_[hash] = name;
		return hash;
	}

	public uint getEffectHash(string name) { return getHash(name); }
	public uint getSeHash(string name) { return getHash(name); }

	public Vector3 getViewPositionFromLogicalPosition(Vector3 position, int side)
	{
		return position;
	}

	/// <summary>
	/// Takes the commands in order up to the first empty one, clearing each, then plays the frame.
	/// </summary>
	public unsafe void update(BattleSharedObjectManager.LogicalCommand* commands, int size, BattleSharedObjectManager.SharedInfo* infos, BattleLogicalSoldierManager logical, float deltaTime)
	{
		for (int i = 0; i < size && commands[i].none.type != BattleSharedObjectManager.CommandType.NONE; ++i)
		{
			var command = commands[i];
			commands[i].none.clear();
			switch (command.none.type)
			{
			case BattleSharedObjectManager.CommandType.SE:
				ServiceLocator<SoundPlayer>.Instance.sePlay(command.se.seHash, 1f);
				break;
			case BattleSharedObjectManager.CommandType.ANIMATION:
				var soldier = getByHandle(command.animation.soldierHandle);
				if (null != soldier)
				{
					soldier.setAnimation(command.animation.animationId, command.animation.isLoop, command.animation.isOverwrite, infos + logical.handleToIndex(soldier.Handle));
				}
				break;
			case BattleSharedObjectManager.CommandType.AVOID:
				Debug.Log("view: #" + command.avoid.soldierHandle + " avoids");
				break;
			case BattleSharedObjectManager.CommandType.SKILLMISS:
				Debug.Log("view: #" + command.skillMiss.soldierHandle + " skill misses");
				break;
			}
		}
		foreach (var soldier in soldiers_.Values)
		{
			soldier.update(deltaTime, infos + logical.handleToIndex(soldier.Handle));
		}
	}
}
