/*
 * Drives the deck editing window. On creation it loads local deck data from DeckManager and copies
 * the dictionary keys into an array, so each slide-view page index maps to a deck id. It then
 * wires the slide view callbacks that build each page, bind its deck and react to page changes. A
 * page change makes that deck current and refreshes the page icons, the background and the battle
 * level, each indexed by deck id minus one. On close, postProcessing sends the decks to the
 * server, and isPostProcessing holds the window open until apiEndCallBack clears waitCloseApi_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 編成画面
/// </summary>
public class DeckEditController : WindowController
{
	/// <summary>
	/// デッキの最大数(切替・左右に用いる)
	/// </summary>
	private const int DECK_MAX = 5;

	/// <summary>
	/// ユニット画像
	/// </summary>
	private Image[] unitImage_ = null;

	/// <summary>
	/// タンク画像
	/// </summary>
	private Image tankImage_ = null;

	/// <summary>
	/// ユニット名
	/// </summary>
	private Text[] unitName_ = null;

	/// <summary>
	/// デッキユニットアイテム
	/// </summary>
	private DeckUnitItem[] units_ = null;

	/// <summary>
	/// タンク名
	/// </summary>
	private Text tankName_ = null;

	/// <summary>
	/// 戻るボタン
	/// </summary>
	private Button backButton_ = null;

	/// <summary>
	/// デッキスライドビュー
	/// </summary>
	private WindowSystemSlideView deckSlideView_ = null;

	/// <summary>
	/// デッキスライドビューで使うデッキデータ
	/// </summary>
	private Dictionary<int, DeckInfo> deckInfo_ = null;

	/// <summary>
	/// デッキスライドビューで使うデッキデータのキー
	/// </summary>
	private int[] deckInfoKeys_ = null;

	/// <summary>
	/// 編成左へボタン
	/// </summary>
	private Button slideLeftButton_ = null;

	/// <summary>
	/// 編成右へボタン
	/// </summary>
	private Button slideRightButton_ = null;

	/// <summary>
	/// True while the window waits for the deck update started in postProcessing; isPostProcessing
	/// returns it, and apiEndCallBack or the INIT branch set it false.
	/// </summary>
	private bool waitCloseApi_ = true;

	/// <summary>
	/// 何もない場所を示す画像
	/// </summary>
	private Sprite emptySprite_ = null;

	// 編成背景
	private Image deckBg_ = null;

	/// <summary>
	/// Background sprite names, indexed by deck id minus one, so deck id 3 uses the third entry.
	/// </summary>
	private string[] deckSpriteName_;

	/// <summary>
	/// Page number sprite names for setupDeckNumIcon, also indexed by deck id minus one.
	/// </summary>
	private string[] deckpageSpriteName_;

	/// <summary>
	/// ウィンドウ生成時に呼ばれる
	/// </summary>
	public override void onWindowCreate()
	{
		// setup runs before LocalDeckInfos is read, so deckInfo_ and the key array below are built
		// from prepared data.
		DeckManager.Instance.setup();
		DeckManager.Instance.cleanupTankPartsInfoList();
		// deckInfo_ refers to the manager's dictionary; deckInfoKeys_ keeps the key order from
		// this moment, and slide page i shows deck deckInfoKeys_[i].
		deckInfo_ = DeckManager.Instance.LocalDeckInfos;

		// デッキの数だけ、デッキ情報のキーを格納した配列を作成する
		deckInfoKeys_ = new int[deckInfo_.Count];

		// デッキスライドビュー関連の設定
		deckInfo_.Keys.CopyTo(deckInfoKeys_, 0);

		// 装備プレート画像の準備
		UiHelper.setupPlateAssets();

		// 共通画像のロード
		SpriteResouceCache.Instance.loadSprites("home_common_ui");

		// "空の場所"を表す画像を取得する
		emptySprite_ = SpriteResouceCache.Instance.getSprite("cmn_feed_01");

		// スライド画面を設定する
		this.deckSlideView_ = this.getWindowItem<WindowSystemSlideView>("deckSlideView");

		// 準備できた1ページずつと、データの紐付けを設定する
		this.deckSlideView_.GetViewPrefab = delegate(int i)
		{
			Dictionary<int, DeckInfo> deck = DeckManager.Instance.LocalDeckInfos;
			// Only indexes within the deck count get a page prefab; any other index returns null.
			if (0 <= i && i < deck.Count) {
				return WindowSystemLoader.load<GameObject>("PartyDeckParam");
			}
			return null;
		};
		this.deckSlideView_.SetViewObject = delegate(int i, GameObject gameObject)
		{
			Dictionary<int, DeckInfo> deck = DeckManager.Instance.LocalDeckInfos;
			if (0 <= i && i < deck.Count && null != gameObject) {
				PartyDeckParam deckInfoParam = gameObject.GetComponent<PartyDeckParam>();
				// Page i is bound to the deck stored under deckInfoKeys_[i], not under key i.
				deckInfoParam.init(deck[this.deckInfoKeys_[i]]);

				// タンクをクリックしたとき用のイベントを設定する
				deckInfoParam.tankButton.onClick.RemoveAllListeners();
				deckInfoParam.tankButton.onClick.AddListener(() =>
				{
					ServiceLocator<SoundPlayer>.Instance.sePlay("yes_01");

					// タンク編成画面へ移動
					windowMonoBehaviour.asyncOpenWindow("WindowSystem/tankEditTop");
				});

				// 現在のデッキの場合
				if (this.deckInfoKeys_[i] == DeckManager.Instance.CurrentDeckIndex)
				{
					// バトルレベルを表示する
					Text battleLevel = this.getWindowItem<Text>("battleLevel");
					// The cast truncates the battle level, so 12.7 is shown as 12.
					battleLevel.text = ((int)DeckManager.Instance.getPartyBattleLevel(deck[this.deckInfoKeys_[i]])).ToString();
				}
			}
		};
		this.deckSlideView_.OnChangeView = delegate(int i, GameObject obj)
		{
			// i is a page index, translated to a deck through deckInfoKeys_.
			DeckInfo deckInfo = this.deckInfo_[this.deckInfoKeys_[i]];
			// Setting CurrentDeckIndex makes the shown page the current deck; the background
			// lookup below reads it back, so deck id 2 selects deckSpriteName_[1].
			DeckManager.Instance.CurrentDeckIndex = deckInfo.deckId;

			// デッキ番号表示
			this.setupDeckNumIcon(deckInfo.deckId);

			// 編成背景
			deckBg_.sprite = SpriteResouceCache.Instance.getSprite("home_common_ui",this.deckSpriteName_[DeckManager.Instance.CurrentDeckIndex - 1], true);

			// バトルレベルを表示する
			Text battleLevel = this.getWindowItem<Text>("battleLevel");
			battleLevel.text = ((int)DeckManager.Instance.getPartyBattleLevel(deckInfo)).ToString();
		};

		// スライドボタンを設定する
		this.slideLeftButton_ = this.getWindowItem<Button>("slideLeftButton");
		this.slideLeftButton_.onClick.AddListener(() =>
		{
		});
		this.slideRightButton_ = this.getWindowItem<Button>("slideRightButton");
		this.slideRightButton_.onClick.AddListener(() =>
		{
		});

		// 戻るボタンを設定する
		this.backButton_ = this.getWindowItem<Button>("backButton");
		// Hands this button to the parent WindowMonoBehaviour as the window's back button.
		this.parent.GetComponent<WindowMonoBehaviour>().BackButton = backButton_;
		AddBackFunction(delegate()
		{
			// 戻るボタンで戻る動作
			ServiceLocator<SoundPlayer>.Instance.sePlay("back_01");

			// Tank part info is cleared on leaving as well as on creation, so none of it carries
			// into the next opening.
			DeckManager.Instance.cleanupTankPartsInfoList();
			this.parent.GetComponent<WindowMonoBehaviour>().asyncCloseWindow("");
		});

		// 編成背景
		this.deckSpriteName_ = new string[]{
				"prty_window_bg_1",
				"prty_window_bg_2",
				"prty_window_bg_3",
				"prty_window_bg_4",
				"prty_window_bg_5",
		};
		this.deckBg_ = this.getWindowItem<Image>("deckBg");

		// デッキページ番号
		this.deckpageSpriteName_ = new string[]{
				"home_common_ui_18",
				"home_common_ui_17",
				"home_common_ui_16",
				"home_common_ui_15",
				"home_common_ui_14",
		};
		// ページ名
		Text PageName = this.getWindowItem<Text>("PageName");
		PageName.text = MessageTableAccessor.Instance.getMessage("system_048");

		// バトルレベル表記
		Text battleLevelBase = this.getWindowItem<Text>("battleLevelBase");
		battleLevelBase.text = MessageTableAccessor.Instance.getMessage("system_225");
	}

	/// <summary>
	/// ウィンドウ破棄時に呼ばれる
	/// </summary>
	public override void onWindowDestroy()
	{
		// Releases the manager's deck data and drops the arrays built in onWindowCreate, which
		// only a new onWindowCreate rebuilds.
		DeckManager.Instance.cleanup();

		this.deckInfoKeys_ = null;

		this.deckSpriteName_ = null;
		this.deckpageSpriteName_ = null;

		UnityEngine.Debug.Log("DeckEditController onWindowDestroy");
	}

	/// <summary>
	/// ウィンドウが開くときに呼ばれる
	/// </summary>
	public override void onWindowOpen()
	{
		DeckManager manager = DeckManager.Instance;

		// Set again on each opening, so a flag cleared by an earlier close does not skip the wait
		// for the next server update.
		this.waitCloseApi_ = true;

		// -1 means no unit is selected; any other value is a leftover selection that is cleared
		// before the view is shown.
		if (manager.SelectUnitNo != -1) {
			manager.cleanUpSelectUnitData();
		}


		// Reset takes a zero-based page, so deck id 1 opens on page 0.
		this.deckSlideView_.Reset(manager.CurrentDeck.deckId - 1);

		// 編成背景
		deckBg_.sprite = SpriteResouceCache.Instance.getSprite("home_common_ui",deckSpriteName_[manager.CurrentDeck.deckId - 1],true);

		UnityEngine.Debug.Log("DeckEditController onWindowOpen");
	}

	/// <summary>
	/// ウィンドウが閉じるときに呼ばれる
	/// </summary>
	public override void onWindowClose()
	{
		UnityEngine.Debug.Log("DeckEditController onWindowClose");
	}

	/// <summary>
	/// 動作中状態で呼ばれるコールバック
	/// </summary>
	public override void onUpdate()
	{
	}

	/// <summary>
	/// サーバAPI 待機終了検出用
	/// </summary>
	public void apiEndCallBack()
	{
		// Passed to updateUserStatusDecks; clearing the flag ends isPostProcessing and lets the
		// close finish.
		waitCloseApi_ = false;
	}

	/// <summary>
	/// ウィンドウ状態になったときに、閉じる後処理があれば呼ばれる
	/// </summary>
	public override void postProcessing()
	{
		// While the controller is still in INIT no update is sent and the wait ends at once; in
		// any other state the decks go to the server and the window waits for the callback.
		if (this.state != WindowMonoBehaviour.CONTROLLER_STATE.INIT
		) {
			DeckManager.Instance.updateUserStatusDecks( this.apiEndCallBack );

		}
		else {
			this.waitCloseApi_ = false;
		}
	}

	/// <summary>
	/// ウィンドウ閉じ後処理待ち中に呼ばれる
	/// </summary>
	/// <returns> true: ウィンドウ閉じ後処理中 </returns>
	public override bool isPostProcessing()
	{
		return this.waitCloseApi_;
	}

	/// <summary>
	/// デッキ番号アイコン設定
	/// </summary>
	private void setupDeckNumIcon(int deckId)
	{
		// Walks the icons page1 to page5; only the one matching deckId gets its number sprite, so
		// deckId 3 lights page3 and blanks the other four with emptySprite_.
		for (int i = 1; i <= DECK_MAX; i++)
		{
			Image pageImage = this.getWindowItem<Image>("page" + i);

			if (i == deckId)
				pageImage.sprite = SpriteResouceCache.Instance.getSprite("home_common_ui", this.deckpageSpriteName_[deckId - 1], true);
			else
				pageImage.sprite = this.emptySprite_;

		}
	}
}
