using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------
// @date:2015-05-21
// @desc:アニメイベントコールバック
//--------------------------------
public class AnimationCallback : MonoBehaviour 
{
	/// <summary>
	/// Shared by every component and only ever increases, so a key is never reused and the events
	/// one object adds to a shared clip match no other object's callbacks.
	/// </summary>
	static int	counter_;		//!< コールバック用カウンター
	/// <summary>
	/// Repeating callbacks stay registered until removed and fire each time the clip passes the
	/// event.
	/// </summary>
	Dictionary<int, Action> callbacks_	= new Dictionary<int, Action>();	//!< コールバックリスト
	/// <summary>
	/// One-shot callbacks are dropped after their first fire, but the AnimationEvent stays on the
	/// clip.
	/// </summary>
	Dictionary<int, Action> oneShotCallback_	= new Dictionary<int, Action>();	//!< コールバックリスト
	public AnimationCallback()	{}

	static readonly string	callbackFunctionName_g = "onCallback";
	static readonly string	oneShotCallbackFunctionName_g = "onOneShotCallback";

	/// <summary>
	/// コールバック追加
	/// </summary>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="clipName">アニメションクリップ名｜""の場合はコンポーネントで設定されているClipがうてきされる</param>
	/// <param name="callbackTime">コールバックまでの時間｜Clipの時間を超える場合はClipの時間四捨五入されます</param>
	/// <param name="callback">コールバック</param>
	/// <returns>コールバック登録ハンドル｜戻り値が-1の場合登録に失敗しています</returns>
	public static int add( GameObject obj, string clipName, float callbackTime, Action callback )
	{
		// Adds the component on first use, so the target must also carry an Animation component.
		var mb = obj.GetComponent<AnimationCallback>();
		if( null == mb )
			mb	= obj.AddComponent<AnimationCallback>();
		return	mb.add( clipName, callbackTime, callback );	
	}

	/// <summary>
	/// コールバック
	/// </summary>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="callbackTime">コールバックまでの時間｜Clipの時間を超える場合はClipの時間四捨五入されます</param>
	/// <param name="callback">コールバック</param>
	/// <returns>コールバック登録ハンドル｜戻り値が-1の場合登録に失敗しています</returns>
	public static int add( GameObject obj, float callbackTime, Action callback )
	{
		return	add( obj, string.Empty, callbackTime, callback );
	}

	/// <summary>
	/// ワンショットコールバック追加｜一度きりのコールバック
	/// </summary>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="clipName">アニメションクリップ名｜""の場合はコンポーネントで設定されているClipがうてきされる</param>
	/// <param name="callbackTime">コールバックまでの時間｜Clipの時間を超える場合はClipの時間四捨五入されます</param>
	/// <param name="callback">コールバック</param>
	/// <returns>コールバック登録ハンドル｜戻り値が-1の場合登録に失敗しています</returns>
	public static int addOneShot( GameObject obj, string clipName, float callbackTime, Action callback )
	{
		var mb = obj.GetComponent<AnimationCallback>();
		if( null == mb )
			mb	= obj.AddComponent<AnimationCallback>();
		return	mb.addOneShot( clipName, callbackTime, callback );	
	}

	/// <summary>
	/// ワンショットコールバック｜一度きりのコールバック
	/// </summary>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="callbackTime">コールバックまでの時間｜Clipの時間を超える場合はClipの時間四捨五入されます</param>
	/// <param name="callback">コールバック</param>
	/// <returns>コールバック登録ハンドル｜戻り値が-1の場合登録に失敗しています</returns>
	public static int addOneShot( GameObject obj, float callbackTime, Action callback )
	{
		return	addOneShot( obj, string.Empty, callbackTime, callback );
	}

	/// <summary>
	/// 登録解除
	/// </summary>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="handle">登録ハンドル</param>
	public static void remove( GameObject obj, int handle )
	{
		var mb = obj.GetComponent<AnimationCallback>();
		if( null == mb ) return;
		mb.remove( handle );	
	}

	/// <summary>
	/// 追加
	/// </summary>
	/// <param name="clipName">Clip名</param>
	/// <param name="time">コールバックまでの時間</param>
	/// <param name="callback">コールバック</param>
	/// <returns>ハンドル</returns>
	int add( string clipName, float time, Action callback )
	{
		if( callback == null ) return -1;
		// Throws if there is no Animation component or no clip is found; only a null callback
		// returns -1.
		var anim	= GetComponent<Animation>();
		var clip	= anim.clip;
		if( 0 < clipName.Length )
			clip	= anim.GetClip( clipName );
		// A negative time places the event at the end of the clip.
		if( time < 0f )
			time	= clip.length;
		var evt		= new AnimationEvent();
		evt.time	= time;
		evt.functionName	= callbackFunctionName_g;
		evt.intParameter	= counter_;
		// Events are added to the shared clip asset, so every object using that clip gets them;
		// unmatched keys are ignored in onCallback.
		clip.AddEvent( evt );
		callbacks_.Add( counter_, callback );
		counter_++;
		// Returns the key just stored, so the handle matches the event's intParameter.
		return	counter_ - 1;
	}

	/// <summary>
	/// ワンショット追加
	/// </summary>
	/// <param name="clipName">Clip名</param>
	/// <param name="time">コールバックまでの時間</param>
	/// <param name="callback">コールバック</param>
	/// <returns>ハンドル</returns>
	int addOneShot( string clipName, float time, Action callback )
	{
		if( callback == null ) return -1;
		var anim	= GetComponent<Animation>();
		var clip	= anim.clip;
		if( 0 < clipName.Length )
			clip	= anim.GetClip( clipName );
		if( time < 0f )
			time	= clip.length;
		var evt		= new AnimationEvent();
		evt.time	= time;
		evt.functionName	= oneShotCallbackFunctionName_g;
		evt.intParameter	= counter_;
		clip.AddEvent( evt );
		oneShotCallback_.Add( counter_, callback );
		counter_++;
		// Returns the key just stored, as add does.
		return	counter_ - 1;
	}

	/// <summary>
	/// 登録解除
	/// </summary>
	/// <param name="handle">ハンドル</param>
	void remove( int handle )
	{
		// Keys are unique across both lists, so a one-shot handle removes its one-shot.
		oneShotCallback_.Remove( handle );
		if( !callbacks_.ContainsKey( handle ) ) return;
		callbacks_.Remove( handle );
	}

	// //////////////////////////////////////////
	// private
	// //////////////////////////////////////////
	/// <summary>
	/// AnimationEvent でコールされる
	/// </summary>
	/// <param name="key">uniqueKey</param>
	void onCallback( int key )
	{
		// Keys of removed callbacks still arrive from the clip events and are ignored here.
		if( !callbacks_.ContainsKey( key ) ) return;
		callbacks_[key]();
	}
	void onOneShotCallback( int key )
	{
		if( !oneShotCallback_.ContainsKey( key ) ) return;
		oneShotCallback_[key]();
		// Removed after the call, so a one-shot that throws stays registered and fires again.
		oneShotCallback_.Remove( key );
	}
}
