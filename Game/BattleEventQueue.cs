/*
 * Holds one battle event as a plain value type: a due time, the sender id in order, a packed
 * action code and six arguments, with arg0 also readable as a target id. clearEvent zeroes every
 * field, and that is how an empty queue slot looks.
 */
using UnityEngine;
////////////////////////////////////////////////////////////////////////////////////////////
// バトルコントローラ内のユニット同士でやりとりするときに使用する構造体
public struct BattleEventQueue
{
	public float time;
	public int order;
	public int action;
	public int arg0;
	public float arg1;
	public int arg2;
	public int arg3;
	public int arg4;
	public int arg5;
	
	public short MainAction 
	{
		// The low 16 bits of action hold the main action.
		get{ return (short)(action & 0xffff); }
		// Keeps the high half; for example, action 0x00030005 set to 7 becomes 0x00030007.
		set{ action = (action & ~0xffff) | (value & 0xffff);}
	}
	
	public short SubAction
	{
		// The high 16 bits hold the sub action.
		get{ return (short)((action & ~0xffff) >> 16); }
		set{ action = (action & 0xffff) | (value << 16);}
	}
	
	public ObjID Sender
	{
		get { return new ObjID(order); }
	}
	public ObjID TargetID
	{
		get { return new ObjID ( arg0 ); }
	}
	//--------------------------------------
	// 各値を0でクリアする
	//--------------------------------------
	public void clearEvent()
	{
		time		= 0.0f;
		order		= action	= arg0		= 0;
		arg1		= 0.0f;
		arg2		= arg3		= arg4		= arg5		= 0;
	}
}
