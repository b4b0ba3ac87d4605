/*
 * Public handlers that each open one SDK screen through SdkPlugin, such as the game store, point
 * purchase, settings or support. The three AsObservable calls are subscribed with no handlers, so
 * their results are ignored.
 */
using UnityEngine;
using TORVATRA.Unity;
using UniRx;

[System.Obsolete]
public class MenuScript : MonoBehaviour {

    public void MenuTorvatraGameStore(){
		//TORVATRA ゲームストア
        SdkPlugin.OpenGameStore();
	}

	public void MenuPointCharge(){
		//ポイント購入
		SdkPlugin.OpenChagePointViewAsObservable().Subscribe();
	}
	
	public void MenuMyGame(){
		//ゲーム一覧
        SdkPlugin.OpenMyGames();
	}
	
	public void MenuSetting(){
		//設定
		SdkPlugin.OpenSettingsViewAsObservable().Subscribe();
	}
	
	public void MenuTerm(){
		//利用規約
		SdkPlugin.OpenTermsOfServiceView();
	}
	
	public void MenuInquiry(){
		//ユーザーサポート
		SdkPlugin.OpenInquiryViewAsObservable().Subscribe();
	}
	
	public void MenuAnnounce(){
		//お知らせ
		SdkPlugin.OpenInfomation();
	}
}
