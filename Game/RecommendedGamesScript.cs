/*
 * On Awake, asks the native bridge for recommended games and shows the first two titles in the
 * objects named RecommendedLabel1 and RecommendedLabel2. It keeps their app ids for
 * MenuRecommended1 and MenuRecommended2 to open.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Unity;
using UniRx;

[System.Obsolete]
public class RecommendedGamesScript : MonoBehaviour {
    string appId1;
    string appId2;

    void Awake(){
        //おすすめゲーム一覧
        SdkPlugin.nativeBridge.GetRecommendedGamesAsObservable().Subscribe(x => {
            // With one entry only the first slot fills and appId2 stays null, as both ids do
            // before the result arrives; the Open calls then pass null.
            if(x.Count > 0){
                appId1 = x[0].appId;
                string labelName = "RecommendedLabel1";
                GameObject.Find(labelName).GetComponent<Text>().text = x[0].title;
            }

            if(x.Count > 1){
                appId2 = x[1].appId;
                string labelName = "RecommendedLabel2";
                GameObject.Find(labelName).GetComponent<Text>().text = x[1].title;
            }
            
        });
    }
	
	public void MenuRecommended1(){
		//おすすめゲーム1
		SdkPlugin.nativeBridge.OpenRecommendedGame(appId1);
	}
	
	public void MenuRecommended2(){
		//おすすめゲーム2
		SdkPlugin.nativeBridge.OpenRecommendedGame(appId2);
	}
}
