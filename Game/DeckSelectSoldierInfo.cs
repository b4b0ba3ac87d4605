/*
 * Holds a soldier unit record and an integer key, fixed at construction and read-only afterwards,
 * alongside a public selection state that starts at INVALID_SELECT_ID and is changed directly by
 * callers.
 */
using UnityEngine;

/// <summary>
/// 編成キャラ所持情報
/// </summary>
public class DeckSelectSoldierInfo {
	/// <summary>状態ID:無効値</summary>
	public const int INVALID_SELECT_ID = -1;
	/// <summary>状態ID:編成上不可違反</summary>
	public const int BASE_SELECT_ID = 0;
	/// <summary>状態ID:編成主力(スタートキャラ)</summary>
	public const int START_SELECT_ID = 1;

	/// <summary>編成データ</summary>
	private SoldierUnitInfo refSoldierUnitInfo_ = null;
	/// <summary>編成キー</summary>
	private int key_;
	/// <summary>選択状態Id</summary>
	public int selectId_ = INVALID_SELECT_ID;

	/// <summary>クラスコンストラクタ</summary>
	public DeckSelectSoldierInfo(SoldierUnitInfo refSoldierUnitInfo, int key) {
		// The record is stored as passed, with no null check.
		refSoldierUnitInfo_ = refSoldierUnitInfo;
		key_ = key;
	}

	#region Get/Set
	public SoldierUnitInfo RefSoldierUnitInfo {
		get { return refSoldierUnitInfo_; }
	}

	public int Key {
		get { return key_; }
	}
	#endregion
}
