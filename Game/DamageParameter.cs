/*
 * Holds the parameters of one battle hit: element types, move speed and timed status effects,
 * attack and defense values, and hit presentation. Each nested struct has the same clear, destroy,
 * add, save and load members, and the outer class calls them in turn. save and load move the base,
 * attack and defense parts through a Hashtable, one key per struct type name, while the event part
 * stays local. Static builders turn an attacker or a plain value into a HitParameter. The update
 * methods add to or edit the status list, and the get methods fold those effects into base values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bitmap;

public class DamageParameter
{
	public struct ElementTypes {
		private int type1_;
		private int type2_;
		/// <summary>
		/// Slot 0 reads and writes type1_. Any other index reads as White, but writes go to type2_,
		/// so the setter never fails on a bad index.
		/// </summary>
		public DamageParameter.ElementType this[int i] {
			get {
				switch( i ) {
				case 0:
					return (DamageParameter.ElementType)type1_;
				case 1:
					return (DamageParameter.ElementType)type2_;
				}
				return DamageParameter.ElementType.White;
			}
			set {
				switch( i ) {
				case 0:
					type1_ = (int)value;
					break;
				default:
					type2_ = (int)value;
					break;
				}
			}
		}
		/// <summary>
		/// Per slot, lhs wins unless it is White (0), then rhs is taken. For example lhs {White,
		/// Red} and rhs {Blue, Green} give {Blue, Red}. Writing to this is safe even when this is
		/// lhs, because each slot is read before it is written.
		/// </summary>
		public void merge(ref DamageParameter.ElementTypes lhs, ref DamageParameter.ElementTypes rhs) {
			for( int i = 0; i < Length; i++ ) {
				this[i] = (int)lhs[i]==0 ? rhs[i] : lhs[i];
			}
		}
		public int Length { get{ return 2; } }
		/// <summary>
		/// Writes an int pair under the key "ElementTypes". Hashtable.Add throws if the key is
		/// already there, so each table can be saved into only once.
		/// </summary>
		public void save(Hashtable table) {
			int[] arr = new int[]{ type1_, type2_ };
			table.Add( GetType().Name, arr );
		}
		/// <summary>
		/// Expects the entry as an object array of boxed doubles. Each value is unboxed as a double
		/// before the int cast, so any other boxed type throws. A missing key, or fewer than two
		/// values, returns false and leaves the fields unchanged.
		/// </summary>
		public bool load(Hashtable table) {
			object[] val = (object[])table[ GetType().Name ];
			if( val == null || val.Length < 2 ) {
				return false;
			}
			type1_ = (int)(double)val[0];
			type2_ = (int)(double)val[1];
			return true;
		}
	}
	
	public struct BaseParameter
	{
		public DamageParameter.ElementTypes elementTypes;
		public Defs.Soldier.AttackRange range;
		public float moveSpeed;
		public List<BattleContinuousEffect> status;
		/// <summary>
		/// clear reuses an existing status list, so anything else holding that list sees it
		/// emptied. It also sets moveSpeed to 1, not 0.
		/// </summary>
		public void clear() {
			for( int i = 0; i < elementTypes.Length; i++ ) {
				elementTypes[i] = DamageParameter.ElementType.White;
			}
			range = Defs.Soldier.AttackRange.None;
			moveSpeed = 1f;
			if( status == null ) {
				status = new List<BattleContinuousEffect>();
			} else {
				status.Clear();
			}
		}
		public void destroy() {
			if( status != null ) {
				status.Clear();
			}
			status = null;
		}
		/// <summary>
		/// status takes a copy of lhs's list (or keeps its own when it is lhs's) with rhs's effects
		/// appended. range is not combined and keeps the target's value.
		/// </summary>
		public void add(ref DamageParameter.BaseParameter lhs, ref DamageParameter.BaseParameter rhs) {
			elementTypes.merge( ref lhs.elementTypes, ref rhs.elementTypes );
			// Move speeds are summed. Two freshly cleared parameters therefore give 2, not 1.
			moveSpeed = lhs.moveSpeed + rhs.moveSpeed;
			if( status != lhs.status ) {
				status = new List<BattleContinuousEffect>( lhs.status );
			}
			status.AddRange( rhs.status );
		}
		/// <summary>
		/// The layout is [moveSpeed, range, then a (type, val, time) triple per effect]. Two
		/// effects give 2 + 2*3 = 8 floats. elementTypes goes under its own key.
		/// </summary>
		public void save(Hashtable table) {
			int index = 2;
			int size = status.Count;
			float[] arr = new float[ index + size*3 ];
			arr[0] = moveSpeed;
			arr[1] = (float)range;
			for( int i = 0; i < size; i++ ) {
				arr[index+i*3] = status[i].type;
				arr[index+i*3+1] = status[i].val;
				arr[index+i*3+2] = status[i].time;
			}
			table.Add( GetType().Name, arr );
			elementTypes.save( table );
		}
		/// <summary>
		/// elementTypes is loaded first, and a failure there returns false before moveSpeed, range
		/// or status change. status must already be non-null because it is cleared in place.
		/// </summary>
		public bool load(Hashtable table) {
			if( !elementTypes.load( table ) ) {
				return false;
			}
			object[] val = (object[])table[ GetType().Name ];
			if( val == null || val.Length < 2 ) {
				return false;
			}
			moveSpeed = (float)(double)val[0];
			range = (Defs.Soldier.AttackRange)(int)(double)val[1];
			int index = 2;
			// Leftover values that don't fill a whole triple are ignored. For example a length of
			// 9 gives (9-2)/3 = 2 effects.
			int size = (val.Length - index)/3;
			status.Clear();
			for( int i = 0; i < size; i++ ) {
				BattleContinuousEffect effect = new BattleContinuousEffect();
				effect.type = (int)(double)val[index+i*3];
				effect.val = (float)(double)val[index+i*3+1];
				effect.time = (float)(double)val[index+i*3+2];
				this.status.Add( effect );
			}
			return true;
		}
	}

	public struct AttackParameter
	{
		public float attack;
		public float skillPower;
		public float nockbackForce;
		public Defs.Damage.Kind kind;
		public int srcHandle;
		/// <summary>
		/// skillPower starts at 1 as a multiplier-style default. Every other field starts at zero
		/// or Normal.
		/// </summary>
		public void clear() {
			attack = 0f;
			skillPower = 1f;
			nockbackForce = 0f;
			kind = Defs.Damage.Kind.Normal;
			srcHandle = 0;
		}
		public void destroy() {
			
		}
		/// <summary>
		/// Only attack and nockbackForce are summed, and kind comes from lhs. skillPower and
		/// srcHandle keep the target's own values.
		/// </summary>
		public void add(ref DamageParameter.AttackParameter lhs, ref DamageParameter.AttackParameter rhs) {
			attack = lhs.attack + rhs.attack;
			nockbackForce = lhs.nockbackForce + rhs.nockbackForce;
			kind = lhs.kind;
		}
		public void save(Hashtable table) {
			// 条件に入れてるパラメータ以外は送信しないので情報が落ちてくる場合がある
			float[] arr = new float[] { attack, nockbackForce, (int)kind };
			table.Add( GetType().Name, arr );
		}
		/// <summary>
		/// After loading, skillPower and srcHandle are not in the table, so they keep whatever this
		/// instance held, which is 1 and 0 after clear.
		/// </summary>
		public bool load(Hashtable table) {
			object[] val = (object[])table[ GetType().Name ];
			if( val == null || val.Length < 3 ) {
				return false;
			}
			attack = (float)(double)val[0];
			nockbackForce = (float)(double)val[1];
			kind = (Defs.Damage.Kind)(int)(double)val[2];
			return true;
		}
	}

	public struct DefenseParameter
	{
		public float normalDefense;			// 通常防御
		public float skillDefense;			// 特殊防御
		public float tankDefense;			// TANK最大HP
		public float nockbackForce;
		public float avoid;
		public void clear() {
			normalDefense = 0f;
			skillDefense = 0f;
			tankDefense = 0f;	
			nockbackForce = 0f;
			avoid = 0f;
		}
		public void destroy() {
			
		}
		/// <summary>
		/// Only normalDefense and nockbackForce are summed. The other three fields keep the
		/// target's values, which is the same pair that save writes.
		/// </summary>
		public void add(ref DamageParameter.DefenseParameter lhs, ref DamageParameter.DefenseParameter rhs) {
			normalDefense = lhs.normalDefense + rhs.normalDefense;
			nockbackForce = lhs.nockbackForce + rhs.nockbackForce;
		}
		public void save(Hashtable table) {
			// 条件に入れてるパラメータ以外は送信しないので情報が落ちてくる場合がある
			float[] arr = new float[] { normalDefense, nockbackForce };
			table.Add( GetType().Name, arr );
		}
		public bool load(Hashtable table) {
			object[] val = (object[])table[ GetType().Name ];
			if( val == null || val.Length < 2 ) {
				return false;
			}
			normalDefense = (float)(double)val[0];
			nockbackForce = (float)(double)val[1];
			return true;
		}
	}

	public struct EventParameter 
	{
		public Side.Type attackerSide;
		public Vector3 hitPosition;
		public uint hitSound;
		public string hitParticle;
		public string hitCriticalParticle;
		public Dictionary<string,float> damageScale;
		/// <summary>
		/// clear gives a fresh damageScale dictionary each time rather than emptying the old one.
		/// Copies that shared the previous dictionary keep it.
		/// </summary>
		public void clear() {
			attackerSide = Side.Type.None;
			damageScale = new Dictionary<string, float>();
			resetDecoration();
		}
		public void destroy() {
			hitParticle = null;
			hitCriticalParticle = null;
			damageScale = null;
		}
		/// <summary>
		/// Side, position and damageScale come from lhs. The dictionary reference is shared, not
		/// copied. Sound and particles take lhs unless it is empty (0 or null), then rhs.
		/// </summary>
		public void add(ref DamageParameter.EventParameter lhs, ref DamageParameter.EventParameter rhs) {
			attackerSide = lhs.attackerSide;
			hitPosition = lhs.hitPosition;
			hitSound = lhs.hitSound==0 ? rhs.hitSound : lhs.hitSound;
			hitParticle = lhs.hitParticle==null ? rhs.hitParticle : lhs.hitParticle;
			hitCriticalParticle = lhs.hitCriticalParticle==null ? rhs.hitCriticalParticle : lhs.hitCriticalParticle;
			damageScale = lhs.damageScale;
		}
		public void resetDecoration() {
			hitPosition = Vector3.zero;
			hitSound = 0;
			hitParticle = null;
			hitCriticalParticle = null;
		}
		/// <summary>
		/// A category with no entry, or a null dictionary after destroy, scales by 1, so it stays
		/// unchanged.
		/// </summary>
		public float getDamageScale( string category ) {
			if( damageScale == null || !damageScale.ContainsKey( category ) ) {
				return 1;
			}
			return damageScale[category];
		}
		/// <summary>
		/// Only the sound is played, at volume 1 and only when hitSound is non-zero. The hit
		/// argument is not read.
		/// </summary>
		public void play(DamageParameter.HitParameter hit) {
			if( hitSound != 0 ) {
				SoundPlayer sound = ServiceLocator<SoundPlayer>.InstanceOrNull;
				sound.sePlay(hitSound, 1f);
			}
		}
	}
	
	[System.Flags]
	public enum AttackOption
	{
		None				= 0,
		CancelAction		= 1 << 0,
	}


	
	
	public DamageParameter()
	{
		clear();
	}
	/// <summary>
	/// Passing true skips clear, so status and damageScale stay null until assigned. clone relies
	/// on this before it overwrites every part.
	/// </summary>
	public DamageParameter( bool isNotCliear )
	{
		if( !isNotCliear ) {
			clear();
		}
	}
	
	public BaseParameter baseParam;
	public AttackParameter attack;
	public DefenseParameter defense;
	public EventParameter eventParam;

	/// <summary>
	/// A single generator is shared by all instances. RandomSeed reseeds it for everyone.
	/// </summary>
	private static PMath.Xorshift randomNumberGenerator_g = new PMath.Xorshift( 0 );
	private const int RANDOMRANGE = 65535;

	public void clear()
	{
		baseParam.clear();
		attack.clear();
		defense.clear();
		eventParam.clear();
	}
	
	public void destroy()
	{
		baseParam.destroy();
		attack.destroy();
		defense.destroy();
		eventParam.destroy();
	}

	public void save(Hashtable table) {
		baseParam.save( table );
		attack.save( table );
		defense.save( table );
	}
	/// <summary>
	/// The &amp;&amp; stops at the first failure, but parts already loaded keep their new values.
	/// The event part is never saved or loaded.
	/// </summary>
	public bool load(Hashtable table) {
		return 	baseParam.load(table) && 
				attack.load(table) && 
				defense.load(table);
	}

	public static DamageParameter loadFromHash(Hashtable table) {
		DamageParameter ret = new DamageParameter();
		if( !ret.load( table ) ) {
			ret = null;
			return null;
		}
		return ret;
	}

	/// <summary>
	/// The struct copies share reference fields, so the clone and the original use the same status
	/// list. addStatus or updateStatus on one shows in the other. Only the event part is fresh.
	/// </summary>
	public DamageParameter clone() {
		DamageParameter ret = new DamageParameter(true);
		ret.baseParam = this.baseParam;
		ret.attack = this.attack;
		ret.defense = this.defense;
		ret.eventParam.clear();
		return ret;
	}
	/// <summary>
	/// Overwrites all four parts of other, including the event part, and returns other, not this.
	/// </summary>
	public DamageParameter copy( DamageParameter other ) {
		other.baseParam = this.baseParam;
		other.attack = this.attack;
		other.defense = this.defense;
		other.eventParam = this.eventParam;
		return other;
	}
	
	/// <summary>
	/// Here lhs is this, so baseParam.add finds status equal to lhs.status and appends rhs's
	/// effects to this list in place instead of copying it.
	/// </summary>
	public DamageParameter add( DamageParameter other ) {
		baseParam.add( ref this.baseParam, ref other.baseParam );
		attack.add( ref this.attack, ref other.attack );
		defense.add( ref this.defense, ref other.defense );
		eventParam.add( ref this.eventParam, ref other.eventParam );
		return this;
	}

	private static int getRandom() {
		return randomNumberGenerator_g.range( 0, RANDOMRANGE );
	}
	
	public static uint RandomSeed {
		set {
			randomNumberGenerator_g.Seed = value;
		}
	}

	/// <summary>
	/// Uses getAttackDamage, so attack status effects count. The volume is floored at 0.001, so it
	/// stays positive even when debuffs push attack to zero or below.
	/// </summary>
	public static HitParameter buildHitParameter( DamageParameter attacker ) {
		float nockbackForce = (attacker.getKnockBackForce());
		HitParameter param = new HitParameter();
		param.volume = Mathf.Max(attacker.getAttackDamage(),0.001f);
		param.kind = (int)(attacker.attack.kind);
		param.elementTypes = attacker.baseParam.elementTypes;
		param.nockbackForce = nockbackForce;
		return param;
	}
	/// <summary>
	/// Unlike buildHitParameter, the volume is the raw attack value with no status effects and no
	/// minimum. True damage becomes a Fix hit with zero knockback.
	/// </summary>
	public static HitParameter buildSkillHitParameter( DamageParameter attacker ,bool isTrueDamage) {
		if(isTrueDamage) {
			return buildFixDamageParameter(attacker.attack.attack,0.0f);
		}
		HitParameter param = new HitParameter();
		param.volume = attacker.attack.attack;
		param.kind = (int)(attacker.attack.kind);
		param.elementTypes = attacker.baseParam.elementTypes;
		param.nockbackForce = attacker.getKnockBackForce();
		return param;
	}

	/// <summary>
	/// Healing is sent as negative volume with kind Recover. A direct heal gets knockback -10, and
	/// a buff heal gets none.
	/// </summary>
	public static HitParameter buildHealParameter( float healValue, bool isBuffHeal = false ) {
		HitParameter param = new HitParameter();
		param.volume = -healValue;
		param.kind = (int)Defs.Damage.Kind.Recover;
		param.nockbackForce = (isBuffHeal ? 0 : -10f );
		return param;
	}
	public static HitParameter buildFixDamageParameter( float attackValue, float nockbackForce = 0f ) {
		HitParameter param = new HitParameter();
		param.volume = attackValue;
		param.kind = (int)Defs.Damage.Kind.Fix;
		param.nockbackForce = nockbackForce;
		return param;
	}
	public static HitParameter buildKnockBackParameter( float knockBackValue ) {
		HitParameter param = new HitParameter();
		param.volume = knockBackValue;
		param.kind = (int)Defs.Damage.Kind.Knockback;
		return param;
	}
	public static HitParameter buildHpMaxBuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.HpMaxBuff;
		return param;
	}
	public static HitParameter buildAtkBuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AtkBuff;
		return param;
	}
	public static HitParameter buildAtkSpdBuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AtkSpdBuff;
		return param;
	}
	public static HitParameter buildAvdBuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AvdBuff;
		return param;
	}
	public static HitParameter buildHpMaxDebuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.HpMaxDebuff;
		return param;
	}
	public static HitParameter buildAtkDebuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AtkDebuff;
		return param;
	}
	public static HitParameter buildAtkSpdDebuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AtkSpdDebuff;
		return param;
	}
	public static HitParameter buildAvdDebuffParameter( float buffValue ) {
		HitParameter param = new HitParameter();
		param.volume = buffValue;
		param.kind = (int)Defs.Damage.Kind.AvdDebuff;
		return param;
	}
	public static HitParameter buildStunParameter( float stunValue ) {
		HitParameter param = new HitParameter();
		param.volume = stunValue;
		param.kind = (int)Defs.Damage.Kind.Stun;
		return param;
	}

	public struct HitParameter
	{
		public float volume;
		public int kind;
		public ElementTypes elementTypes;
		public int range;
		public float nockbackForce;
		/// <summary>
		/// range is not reset here, so it keeps any earlier value.
		/// </summary>
		public void clear() {
			volume = 0f;
			kind = 0;
			elementTypes = new ElementTypes();
			nockbackForce = 0;
		}
	}

	public enum ElementType
	{
		White = 0,
		Red,
		Green,
		Blue,
		None,
	}

	/// <summary>
	/// A null status list logs a warning and does nothing. A null action also returns early, before
	/// the filter runs.
	/// </summary>
	public void foreachStatusWhere( System.Predicate<BattleContinuousEffect> filter, System.Action<BattleContinuousEffect> act ) {
		if( baseParam.status == null ) {
			Debug.LogWarning("status_ == null");
			return;
		}
		if( act == null ) {
			return;
		}
		foreach( BattleContinuousEffect eff in baseParam.status ) {
			if( filter(eff) ) {
				act( eff );
			}
		}
	}

	/// <summary>
	/// Each matching effect is floored before it is added. For example attack 10 with effects 3.7
	/// and -1.2 gives 10 + 3 + (-2) = 11.
	/// </summary>
	public float getAttackDamage() {
		float ret = attack.attack;
		foreachStatusWhere(BattleContinuousEffect.isAttackEffect,
		(BattleContinuousEffect eff ) => {
			ret += Mathf.FloorToInt( eff.val );
		});
		return ret;
	}
	
	public float getAttackInterval( float baseAttackInterval ) {
		float ret = baseAttackInterval;
		
		foreachStatusWhere(BattleContinuousEffect.isAttackSpeedEffect, 
		(BattleContinuousEffect eff) => {
			ret += Mathf.FloorToInt( eff.val );
		});
		return ret;
	}

	/// <summary>
	/// Unlike the other getters, avoid effects are added without flooring.
	/// </summary>
	public float getAvoid() {
		float ret = defense.avoid;
		foreachStatusWhere(BattleContinuousEffect.isAvoidEffect,
		(BattleContinuousEffect eff) => {
			ret += eff.val;
		});
		return ret;
	}
	
	public float getHpMax( float hpMax ) {
		float ret = hpMax;
		foreachStatusWhere(BattleContinuousEffect.isHpMaxEffect,
		(BattleContinuousEffect eff) => {
			ret += Mathf.FloorToInt( eff.val );
		});
		return ret;
	}
	
	public float getKnockBackForce() {
		return attack.nockbackForce;
	}

	/// <summary>
	/// Permanent effects are skipped. Each other effect loses deltaTime and is removed once its
	/// time reaches 0 or less. For example time 1.5 with delta 0.5 leaves 1.0, and time 0.4 is
	/// removed. A delta of 0 does nothing.
	/// </summary>
	public void updateStatus( float deltaTime ) {
		if( deltaTime == 0 ) {
			return;
		}
		// Removals are collected and done after the index loop, so the list never shrinks while it
		// is being walked.
		List<BattleContinuousEffect> removes = new List<BattleContinuousEffect>();
		for(int i = 0,imax = baseParam.status.Count;i<imax;i++) {
			BattleContinuousEffect status = baseParam.status[i];
			if( status.isPermanentTimeEffect() ) {
				continue;
			}
			status.time = status.time - deltaTime;
			if( status.time <= 0 ) {
				removes.Add( baseParam.status[i] );
			} else {
				// The changed copy is stored back so the new time is kept.
				baseParam.status[i] = status;
			}
		}
		foreach( BattleContinuousEffect rm in removes ) {
			baseParam.status.Remove( rm );
		}
	}

	public void addStatus( BattleContinuousEffect status ) {
		baseParam.status.Add( status );
	}

	public void setStatus( List<BattleContinuousEffect> status ) {
		baseParam.status = status;
	}

	/// <summary>
	/// With time 0, the amount is merged into an existing ATTACK effect that also has time 0, if
	/// one exists. Otherwise a new effect is appended. Values are floored and clamped at
	/// -defaultAtk. For example, an existing 5 plus atk -12.7 gives 5 - 13 = -8, and an existing -5
	/// plus -8 clamps to -10 when defaultAtk is 10.
	/// </summary>
	public void updateAtkStatus( float atk, float time, float defaultAtk ) {
		if( time == 0 ) {
			int index = baseParam.status.FindIndex(
			(BattleContinuousEffect eff) => {
				return eff.type == (int)Defs.BattleContinuousEffect.Kind.ATTACK && 
					eff.time == 0;
			});
			if( 0 <= index ) {
				BattleContinuousEffect status = baseParam.status[index];
				status.val = Mathf.Max( status.val + Mathf.FloorToInt(atk), -defaultAtk );
				baseParam.status[index] = status;
				return;
			}
		}
		atk = Mathf.Max( (float)Mathf.FloorToInt( atk ), -defaultAtk );
		BattleContinuousEffect effect =
			new BattleContinuousEffect( (int)Defs.BattleContinuousEffect.Kind.ATTACK, atk, time );
		baseParam.status.Add( effect );
	}

	/// <summary>
	/// Same merge-or-append rule as updateAtkStatus, applied to ATK_SPEED and clamped at
	/// -defaultAtkInterval.
	/// </summary>
	public void updateAtkSpeedStatus( float atkSpeed, float time, float defaultAtkInterval ) {
		if( time == 0 ) {
			int index = baseParam.status.FindIndex(
			(BattleContinuousEffect eff) => {
				return eff.type == (int)Defs.BattleContinuousEffect.Kind.ATK_SPEED && 
					eff.time == 0;
			});
			if( 0 <= index ) {
				BattleContinuousEffect status = baseParam.status[index];
				status.val = Mathf.Max( status.val + Mathf.FloorToInt(atkSpeed), -defaultAtkInterval );
				baseParam.status[index] = status;
				return;
			}
		}
		atkSpeed = Mathf.Max( (float)Mathf.FloorToInt(atkSpeed), -defaultAtkInterval );
		BattleContinuousEffect effect =
			new BattleContinuousEffect( (int)Defs.BattleContinuousEffect.Kind.ATK_SPEED, atkSpeed, time );
		baseParam.status.Add( effect );
	}
	/// <summary>
	/// Same merge-or-append rule, applied to AVOID. The result is still floored here even though
	/// getAvoid adds avoid values without flooring.
	/// </summary>
	public void updateAvdStatus( float avoid, float time, float defaultAvoid ) {
		if( time == 0 ) {
			int index = baseParam.status.FindIndex(
			(BattleContinuousEffect eff) => {
				return eff.type == (int)Defs.BattleContinuousEffect.Kind.AVOID && 
					eff.time == 0;
			});
			if( 0 <= index ) {
				BattleContinuousEffect status = baseParam.status[index];
				status.val = Mathf.Max( status.val + Mathf.FloorToInt(avoid), -defaultAvoid );
				baseParam.status[index] = status;
				return;
			}
		}
		avoid = Mathf.Max( (float)Mathf.FloorToInt( avoid ), -defaultAvoid );
		BattleContinuousEffect effect =
			new BattleContinuousEffect( (int)Defs.BattleContinuousEffect.Kind.AVOID, avoid, time );
		baseParam.status.Add( effect );
	}

	/// <summary>
	/// Always appends, with no merge and no clamp, so repeated calls stack.
	/// </summary>
	public void addKnockBackStatus( float knockback , float time ) {
		BattleContinuousEffect effect = 
			new BattleContinuousEffect( (int)Defs.BattleContinuousEffect.Kind.KNOCKBACK, knockback, time );
		baseParam.status.Add( effect );
	}

	/// <summary>
	/// The clamp is -defaultHpMax+1, so the max HP left is at least 1. For example defaultHpMax 100
	/// and hp -150 give max(-150, -99) = -99.
	/// </summary>
	public void updateHpStatus( float hp, float time, float defaultHpMax ) {
		if( time == 0 ) {
			int index = baseParam.status.FindIndex(
			(BattleContinuousEffect eff) => {
				return eff.type == (int)Defs.BattleContinuousEffect.Kind.HP_MAX && 
					eff.time == 0;
			});
			if( 0 <= index ) {
				BattleContinuousEffect status = baseParam.status[index];
				status.val = Mathf.Max( status.val + Mathf.FloorToInt( hp ), -defaultHpMax+1 );
				baseParam.status[index] = status;
				return;
			}
		}
		hp = Mathf.Max( (float)Mathf.FloorToInt( hp ), -defaultHpMax+1 );
		BattleContinuousEffect effect =
			new BattleContinuousEffect( (int)Defs.BattleContinuousEffect.Kind.HP_MAX, hp, time );
		baseParam.status.Add( effect );
	}

	/// <summary>
	/// attack.attack stays 0 from clear. The kind is tested in order: listed names give Panzer,
	/// then skill effects give SkillShot, then names starting "effect_gatling" give Gatling, and
	/// anything else gives Normal.
	/// </summary>
	public static DamageParameter createFromEffect( string name ) {
		DamageParameter ret = new DamageParameter();
		EffectTableAccessor acc = Singleton<EffectTableAccessor>.Instance;
		ret.baseParam.moveSpeed = acc.getMoveSpeed( name );
		ret.attack.skillPower = 1f;
		ret.attack.nockbackForce = acc.getNockbackAttackForce( name );
		ret.attack.kind = isPanzerAttack( name ) ? Defs.Damage.Kind.Panzer : (acc.getIsSkill( name ) ? Defs.Damage.Kind.SkillShot : name.StartsWith("effect_gatling") ? Defs.Damage.Kind.Gatling : Defs.Damage.Kind.Normal );
		return ret;
	}

	private static bool isPanzerAttack( string name ) {
		switch( name ) {
			case "effect01_0004":
			case "effect01_0018":
			case "effect01_0020":
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a new instance and leaves both operands unchanged. The result still shares lhs's
	/// damageScale dictionary through eventParam.add.
	/// </summary>
	public static DamageParameter operator +( DamageParameter lhs, DamageParameter rhs ) {
		DamageParameter ret = new DamageParameter();
		// The new instance was already cleared by its constructor. Its status list is then
		// replaced by a copy of lhs's list in add.
		ret.clear();
		ret.baseParam.add( ref lhs.baseParam, ref rhs.baseParam );
		ret.attack.add( ref lhs.attack, ref rhs.attack );
		ret.defense.add( ref lhs.defense, ref rhs.defense );
		ret.eventParam.add( ref lhs.eventParam, ref rhs.eventParam );
		return ret;
	}
}
