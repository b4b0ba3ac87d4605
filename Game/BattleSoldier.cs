using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of one battle unit. Nothing is drawn: it plays its animations in time, as the model
/// would, and reports each finished one to the logic through the shared animationLoopCount.
/// </summary>
public class BattleSoldier
{
	/// <summary>
	/// Length of every animation of the model placeholder, in seconds.
	/// </summary>
	public const float AnimationLength = 0.25f;

	private readonly Queue<KeyValuePair<int, bool>> next_ = new Queue<KeyValuePair<int, bool>>();
	private int animationId_ = (int)BattleSoldierAnimationTypes.Invalid;
	private bool isLoop_;
	private float animationTime_;

	public BattleSoldier(int handle, string soldierId, DamageParameter damageParameter)
	{
		Handle = handle;
		SoldierId = soldierId;
		DamageParameter = damageParameter;
		IsActive = true;
	}

	public int Handle { get; private set; }
	public string SoldierId { get; private set; }
	public DamageParameter DamageParameter { get; private set; }
	public bool IsActive { get; set; }
	public bool IsForward { get; private set; }
	/// <summary>
	/// The unit's slot in the 2D engine, named for its model; set up once its art is pooled.
	/// </summary>
	public E2dModel Model { get; set; }
	public Color32 Color { get; private set; }
	/// <summary>
	/// The lock-on sight over this unit, where it has one.
	/// </summary>
	public PanzerLockOn PanzerLockOn { get; set; }

	/// <summary>
	/// Whether the local player's tank has this unit locked.
	/// </summary>
	public bool isActivePanzerLockOn() { return null != PanzerLockOn && PanzerLockOn.isLockOn(); }

	public void resetTarget() { }
	public void backward() { IsForward = false; }
	public void forward() { IsForward = true; }
	public void shadowOn() { }
	public void setColor(Color32 color) { Color = color; }
	public void setBuffEffectVisible(bool visible) { }
	public int getRealAnimationId() { return animationId_; }

	/// <summary>
	/// An overwrite (or Invalid, which clears) replaces the animations; otherwise it is queued.
	/// </summary>
	public unsafe void setAnimation(int id, bool isLoop, bool isOverwrite, BattleSharedObjectManager.SharedInfo* info)
	{
		if (isOverwrite || id == (int)BattleSoldierAnimationTypes.Invalid)
		{
			next_.Clear();
			play(id, isLoop, info);
		}
		else if (animationId_ == (int)BattleSoldierAnimationTypes.Invalid)
		{
			play(id, isLoop, info);
		}
		else
		{
			next_.Enqueue(new KeyValuePair<int, bool>(id, isLoop));
		}
	}

	/// <summary>
	/// Plays on: each time the animation ends the loop count goes up, and a one-shot animation gives
	/// way to the next queued one.
	/// </summary>
	public unsafe void update(float deltaTime, BattleSharedObjectManager.SharedInfo* info)
	{
		if (animationId_ == (int)BattleSoldierAnimationTypes.Invalid)
		{
			return;
		}
		animationTime_ += deltaTime;
		if (animationTime_ < AnimationLength)
		{
			return;
		}
		animationTime_ -= AnimationLength;
		info->view.animationLoopCount++;
		if (!isLoop_ && 0 < next_.Count)
		{
			var next = next_.Dequeue();
			int count = info->view.animationLoopCount;
			play(next.Key, next.Value, info);
			info->view.animationLoopCount = count;
		}
	}

	private unsafe void play(int id, bool isLoop, BattleSharedObjectManager.SharedInfo* info)
	{
		animationId_ = id;
		isLoop_ = isLoop;
		animationTime_ = 0f;
		info->view.animationLoopCount = 0;
	}
}
