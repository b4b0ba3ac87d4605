/*
 * A Unity component that owns one slot in a native model table held by a binder. It keeps a
 * managed copy of each drawing and animation setting, and each setter writes through a raw pointer
 * into that slot. setup allocates the slot, stores the pointer and binder, then replays every
 * cached value into the slot through resetProperties; clear, also run by OnDestroy, gives the slot
 * back. Most members first check the binder's IsValid, and since modelBinder_ starts null, setup
 * must run before them. Helper lookups turn names into ids through the kind info fetched at setup,
 * then read fixed-size helper records laid out behind a header pointer.
 */
using System.Collections.Generic;
using UnityEngine;

public class E2dModel
	: MonoBehaviour
{
	#region Members
	//=========================================================================
	// Core
	//=========================================================================
	/// <summary>
	/// Binder
	/// </summary>
	private E2d.ModelBinder modelBinder_ = null;
	/// <summary>
	/// Model
	/// </summary>
	private unsafe E2d.ModelBinder.Model* model_ = null;
	/// <summary>
	/// ModelListのLinkedListNode
	/// </summary>
	private LinkedListNode<int> modelListNode_ = null;
	/// <summary>
	/// ModelのID
	/// </summary>
	private int modelId_ = -1;

	//=========================================================================
	// Animation
	//=========================================================================
	/// <summary>
	/// ModelのAnimationID
	/// </summary>
	private int animationId_ = 0;
	/// <summary>
	/// ModelのAnimationFrame
	/// </summary>
	private float animationFrameElapseTime_ = 0.0f;
	/// <summary>
	/// Animationがループしているか
	/// </summary>
	private bool isAnimationLoop_ = true;

	//=========================================================================
	// Layer
	//=========================================================================
	/// <summary>
	/// ModelのLayerID
	/// </summary>
	private int layerId_ = 0;
	//=========================================================================
	// Shadow
	//=========================================================================
	/// <summary>
	/// Modelの影オブジェクトのID
	/// </summary>
	private int shadowId_ = 0;
	/// <summary>
	/// ModelのShadow用大きさ
	/// </summary>
	private float shadowScale_ = 1.0f;

	//=========================================================================
	// Others
	//=========================================================================
	/// <summary>
	/// モデルの色
	/// </summary>
	private Color32 color_ = new Color32(255, 255, 255, 255);
	/// <summary>
	/// 有効であるか
	/// </summary>
	private bool isActive_ = true;
	/// <summary>
	/// ModelのRender
	/// </summary>
	private bool isRender_ = true;

	//=========================================================================
	// Standard
	//=========================================================================
	/// <summary>
	/// 影用モデルのCRC32の値
	/// </summary>
	private uint shadowModelHash_ = 0;
	/// <summary>
	/// 影の位置
	/// </summary>
	private Vector3 shadowPosition_ = Vector3.zero;
	/// <summary>
	/// 位置
	/// </summary>
	private Vector3 position_ = Vector3.zero;
	/// <summary>
	/// 回転
	/// </summary>
	private float rotation_ = 0.0f;
	/// <summary>
	/// スケール
	/// </summary>
	private Vector3 scale_ = new Vector3(1.0f, 1.0f, 1.0f);
	#endregion

	#region Properties
	/// <summary>
	/// Filled at setup from the core binder's kind info for the model hash; the name-to-id lookups
	/// of animations, layers and helpers all read its maps.
	/// </summary>
	public E2dCoreBinder.ModelKindInfo ModelKindInfo { get; private set; }

	/// <summary>
	/// Gives -1 with an error log when the binder is invalid, and also -1 after clear or a failed
	/// allocation, since modelId_ is reset then.
	/// </summary>
	public int ModelId
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return -1;
			}
			return modelId_;
		}
	}

	/// <summary>
	/// Needs both a real slot id and a valid binder, and unlike the other members it logs nothing.
	/// </summary>
	public bool IsValid { get { return 0 <= modelId_ && modelBinder_.IsValid; } }

	/// <summary>
	/// The getter logs on an invalid binder but still returns the cached value; only setters bail
	/// out early.
	/// </summary>
	public unsafe Vector3 Position
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return position_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			position_ = value;
			// Setting Position also moves the shadow to the same spot, so any separate shadow
			// offset must be set after Position.
			ShadowPosition = value;
			(*model_).x = value.x;
			(*model_).y = value.y;
			(*model_).z = value.z;
		}
	}
	public unsafe Vector3 ShadowPosition
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return shadowPosition_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			shadowPosition_ = value;
			(*model_).shadowX = value.x;
			(*model_).shadowY = value.y;
			(*model_).shadowZ = value.z;
		}
	}
	public unsafe float Rotation
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return rotation_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			rotation_ = value;
			(*model_).rotation = value;
		}
	}
	/// <summary>
	/// Only x and y reach the native slot; z lives only in the managed copy.
	/// </summary>
	public unsafe Vector3 Scale
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return scale_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			scale_ = value;
			(*model_).scaleX = value.x;
			(*model_).scaleY = value.y;
		}
	}
	public unsafe Color32 Color
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return color_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			color_ = value;
			(*model_).Color = value;
		}
	}

	public unsafe int AnimationId
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return animationId_;
		}
		set
		{
			if (!modelBinder_.IsValid) {
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			animationId_ = value;
			(*model_).setAnimationId(value);
		}
	}

	/// <summary>
	/// Unlike most getters, this reads the native elapsed time, which can differ from the last
	/// value set here.
	/// </summary>
	public unsafe float AnimationTime
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return 0.0f;
			}
			// With a valid binder but no slot (id below zero), the cached time is returned instead
			// of reading through the pointer.
			if (0 > modelId_) { return animationFrameElapseTime_; }
			return (*model_).animationElapseTime;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			animationFrameElapseTime_ = value;
			(*model_).animationElapseTime = value;
		}
	}

	/// <summary>
	/// Read straight from the native slot for whichever animation is current; nothing is cached.
	/// </summary>
	public unsafe float AnimationEndTime
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return 0.0f;
			}
			return (*model_).getCurrentAnimationEndTime();
		}
	}

	public unsafe bool IsAnimationLoop
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return isAnimationLoop_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			// The native flag is a byte, so true is stored as 1 and false as 0.
			isAnimationLoop_ = value;
			(*model_).isLoopAnimation = value == false ? (byte)0 : (byte)1;
		}
	}
	/// <summary>
	/// Read-only and taken from the native slot, so it reflects loops counted there.
	/// </summary>
	public unsafe int AnimationLoopCount
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return 0;
			}
			return (*model_).animationLoopCount;
		}
	}

	/// <summary>
	/// Differs from IsValid: this asks the native slot itself, after checking only the binder.
	/// </summary>
	public unsafe bool IsModelValid
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return false;
			}
			return (*model_).IsValid;
		}
	}

	public unsafe int Layer
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return layerId_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			layerId_ = value;
			(*model_).layerId = value;
		}
	}

	// @brief The shadow identifier.
	public unsafe int ShadowId
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return shadowId_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			shadowId_ = value;
			(*model_).shadowId = value;
		}
	}
	/// <summary>
	/// The scale of the shadow.
	/// </summary>
	public unsafe float ShadowScale
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return shadowScale_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			shadowScale_ = value;
			(*model_).shadowScale = value;
		}
	}
	/// <summary>
	/// Whether this instance is active.
	/// </summary>
	/// <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
	public unsafe bool IsActive
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return isActive_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			// Convert.ToUInt32 turns true into 1 and false into 0 for the native field.
			isActive_ = value;
			(*model_).isActive = System.Convert.ToUInt32(value);
		}
	}
	/// <summary>
	/// Whether this instance is render.
	/// </summary>
	/// <value><c>true</c> if is render; otherwise, <c>false</c>.</value>
	public unsafe bool IsRender
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
			}
			return isRender_;
		}
		set
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return;
			}
			isRender_ = value;
			(*model_).isRender = System.Convert.ToUInt32(value);
		}
	}
	#endregion Properties

	#region Methods

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// The shadow model hash is computed once, with seed uint.MaxValue, and the two-argument
		// setup overloads pass it as the default shadow. The list node made below is reused by
		// every setup and free.
		shadowModelHash_ = PMath.CRC32.compute("bch0_shadow.gmbnrf", uint.MaxValue);

		// 移動先のテンポラリListのListNode生成
		modelListNode_ = new LinkedListNode<int>(-1);
	}

	#region Setup / Clear
	/// <summary>
	/// Hashes with the same seed as Awake, so passing a name or its precomputed hash selects the
	/// same model.
	/// </summary>
	public bool setup(E2d.ModelBinder binder, string modelName)
	{
		return setup(binder, PMath.CRC32.compute(modelName, uint.MaxValue), shadowModelHash_);
	}
	public bool setup(E2d.ModelBinder binder, uint modelNameHash)
	{
		return setup(binder, modelNameHash, shadowModelHash_);
	}
	/// <summary>
	/// Order matters: the slot is allocated first, the binder is stored before setupModel and
	/// resetProperties because both rely on modelBinder_, and cached values are written last over
	/// whatever setupModel left in the slot.
	/// </summary>
	public unsafe bool setup(E2d.ModelBinder binder, uint modelNameHash, uint shadowNameHash)
	{
		// model用処理
		modelId_ = binder.alloc(modelListNode_);
		// On failed allocation the binder and pointer fields keep their old values and only
		// modelId_ changes.
		if (modelId_ < 0) { return false; }
		// This pointer targets the binder's storage, and every setter writes through it until
		// clear nulls it.
		model_ = binder.getModel(modelId_);

		// binder
		modelBinder_ = binder;
		binder.setupModel(modelId_, modelNameHash, shadowNameHash);

		// 各種プロパティのリセット
		resetProperties();

		// モデル種類別の情報を登録
		ModelKindInfo = Singleton<E2dCoreBinder>.InstanceOrNull.getModelKindInfo(modelNameHash);
		return true;
	}

	private void resetProperties()
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}

		// Each line reads the managed copy and writes it back, which pushes every cached value
		// into the newly allocated native slot. A property added to this class needs a line here
		// too, or a reused component keeps the native slot's old value. Position also moves the
		// shadow, so the shadow's own position is read before it.
		Vector3 shadowPosition = ShadowPosition;
		Position = Position;
		Rotation = Rotation;
		ShadowPosition = shadowPosition;
		Scale = Scale;
		Color = Color;
		AnimationId = AnimationId;
		// AnimationTime's getter now reads the new slot's native time, so the cached
		// animationFrameElapseTime_ is not replayed; the native value is written back and copied
		// into the cache. It is written after AnimationId.
		AnimationTime = AnimationTime;
		IsAnimationLoop = IsAnimationLoop;
		Layer = Layer;
		ShadowId = ShadowId;
		ShadowScale = ShadowScale;
		IsActive = IsActive;
		IsRender = IsRender;
	}

	/// <summary>
	/// 解除
	/// </summary>
	public unsafe void clear()
	{
		// A component never set up, or already cleared, returns here, so OnDestroy after an
		// explicit clear does nothing.
		if (null == modelBinder_) { return; }
		// With an invalid binder the slot is not freed or released; the references below are
		// simply dropped.
		if (modelBinder_.IsValid)
		{
			// The list node is only freed for a real id, while releaseModel is called with
			// whatever id is held.
			if (0 <= modelId_) { modelBinder_.free(modelListNode_); }
			modelBinder_.releaseModel(modelId_);
		}

		modelBinder_ = null;
		modelId_ = -1;
		model_ = null;
	}

	/// <summary>
	/// Ties the native slot's lifetime to the GameObject: destroying it returns the slot.
	/// </summary>
	private void OnDestroy()
	{
		clear();
	}
	#endregion

	//=========================================================================
	// Motion
	//=========================================================================
	/// <summary>
	/// 行列計算
	/// </summary>
	public void calcMotion()
	{
		// Passes the slot id to the binder; a missing slot (negative id) is skipped without a log.
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		if (modelId_ < 0) { return; }
		modelBinder_.calcMotion(modelId_);
	}

	/// <summary>
	/// Unknown names give -1, the same value as an invalid binder, so callers cannot tell the two
	/// apart from the result.
	/// </summary>
	public int getAnimId(string animName)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return -1;
		}
		if (!ModelKindInfo.AnimNameIdMap.ContainsKey(animName)) { return -1; }
		return ModelKindInfo.AnimNameIdMap[animName];
	}

	public int getLayerId(string layerName)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return -1;
		}
		if (!ModelKindInfo.LayerNameIdMap.ContainsKey(layerName)) { return -1; }
		return ModelKindInfo.LayerNameIdMap[layerName];
	}

	/// <summary>
	/// No range check on layerId happens here; it goes straight to the native slot.
	/// </summary>
	public unsafe void setLayerVisible(int layerId, bool visible)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		(*model_).setLayerVisible(layerId, visible);
	}

	public int getHelperId(string helperName)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return -1;
		}
		if(!ModelKindInfo.HelperNameIdMap.ContainsKey(helperName)) { return -1; }
		return ModelKindInfo.HelperNameIdMap[helperName];
	}

	/// <summary>
	/// Returns the data pointer of the helper's header, or null for an invalid binder or an
	/// out-of-range id.
	/// </summary>
	public unsafe E2dCoreBinder.RawModelFileData.HelperDataBlock* getHelperDataBlock(int helperId)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return null;
		}
		// An id of -1, as the name lookups return for unknown names, ends here as null.
		if (helperId < 0 || (*model_).HelperHeaderBlockCount <= helperId) { return null; }
		// The cast to byte* makes the offset count bytes: if a header were 16 bytes, id 2 would
		// start 32 bytes past the base pointer.
		var headerBlock = ((E2dCoreBinder.RawModelFileData.HelperHeaderBlock*)((byte*)(*model_).HelperHeaderBlockPtr + helperId * sizeof(E2dCoreBinder.RawModelFileData.HelperHeaderBlock)));

		return headerBlock->data;
	}

	/// <summary>
	/// H_の位置情報を取得する
	/// </summary>
	public unsafe Vector3? getHelperDataPosition(int helperId)
	{
		if( ! modelBinder_.IsValid ) {
			Debug.LogError("無効なモデルへの操作");
			return null;
		}
		// The helper's local position is scaled by the model's x and y scale and then offset by
		// position_. For example, helper (2,3,1) with scale (2,2,1) at position (10,0,0) gives
		// (14,6,1).
		Vector3 pos = Vector3.zero;

		E2dCoreBinder.RawModelFileData.HelperDataBlock* helperDataBlock = getHelperDataBlock(helperId);
		if(null == helperDataBlock) { return null; }

		pos.x = helperDataBlock->posX;
		pos.y = helperDataBlock->posY;
		pos.z = helperDataBlock->posZ;

		// 独自拡張分の計算
		pos.x *= scale_.x;
		// z is left unscaled, matching Scale, which only sends x and y to the slot.
		pos.y *= scale_.y;

		// 位置計算
		pos += position_;

		// 戻り値を返す
		return pos;
	}

	/// <summary>
	/// H_の回転情報を取得する
	/// </summary>
	public unsafe float? getHelperDataRotation(int helperId)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return null;
		}

		E2dCoreBinder.RawModelFileData.HelperDataBlock* helperDataBlock = getHelperDataBlock(helperId);
		if (null == helperDataBlock) { return null; }

		// Returns the helper's raw stored rotation; the model's own rotation_ is not added.
		return helperDataBlock->rot;
	}

	public unsafe bool copyHelperDataPosRotToTrans(int helperId, Transform trans)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return false;
		}

		E2dCoreBinder.RawModelFileData.HelperDataBlock* helperDataBlock = getHelperDataBlock(helperId);
		if (null == helperDataBlock) { return false; }

		// The helper's z is ignored here, so the resulting z is just position_.z, unlike
		// getHelperDataPosition, which adds it.
		trans.localPosition = position_ + new Vector3(helperDataBlock->posX * scale_.x, helperDataBlock->posY * scale_.y, 0.0f);
		// Builds a rotation about the z axis by rot radians as (0,0,sin(r/2),cos(r/2)); for
		// example rot = π gives (0,0,1,0), a half turn. The model's rotation is not included.
		trans.localRotation = new Quaternion(0, 0, Mathf.Sin(helperDataBlock->rot / 2.0f), Mathf.Cos(helperDataBlock->rot / 2.0f));

		return true;
	}

	//=========================================================================
	// Heirarchy
	//=========================================================================
	public unsafe void detachParent()
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		(*model_).detachParent();
	}
	public unsafe void detachChildren()
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		(*model_).detachChildren();
	}

	/// <summary>
	/// Hands the parent's raw slot pointer to the native side; only this model's binder is checked,
	/// so the parent must already be set up.
	/// </summary>
	public unsafe void attachBack(E2dModel parent, int helperNodeId)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		(*model_).attachBack(parent.model_, helperNodeId);
	}
	public unsafe void attachFront(E2dModel parent, int helperNodeId)
	{
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		(*model_).attachFront(parent.model_, helperNodeId);
	}


	//=========================================================================
	// pause
	//=========================================================================
	public unsafe void pause(bool isPaused)
	{
		// Pause state is not cached in a field, so resetProperties does not replay it to a newly
		// allocated slot.
		if (!modelBinder_.IsValid)
		{
			Debug.LogError("無効なモデルへの操作");
			return;
		}
		if (isPaused)
		{
			(*model_).isPause = 1;
		}
		else
		{
			(*model_).isPause = 0;
		}
	}
	/// <summary>
	/// Read from the native slot, where any nonzero value counts as paused.
	/// </summary>
	public unsafe bool isPause
	{
		get
		{
			if (!modelBinder_.IsValid)
			{
				Debug.LogError("無効なモデルへの操作");
				return false;
			}
			return (*model_).isPause != 0;
		}
	}
	#endregion Methods
}
