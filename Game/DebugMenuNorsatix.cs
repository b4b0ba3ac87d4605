/*
 * Adds a battle debug window with buttons that change live battle state: an attack-speed buff,
 * magic power, grid display, tank energy, remaining time, game speed and damage to chosen units.
 * drowWindow is registered as the window callback and, on each pass, looks up BattleMain through
 * the service locator before drawing its buttons between helperBegin and helperEnd. Single units
 * are found by building an ObjID from a slot number and the local player id and passing its
 * UniqueId to searchLogicalUnitFromObjid. Group actions collect handles with a predicate through
 * activeSoldierHandles and resolve each one with getByHandle. Every effect is a cleared Damage
 * struct that is filled in and passed by ref to applyDamage. getOnOffTank builds a ride-or-leave
 * tank event and queues it on the battle event manager, and Log forwards a message to Unity's
 * Debug.Log.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMenuNorsatix : DebugMenuePersonal
{
	/// <summary>
	/// Battle-only debug window; outside battle it only draws an empty scroll view.
	/// </summary>
	public DebugMenuNorsatix()
	{
		// The window starts at the screen origin and is 200 by 400.
		base.window_.SizeRect = new UnityEngine.Rect(0f, 0f, 200f, 400f);
		base.window_.Title = "norsatix menu";
		// Unity calls drowWindow through this delegate on every GUI pass, so each button body runs
		// once per click.
		base.window_.WinFunc = new UnityEngine.GUI.WindowFunction(this.drowWindow);
	}

	protected override void drowWindow (int windowId)
	{
		// The lookup is repeated on every pass, so the menu switches between the empty view and
		// the battle buttons as a battle starts or ends.
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		
		// Outside battle there is no BattleMain; helperBegin and helperEnd are still paired before
		// returning.
		if (null == main)
		{
			window_.ScrollPos = GlobalDebugMenu.helperBegin(
				window_.ScrollPos
				);
			
			GlobalDebugMenu.helperEnd();
			return;
		}

		// The returned scroll position is stored back so scrolling carries over from one pass to
		// the next.
		window_.ScrollPos = GlobalDebugMenu.helperBegin(
			window_.ScrollPos
		);
		
		//バトルシーン内
		GUILayout.MinHeight(20);
		
		//バトル中のランブを全員タフネスアップとパワーアップ
		if (GlobalDebugMenu.helperButton("Rambu"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			// Slot 0 of the local player's units is the one the menu names Rambu; it is the damage
			// source below.
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(0, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier rambu = solm.searchLogicalUnitFromObjid(id.UniqueId);
			// The predicate runs for each active soldier and only the matching handles are
			// returned. Each handle is then resolved to its soldier inside the loop.
			List<int> handles = main.LogicalSoldierManager.activeSoldierHandles(
				delegate (BattleLogicalSoldier sol) {
					// Only living player-side units that are not tanks get the attack-speed buff.
					return (0 < sol.getLife() && sol.isPlayerSide() && !sol.isTank());
				}
			);
			foreach (var handle in handles)
			{
				BattleLogicalSoldier sol = main.LogicalSoldierManager.getByHandle(handle);
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				// clear resets the struct, so any field not set below keeps its cleared value.
				dmg.clear();
				// Without the slot 0 unit the buff still goes on, with no source.
				dmg.srcHandle = rambu != null ? rambu.Handle : -1;
				// 1000.0f is the buff value handed to the parameter builder, and the type field
				// marks the entry as an attack-speed buff.
				dmg.damage = DamageParameter.buildAtkSpdBuffParameter(1000.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_ATKSPD_BUFF;
				sol.applyDamage(ref dmg);
			}
		}

		if (GlobalDebugMenu.helperButton("magic999"))
		{
			// The value is assigned, not added, so every press sets magic power to exactly 99900.
			main.MagicPower = 99900;
		}

		if (GlobalDebugMenu.helperButton("Draw Grid"))
		{
			ProgressManager prog = ProgressManager.Instance;
			// Flips the grid display on each press.
			prog.setDispGridModel((prog.DispGridModelStatus != true));
		}

		if (GlobalDebugMenu.helperButton("tankenergy"))
		{
			// Called with 600 on each press, so repeated presses call it again each time.
			main.tankEnergyGain(600);
		}

		if (GlobalDebugMenu.helperButton("timeup"))
		{
			// Sets the remaining battle time to 5 so time runs out soon; 9999 below keeps it
			// running.
			main.setReverseTime(5);
		}

		if (GlobalDebugMenu.helperButton("time ever"))
		{
			main.setReverseTime(9999);
		}

		if (GlobalDebugMenu.helperButton("speedup"))
		{
			// The three speed buttons only call static TimeKeeper methods and keep no state in
			// this menu.
			TimeKeeper.speedUp();
		}
		if (GlobalDebugMenu.helperButton("speeddown"))
		{
			TimeKeeper.speedDown();
		}
		if (GlobalDebugMenu.helperButton("speedreset"))
		{
			TimeKeeper.speedReset();
		}

		if (GlobalDebugMenu.helperButton("unit1 near die"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			// Slot 1 of the local player's units, built the same way as the slot 0 lookup.
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(1, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier unit1 = solm.searchLogicalUnitFromObjid(id.UniqueId);
			// When no unit sits in that slot, the press does nothing.
			if (unit1 != null)
			{
				int life = unit1.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				// Deals life minus 1 fixed damage, leaving the unit at 1 life, e.g. 250 life takes
				// 249.
				dmg.damage = DamageParameter.buildFixDamageParameter(life - 1, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				unit1.applyDamage(ref dmg);
			}
		}
		// Slots 2 to 5 repeat the slot 1 steps, and only the slot number passed to calcUID2
		// changes.
		if (GlobalDebugMenu.helperButton("unit2 near die"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(2, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier unit2 = solm.searchLogicalUnitFromObjid(id.UniqueId);
			if (unit2 != null)
			{
				int life = unit2.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				// A unit already at 1 life gets a fixed damage of 0, because life minus 1 is 0.
				dmg.damage = DamageParameter.buildFixDamageParameter(life - 1, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				unit2.applyDamage(ref dmg);
			}
		}
		if (GlobalDebugMenu.helperButton("unit3 near die"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(3, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier unit3 = solm.searchLogicalUnitFromObjid(id.UniqueId);
			if (unit3 != null)
			{
				int life = unit3.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				dmg.damage = DamageParameter.buildFixDamageParameter(life - 1, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				unit3.applyDamage(ref dmg);
			}
		}
		if (GlobalDebugMenu.helperButton("unit4 near die"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(4, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier unit4 = solm.searchLogicalUnitFromObjid(id.UniqueId);
			if (unit4 != null)
			{
				int life = unit4.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				dmg.damage = DamageParameter.buildFixDamageParameter(life - 1, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				unit4.applyDamage(ref dmg);
			}
		}
		if (GlobalDebugMenu.helperButton("unit5 near die"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(5, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier unit5 = solm.searchLogicalUnitFromObjid(id.UniqueId);
			if (unit5 != null)
			{
				int life = unit5.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				dmg.damage = DamageParameter.buildFixDamageParameter(life - 1, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				unit5.applyDamage(ref dmg);
			}
		}

		// Deals each living enemy its current life as fixed damage so it drops to zero.
		if (GlobalDebugMenu.helperButton("enemy kill"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			// The slot 0 unit is looked up only so its handle can be the damage source. When it is
			// missing, -1 is used.
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(0, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier rambu = solm.searchLogicalUnitFromObjid(id.UniqueId);
			List<int> handles = main.LogicalSoldierManager.activeSoldierHandles(
				delegate (BattleLogicalSoldier sol) {
					return (0 < sol.getLife() && sol.isEnemySide());
				}
			);
			foreach (var handle in handles)
			{
				BattleLogicalSoldier sol = main.LogicalSoldierManager.getByHandle(handle);
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				dmg.srcHandle = rambu != null ? rambu.Handle : -1;
				dmg.damage = DamageParameter.buildFixDamageParameter(sol.getLife(), 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				sol.applyDamage(ref dmg);
			}
		}

		if (GlobalDebugMenu.helperButton("killall"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(0, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier rambu = solm.searchLogicalUnitFromObjid(id.UniqueId);
			List<int> handles = main.LogicalSoldierManager.activeSoldierHandles(
				delegate (BattleLogicalSoldier sol) {
					// The only test is life above 0, so living units of every side are hit,
					// including player units and tanks.
					return (0 < sol.getLife());
				}
			);
			foreach (var handle in handles)
			{
				BattleLogicalSoldier sol = main.LogicalSoldierManager.getByHandle(handle);
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				dmg.srcHandle = rambu != null ? rambu.Handle : -1;
				dmg.damage = DamageParameter.buildFixDamageParameter(sol.getLife(), 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				sol.applyDamage(ref dmg);
			}
		}

		if (GlobalDebugMenu.helperButton("tank destroy"))
		{
			BattleLogicalSoldierManager solm = main.LogicalSoldierManager;
			ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2(0, (short)ProgressManager.Instance.MyPlayerId));
			BattleLogicalSoldier rambu = solm.searchLogicalUnitFromObjid(id.UniqueId);
			// The target is the slot 0 unit itself. srcHandle is not set here, so it keeps the
			// value clear gives it.
			if (rambu != null)
			{
				int life = rambu.getLife();
				BattleSharedObjectManager.Damage dmg = new BattleSharedObjectManager.Damage();
				dmg.clear();
				// Deals the slot 0 unit its full life as fixed damage.
				dmg.damage = DamageParameter.buildFixDamageParameter(life, 0.0f);
				dmg.type = (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN;
				rambu.applyDamage(ref dmg);
			}
		}
				
		if (GlobalDebugMenu.helperButton("close"))
		{
			// The rest of the pass still runs, so helperEnd below stays paired with helperBegin.
			WindowParam.IsEnable = false;
		}
		
		GlobalDebugMenu.helperEnd();
	}

	/// <summary>
	/// Queues a boarding event for unit n when it is active and not riding the tank, otherwise a
	/// leaving event.
	/// </summary>
	private void getOnOffTank(int n)
	{
		// A running battle is needed, because main is dereferenced in the next lines without a
		// null check.
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		// n is cast to byte, so any value above 255 wraps.
		ObjID id = new ObjID(ObjID.OBJTYPE.Player, ObjID.calcUID2((byte)n, (short)ProgressManager.Instance.MyPlayerId));
		BattleLogicalSoldier unit = main.LogicalSoldierManager.searchLogicalUnitFromObjid(id.UniqueId);
		if (unit != null)
		{
			// The tank's position supplies arg0 and is compared with the unit's z below.
			BattleLogicalSoldier tank = main.getMyTank();
			BattleEventQueue item = new BattleEventQueue();
			// The unit's id as an int is used as the event's order.
			item.order = id.ToInt(); // バトルイベントを起こす順番
			item.time = 0;
			// The active flag is read from SoldierManager using the logical unit's handle. Riding
			// is chosen only when that unit is active and not already riding; otherwise the event
			// asks it to get off.
			if (main.SoldierManager.getByHandle(unit.Handle).IsActive && !unit.isRidingTank())
			{
				item.action = (int)BaseUnitManager.ACTION.RideTank; // バトルイベントの指令
			}
			else
			{
				item.action = (int)BaseUnitManager.ACTION.GetOffTank; // バトルイベントの指令
			}
			// arg0 holds the tank's x rounded to an int; arg1 holds the unit's z.
			item.arg0 = Mathf.RoundToInt(tank.getLogicalPosition().x); 
			item.arg1 = unit.getLogicalPosition().z;
			// When the unit shares the tank's z, arg1 is moved one step away: up from 0, down
			// otherwise, e.g. 3 becomes 2.
			if (tank.getLogicalPosition().z == item.arg1)
			{
				if (item.arg1 == 0.0f)
				{
					item.arg1 = item.arg1 + 1;
				}
				else
				{
					item.arg1 = item.arg1 - 1;
				}
			}
			// The event is only queued here, and the event manager acts on it later.
			main.EventMan.addBattleEventQueue(item);
		}
	}

	/// <summary>
	/// Forwards the message unchanged to Unity's Debug.Log.
	/// </summary>
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}
