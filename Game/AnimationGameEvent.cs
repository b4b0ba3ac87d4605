/*
 * Forwards a sound id to the SoundPlayer obtained through ServiceLocator, as an effect sound or a
 * system sound, always passing 1.0 as the second argument.
 */
using UnityEngine;

//--------------------------------
// @date:2015-05-23
// @desc:アニメーションイベントでゲーム振る舞いを呼び出す
//--------------------------------
public class AnimationGameEvent : MonoBehaviour 
{
	public AnimationGameEvent(){}

	//! アニメーションイベントからコールされ、SEを再生する
	public void playSe( string seId )
	{
		ServiceLocator<SoundPlayer>.Instance.sePlay( seId, 1.0f );
	}

	//! アニメーションイベントからコールされ、SEを再生する
	public void playSysSe( string seId )
	{
		ServiceLocator<SoundPlayer>.Instance.sysSePlay( seId, 1.0f );
	}
}
