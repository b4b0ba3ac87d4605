using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The unmanaged records the battle logic and its view share: one SharedInfo a pooled soldier, the
/// damage storage, and the logical commands the logic writes for the view each frame.
/// </summary>
public static class BattleSharedObjectManager
{
	public struct Position3
	{
		public float x;
		public float y;
		public float z;
		public void fromVector3( ref Vector3 v )
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}
	}

	/// <summary>
	/// A unit's fixed numbers. front is +1 for side 0 (toward larger x) and -1 for side 1.
	/// </summary>
	public unsafe struct Specs
	{
		public int side;
		public int sizeGrid;
		public int front;
		public int unitId;
		public int playerHash;
		public uint soldierHash;
		public int life;
		public int attack;
		public int attackRange;
		public float speed;
		public float knockbackSpeed;
		public float attackInterval;
		public bool isTank;
		public bool isRaidBoss;
		public fixed uint skillNameHash[3];
		public fixed float skillInterval[3];
		public fixed uint damageHash[4];
	}

	public struct View
	{
		/// <summary>
		/// Written by the view: how many times the current animation has finished (0 when it starts).
		/// </summary>
		public int animationLoopCount;
	}

	public struct SharedInfo
	{
		public View view;
		public Specs specs;
	}

	public enum DamageType
	{
		Normal,
		TYPE_ATKSPD_BUFF,
		TYPE_TEIDAN,
	}

	/// <summary>
	/// A hit waiting to land at time. A slot with targetHandle -1 is free.
	/// </summary>
	public struct Damage
	{
		public int srcHandle;
		public int targetHandle;
		public int type;
		public int range;
		public DamageParameter.HitParameter damage;
		public Position3 origin;
		public float time;
		public float viewDelay;
		public uint hash0;
		public uint hash1;
		public uint hash2;
		public uint hash3;
		public Damage( int srcHandle, int targetHandle, DamageType type, ref DamageParameter.HitParameter damage, int range, Position3 origin, float time, float viewDelay, uint hash0, uint hash1, uint hash2, uint hash3 )
		{
			this.srcHandle = srcHandle;
			this.targetHandle = targetHandle;
			this.type = (int)type;
			this.range = range;
			this.damage = damage;
			this.origin = origin;
			this.time = time;
			this.viewDelay = viewDelay;
			this.hash0 = hash0;
			this.hash1 = hash1;
			this.hash2 = hash2;
			this.hash3 = hash3;
		}
		public void clear()
		{
			this = new Damage();
			srcHandle = -1;
			targetHandle = -1;
		}
	}

	public unsafe struct DamageStorage
	{
		public int count;
		public int maxCount;
		public Damage* damages;
	}

	/// <summary>
	/// The effect names the view has hashed so far.
	/// </summary>
	public struct EffectNameHash
	{
		public int count;
	}

	public enum CommandType
	{
		NONE, SE, EFFECT, PARTICLE, ANIMATION, DAMAGE, SKILLMISS, AVOID,
	}

	public struct NoneCommand { public CommandType type; public void clear() { this = new NoneCommand(); } }
	public struct SeCommand { public CommandType type; public uint seHash; public int soldierHandle; public void clear() { this = new SeCommand { type = CommandType.SE, soldierHandle = -1 }; } }
	public struct EffectCommand
	{
		public CommandType type;
		public int soldierHandle;
		public uint effectHash;
		public int attachNode;
		public int targetSoldierHandle;
		public int targetNode;
		public bool isTail;
		public int callbackNum;
		public Position3 targetPosition;
		public bool isBuff;
		public void clear() { this = new EffectCommand { type = CommandType.EFFECT, soldierHandle = -1, targetSoldierHandle = -1, targetNode = -1, callbackNum = -1 }; }
	}
	public struct ParticleCommand { public CommandType type; public int soldierHandle; public Position3 position; public uint effectHash; public int attachNode; public bool isLoop; public void clear() { this = new ParticleCommand { type = CommandType.PARTICLE, soldierHandle = -1, attachNode = -1 }; } }
	public struct AnimationCommand { public CommandType type; public int soldierHandle; public int animationId; public bool isLoop; public bool isOverwrite; public void clear() { this = new AnimationCommand { type = CommandType.ANIMATION, soldierHandle = -1 }; } }
	public struct DamageViewCommand { public CommandType type; public int soldierHandle; public int damage; public int advantage; public void clear() { this = new DamageViewCommand { type = CommandType.DAMAGE, soldierHandle = -1 }; } }
	public struct SkillMissCommand { public CommandType type; public int soldierHandle; public void clear() { this = new SkillMissCommand { type = CommandType.SKILLMISS, soldierHandle = -1 }; } }
	public struct AvoidCommand { public CommandType type; public int soldierHandle; public void clear() { this = new AvoidCommand { type = CommandType.AVOID, soldierHandle = -1 }; } }

	/// <summary>
	/// One logical command; every member starts with its type, so none.type tells which one it is.
	/// </summary>
	[StructLayout( LayoutKind.Explicit )]
	public struct LogicalCommand
	{
		[FieldOffset( 0 )] public NoneCommand none;
		[FieldOffset( 0 )] public SeCommand se;
		[FieldOffset( 0 )] public EffectCommand effect;
		[FieldOffset( 0 )] public ParticleCommand particle;
		[FieldOffset( 0 )] public AnimationCommand animation;
		[FieldOffset( 0 )] public DamageViewCommand damageView;
		[FieldOffset( 0 )] public SkillMissCommand skillMiss;
		[FieldOffset( 0 )] public AvoidCommand avoid;
	}

	public struct SpawnCommand
	{
		public ViewCommand.Type type;
		public Position3 position;
		public Specs specs;
	}

	/// <summary>
	/// A command from the view to the logic.
	/// </summary>
	[StructLayout( LayoutKind.Explicit )]
	public struct ViewCommand
	{
		public enum Type { NONE, SPAWN }
		public struct None { public Type type; }
		[FieldOffset( 0 )] public None none;
		[FieldOffset( 0 )] public SpawnCommand spawn;
	}
}
