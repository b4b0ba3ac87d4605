/*
 * Static battle debug panel that toggles grid-model display and plays a test event script when a
 * player exists. It also offers a large button that forces the enemy manager's pending event.
 */
using System;
using UnityEngine;

public class DebugMenuSub
{
    public DebugMenuSub()
    {
    }

    public static void battleDrowWindow(int id)
    {
        GlobalDebugMenu.helperLabel("test message.");
        var main = ServiceLocator<BattleMain>.Instance;
        if (GlobalDebugMenu.helperButton("draw GridModel"))
        {
            var prog = ProgressManager.Instance;
            prog.setDispGridModel(prog.DispGridModelStatus ? false : true);
        }

        if (GlobalDebugMenu.helperButton("script Play!!"))
        {
            var eventPlayer = ServiceLocator<GlobalEventScriptPlayer>.InstanceOrNull;
            if (null != eventPlayer)
            {
                eventPlayer.play("test3_test");
            }
        }

        // The force button is shown until units have spawned, and never in the MonolithRoomTest
        // level.
        if (false == main.Spawned && "MonolithRoomTest" != Application.loadedLevelName)
        {
            if (GUILayout.Button("force event", GUILayout.MinHeight(80)))
            {
                // Spawned is set before the sender check, so the button disappears on the next
                // frame even when the pending event is not from an enemy.
                main.Spawned = true;
                // peekEvent looks at the next event, and forceEvent runs only when that event's
                // sender is an enemy object.
                if (ObjID.OBJTYPE.Enemy == main.EnemyUnitManager.peekEvent().Sender.Type)
                {
                    main.EnemyUnitManager.forceEvent();
                }
            }
        }
    }
}
