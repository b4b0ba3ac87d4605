/*
 * Debug window that, during a battle, plays a test particle effect to the right of the screen
 * centre. Its close button disables the window through WindowParam.
 */
using UnityEngine;

public class DebugMenuTelrivia : DebugMenuePersonal
{
	public DebugMenuTelrivia()
	{
		window_.SizeRect = new Rect(0,0,200,400);
		window_.Title = "telrivia menu";
		window_.WinFunc = drowWindow;
	}

	protected override void drowWindow(int id)
	{
		window_.ScrollPos = GlobalDebugMenu.helperBegin(window_.ScrollPos);

		GlobalDebugMenu.helperLabel("test message.");

		if (GlobalDebugMenu.helperButton("effect"))
		{
			// Outside a battle there is no BattleMain and nothing is played.
			var main = ServiceLocator<BattleMain>.InstanceOrNull;
			var particle = null != main ? main.ParticlePlayer : null;
			if(null != particle)
			{
				var baseX = 400f;
				// The screen centre is offset by the current scroll point. For example, with a
				// base width of 960 and a scroll of 100, centerX is -100+480=380, and pos.x
				// becomes 780.
				var centerX = -ProgressManager.scrollPoint_g + Configs.baseScreenWidth_g*0.5f;
				var centerY = Configs.baseScreenHeight_g*0.5f;
				var pos = new Vector3(centerX+baseX, centerY, -100f);
				Debug.Log("particle : "+pos.ToString());
				particle.play("eff_particle_0059.bin", pos, Vector3.one, new Color32(255,255,255,255), false);
			}
		}

		if (GlobalDebugMenu.helperButton("close"))
		{
			WindowParam.IsEnable = false;
		}
		GlobalDebugMenu.helperEnd();
	}

}
