/*
 * Battle tests load the "battle" scene with a deck and drive it frame by frame, checking hit
 * damage, the grid location map, knockback, a wide soldier's footprint and the order of AI script
 * steps. A static list collects every Unity log line, and start clears it together with the frame
 * runner, so each test reads only its own battle's lines. unit turns a soldier id into its logical
 * soldier through the soldier manager's hash lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
    private static readonly List<string> log_ = new List<string>();

    static BattleTests()
    {
        // Subscribed once per process in the static constructor; start clears the list rather than
        // subscribing again.
        Application.logMessageReceived += (text, stack, type) => log_.Add(text);
    }

    /// <summary>Starts the "battle" scene from the start's table with the deck and runs its first frame.</summary>
    private static BattleMain start(BattleExecParam deck)
    {
        FrameRunner.Reset();
        log_.Clear();
        // The deck is set before the scene loads so it is in place when the battle starts.
        ServiceLocator<UserStatus>.Instance.BattleParam = deck;
        Scenes.Fill();
        SceneManager.Load("battle");
        FrameRunner.Step();
        FrameRunner.Step();
        return ServiceLocator<BattleMain>.InstanceOrNull;
    }

    private static BattleLogicalSoldier unit(BattleMain main, string id)
    {
        // Single throws unless exactly one active soldier has the id, so each id looked up here
        // must be unique on the field.
        var handle = main.LogicalSoldierManager.activeSoldierHandles(sol => main.SoldierManager.getSoldierId(sol.getSoldierHash()) == id).Single();
        return main.LogicalSoldierManager.getByHandle(handle);
    }

    [Fact]
    public void BattleRunsToItsEndAndHitsCostWhatDamageParameterComputes()
    {
        var main = start(BattleStart.DefaultDeck());
        var enemy = unit(main, "enemy_01");
        var soldier = unit(main, "soldier_01");
        var hit = DamageParameter.buildHitParameter(main.SoldierManager.getByHandle(soldier.Handle).DamageParameter);
        // Steps until the enemy first loses life, up to 3000 frames; that first hit must cost
        // exactly the rounded volume of the soldier's hit parameter.
        for (int i = 0; i < 3000 && enemy.getLife() == enemy.getLifeMax(); i++) FrameRunner.Step();
        Assert.Equal(enemy.getLifeMax() - Mathf.RoundToInt(hit.volume), enemy.getLife());
        Assert.True(main.SoldierManager.getByHandle(soldier.Handle).Model.IsModelValid);
        // Runs on to the end, up to 6000 frames; after a win the soldier's model kind is unbound
        // and the log holds spawn, attack and end lines.
        for (int i = 0; i < 6000 && main.Outcome == null; i++) FrameRunner.Step();
        Assert.Equal("win", main.Outcome);
        Assert.Null(Singleton<E2dCoreBinder>.Instance.getModelKindInfo(PMath.CRC32.compute("soldier01.gmbnrf")));
        Assert.Contains(log_, l => l.StartsWith("spawn: tank_01"));
        Assert.Contains(log_, l => l.StartsWith("attack: soldier_01"));
        Assert.Contains(log_, l => l.StartsWith("battle end: win"));
    }

    [Fact]
    public void KnockbackMovesTheTargetBackInTheGrid()
    {
        var main = start(BattleStart.DefaultDeck());
        var enemy = unit(main, "enemy_01");
        var tank = unit(main, "tank_01");
        int x = (int)enemy.getLogicalPosition().x, z = (int)enemy.getLogicalPosition().z;
        var hit = DamageParameter.buildFixDamageParameter(1f, 3f);
        // A hit built with 1 and 3 is applied directly, with no frame stepped; the enemy is
        // expected to move 3 cells along x.
        var damage = new BattleSharedObjectManager.Damage(tank.Handle, enemy.Handle, BattleSharedObjectManager.DamageType.Normal, ref hit, 6, default, 0f, 0f, 0, 0, 0, 0);
        enemy.applyDamage(ref damage);
        Assert.Equal(x + 3, (int)enemy.getLogicalPosition().x);
        // The old cell reads -1, the empty value, while the new cell holds the enemy's handle.
        Assert.Equal(-1, main.LogicalWorld.LocationMap.get(x, z));
        Assert.Equal(enemy.Handle, main.LogicalWorld.LocationMap.get(x + 3, (int)enemy.getLogicalPosition().z));
    }

    [Fact]
    public void AMovedSoldierLeavesItsOldCellEmpty()
    {
        var main = start(BattleStart.DefaultDeck());
        var soldier = unit(main, "soldier_01");
        Assert.Equal(soldier.Handle, main.LogicalWorld.LocationMap.get(6, 6));
        // In the default deck soldier_01 stands on (6, 6); moveTo returns true and frees that
        // cell.
        Assert.True(soldier.moveTo(7, 5));
        Assert.Equal(-1, main.LogicalWorld.LocationMap.get(6, 6));
        Assert.Equal(soldier.Handle, main.LogicalWorld.LocationMap.get(7, 5));
    }

    [Fact]
    public void AWideSoldierHoldsItsWholeFootprintInTheMap()
    {
        var main = start(BattleStart.DefaultDeck());
        // A soldier with sizeGrid 3 spawned at x 20 should fill x 19, 20 and 21 on its row once
        // added to the world.
        var specs = new BattleSharedObjectManager.Specs { side = 1, sizeGrid = 3, front = -1, life = 10 };
        var wide = main.LogicalSoldierManager.getByHandle(main.LogicalSoldierManager.spawn(new BattleSharedObjectManager.Position3 { x = 20, z = 3 }, ref specs));
        main.LogicalWorld.add(wide);
        Assert.Equal(new[] { wide.Handle, wide.Handle, wide.Handle }, new[] { 19, 20, 21 }.Select(x => main.LogicalWorld.LocationMap.get(x, 3)));
    }

    [Fact]
    public void AHitWhoseSourceIsGoneStillLands()
    {
        var main = start(BattleStart.DefaultDeck());
        var enemy = unit(main, "enemy_01");
        var hit = DamageParameter.buildFixDamageParameter(5f);
        // The source handle -1 names no soldier; the stored damage still lands on the next step
        // and takes off 5 life.
        main.LogicalSoldierManager.storeDamage(-1, enemy.Handle, BattleSharedObjectManager.DamageType.Normal, ref hit, 0, Vector3.zero, 0f, 0f);
        FrameRunner.Step();
        Assert.Equal(enemy.getLifeMax() - 5, enemy.getLife());
    }

    [Fact]
    public void IdsAndDamageSumsKeepTheirParts()
    {
        var id = new ObjID(ObjID.OBJTYPE.Player, 0x128001);
        // calcUID2 built from the two parts must give back the same UniqueId.
        Assert.Equal(id.UniqueId, ObjID.calcUID2(id.UID0, id.UID));
        var lhs = new DamageParameter();
        var rhs = new DamageParameter();
        rhs.addStatus(new BattleContinuousEffect(0, 5f, 0f));
        // The sum holds the one status while lhs's own list stays empty, so the operator does not
        // add into its left operand.
        Assert.Single((lhs + rhs).baseParam.status);
        Assert.Empty(lhs.baseParam.status);
    }

    [Fact]
    public void TheAiScriptStepsRunInRowOrder()
    {
        var main = start(BattleStart.DefaultDeck());
        main.spawn(Singleton<Raid_EnemyTableAccessor>.Instance, "enemy_raid_01", 1, ObjID.calcUID2(9, 0), 0, 12, 6, false, true);
        for (int i = 0; i < 1200; i++) FrameRunner.Step();
        // Lines starting with a number and " : " are AI script steps; each is cut to its number
        // and its third word, and the first five must follow the row order.
        var steps = log_.Where(l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\d+ : ")).Select(l => l.Split(' ')[0] + " " + l.Split(' ')[2]).Take(5);
        Assert.Equal(new[] { "1 cmdSearchRange", "2 atkNormal", "3 atkSkill", "4 waitCmd", "5 jump" }, steps);
    }
}
