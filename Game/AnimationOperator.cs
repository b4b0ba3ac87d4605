/*
 * Drives an Animator by hand and reports when a played state ends. Awake collects the Animator, a
 * NodesPosHolder and all ParticleSystems on this object and its children, then freezes the
 * Animator at speed 0 so it moves only when update(dt) is called. play or playState restarts a
 * state from its start and restarts the particles; given a callback, it starts a coroutine that
 * polls the state until it completes. getLength and getNodePosition read from what Awake cached.
 */
using System;
using System.Collections;
using UnityEngine;

//--------------------------------
// @date:2015-04-09
// @desc:アニメーション操作
//--------------------------------
public class AnimationOperator : MonoBehaviour 
{
	/// <summary>
	/// Left null in the Inspector, Awake fills it with the first Animator found on this object or
	/// its children, inactive ones included; with none, playState returns false and update does
	/// nothing.
	/// </summary>
	[SerializeField]
	Animator		animation_			=null;	//!< アニメーションコンポーネント
	/// <summary>
	/// Set by getParticleLifeTime in Awake; playParticle restarts each entry.
	/// </summary>
	ParticleSystem[]	particleSystemAry_	=null;	//!< 切り替え用パーティクル
	/// <summary>
	/// Longest duration among those particle systems.
	/// </summary>
	float			particleLifeTime_	=0f;		//!< パーティクル時間

	/// <summary>
	/// Indexed by the id given to play; entry i belongs with entry i of animationIdPathList_g,
	/// since getLength compares the path hash at the same index.
	/// </summary>
	static readonly int[]	animationIdNameList_g = new int[] {
		-186917087,
		-2082672713,
		450215437,
		1842515611,
		-206169288,
		-2068763730,
		498629140,
		1790921346,
		-100641005,
		-1928894587,
	};

	/// <summary>
	/// Last id accepted by play; getLength uses it.
	/// </summary>
	int		animationId_ = 0;
	static readonly int[]	animationIdPathList_g = new int[] {
		112852253,
		1908329867,
		-390620111,
		-1615811417,
		30685444,
		1993542034,
		-270903256,
		-1730320194,
		140670255,
		2137343417,
	};

	NodesPosHolder	nodesPosHolder_	= null;
	public AnimationOperator() {}
	// //////////////////////////////////////////
	// private
	// //////////////////////////////////////////
	/// <summary>
	/// アニメーションオブジェクトを検索
	/// </summary>
	/// <returns>アニメーションオブジェクト| 見つからなかった場合は null 状態</returns>
	Animator findAnimationObject()
	{	
		var animAry	= GetComponentsInChildren<Animator>( true );
		if( animAry != null && 0 < animAry.Length ) return animAry[0];
		return	null;
	}

	/// <summary>
	/// パーティクル時間取得
	/// </summary>
	/// <returns>取得時間</returns>
	float getParticleLifeTime()
	{
		var ary		= GetComponentsInChildren<ParticleSystem>( true );
		particleLifeTime_	= 0f;
		for( int i0 = 0; i0 < ary.Length; ++i0 )
		{
			var ps	= ary[i0];
			// Durations of 1.5 and 3 seconds give 3; with no particle systems the result stays 0.
			particleLifeTime_	= Mathf.Max( ps.duration, particleLifeTime_ );
		}
		particleSystemAry_	= ary;
		return particleLifeTime_;
	}

	/// <summary>
	/// アニメーションをAwake呼んで収集する
	/// </summary>
	void collectAnimation()
	{
		if( null == animation_ )
			animation_	= findAnimationObject();
		if( null == nodesPosHolder_ )
			nodesPosHolder_	= GetComponent<NodesPosHolder>();

		if( null != animation_ )
		{
			animation_.enabled	= true;
			// Speed 0 stops the Animator advancing by itself; update sets it to 1 only around a
			// manual step.
			animation_.speed	= 0f;
			animation_.updateMode	= AnimatorUpdateMode.Normal;
		}
		particleLifeTime_	= getParticleLifeTime();
	}

	System.Collections.IEnumerator checkUpdate( System.Action callback )
	{
		// Waiting a frame lets Play take effect before the state info is read.
		yield return	new WaitForEndOfFrame();
		var info	= animation_.GetCurrentAnimatorStateInfo(0);
		// Ends once normalized time reaches 1, or at once for a zero-length state; a looping state
		// ends after its first pass.
		while( info.normalizedTime < 1f && 0 < info.length )
		{
			yield return	new WaitForEndOfFrame();
			info	= animation_.GetCurrentAnimatorStateInfo(0);
		}

		// A zero-length state waits the longest particle duration before the callback runs.
		if( info.length == 0 )
			yield	return	new WaitForSeconds( particleLifeTime_ );
		callback();
	}

	/// <summary>
	/// アニメーション長取得
	/// </summary>
	/// <returns></returns>
	public float getLength()
	{
		var info	= animation_.GetCurrentAnimatorStateInfo(0);
		// Any other current state, such as one started through playState with a different hash,
		// yields 99999.
		if( info.fullPathHash == animationIdPathList_g[ animationId_ ] )
			return	info.length;
		return	99999f;
	}

	public bool	play( int id, System.Action callback = null )
	{
		if( animationIdNameList_g.Length <= id ) return false;
		animationId_	= id;
		return playState( animationIdNameList_g[ id ], callback );
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	public bool playState( int stateNameHash, System.Action callback = null )
	{
		if( null == animation_ ) return false;
		// Layer -1 and normalized time 0 restart the state from its first frame even if it is
		// already playing.
		animation_.Play( stateNameHash, -1, 0f );
		playParticle();
		if( callback != null )
		{
			// Each call with a callback adds its own coroutine; an earlier one keeps running.
			StartCoroutine( "checkUpdate", callback );
		}
		return true;
	}

	//! パーティクル再生
	public void	playParticle()
	{
		if( particleSystemAry_ == null ) return;
		for( int i0 = 0; i0 < particleSystemAry_.Length; ++i0 )
		{
			var ps	= particleSystemAry_[i0];
			// Stop and Clear before Play so each restart begins with no leftover particles.
			ps.Stop();
			ps.Clear();
			ps.Play();
		}
	}


	public void update( float dt )
	{
		if( null != animation_ )
		{
			// Stepping at speed 1 advances the Animator by exactly dt; update(0.016f) moves it
			// 0.016 seconds.
			animation_.speed	= 1f;
			animation_.Update( dt );
			animation_.speed	= 0f;
		}
	}

	/// <summary>
	/// ノードの座標取得 slow
	/// </summary>
	/// <param name="name">名前</param>
	/// <returns>座標</returns>
	public Vector3	getNodePosition( string name )
	{
		if( null == nodesPosHolder_ )
		{
			// Without the cache, active children are searched by GameObject name; the first match
			// wins and no match gives Vector3.zero.
			Debug.LogError( "slow:キャッシュが無いので検索します" );
			var trans	= GetComponentsInChildren<Transform>();
			for( int i0 = 0; i0 < trans.Length; ++i0 )
			{
				var t	= trans[i0];
				if( name == t.gameObject.name )
					return	t.position;
			}
			return	Vector3.zero;
		}
		return	nodesPosHolder_[ name ];
	}
	// //////////////////////////////////////////
	// MonoBehaviour
	// //////////////////////////////////////////
	void Awake()
	{
		// Collecting here, when the object is created, sets up the Animator and particle list that
		// play relies on.
		collectAnimation();
	}
}
