using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view side of the battle: one BattleSoldier a logical unit. Each frame it takes the logical
/// commands (animations, sounds, damage numbers) and plays its soldiers' animations on. Each unit's
/// art is loaded into the pool, bound to the 2D engine and shown in a model slot once it arrives.
/// </summary>
public class BattleSoldierManager
{
	private readonly Dictionary<int, BattleSoldier> soldiers_ = new Dictionary<int, BattleSoldier>();
	private readonly Dictionary<uint, string> names_ = new Dictionary<uint, string>();
	private readonly AssetPool pool_ = new AssetPool();

	public BattleSoldierManager()
	{
		// The pool loads through the loader service and binds to the 2D engine, and the units' sights
		// play their sounds (without a title first, nothing else makes the sound player): all are up first.
		_ = ServiceLocator<AsyncAssetLoader>.Instance;
		_ = Singleton<E2dCoreBinder>.Instance;
		_ = ServiceLocator<SoundPlayer>.Instance;
	}

	public BattleSoldier add(int handle, string soldierId, DamageParameter damageParameter, string model)
	{
		var soldier = soldiers_[handle] = new BattleSoldier(handle, soldierId, damageParameter);
		soldier.Model = new GameObject(model + ".gmbnrf").AddComponent<E2dModel>();
		pool_.loadAsset(soldierId);
		return soldier;
	}

	public void remove(int handle)
	{
		Object.Destroy(soldiers_[handle].Model.gameObject);
		soldiers_.Remove(handle);
	}

	/// <summary>
	/// The battle is over: the model slots are freed and the unit art unbound and unloaded.
	/// </summary>
	public void clear()
	{
		foreach (var soldier in soldiers_.Values)
		{
			Object.Destroy(soldier.Model.gameObject);
		}
		pool_.clear();
		Debug.Log("view: unit art released");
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
			E2dModel model = soldier.Model;
			if (null == model.ModelKindInfo && pool_.isLoadModel(model.name))
			{
				Singleton<E2dCoreBinder>.Instance.register();
				model.setup(Singleton<E2dCoreBinder>.Instance.ModelBinder, model.name);
				Debug.Log("view: " + soldier.SoldierId + "#" + soldier.Handle + " art " + model.name + " loaded into model slot " + model.ModelId);
			}
			if (null != model.ModelKindInfo)
			{
				model.Position = getViewPositionFromLogicalPosition(logical.getByHandle(soldier.Handle).Position, 0);
			}
		}
	}
}
