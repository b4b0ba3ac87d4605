using UnityEngine;
using UnityEngine.UI;
using System;
#if UNITY_2017_2_OR_NEWER
using UnityEngine.Networking;
#endif
 
public class WebViewManager : MonoBehaviour
{
	public const string URL_INFOMATION = "web_assets/{0}/info/index_0.html?v={1}";
	public const string URL_HELP = "web_assets/{0}/help/index.html?v={1}";
	public const string URL_HELP_CUSTOM = "web_assets/{0}/help/index.html?v={1}#{2}";
	public const string URL_COMMERCIAL = "web_assets/{0}/agreement/tokushou.html?v={1}";
	public const string URL_SETTLEMENT = "web_assets/{0}/agreement/fund_settlement.html?v={1}";
	public const string URL_COPYRIGHT = "web_assets/{0}/agreement/rights.html?v={1}";
	public const string URL_TERMSOFUSE = "web_assets/{0}/agreement/terms_of_service.html?v={1}";

	private const int screenX=1280;
	private const int screenY=720;
	private const int sizeX=1200;
	private const int sizeY=600;
	private const int posX=screenX-sizeX-40;
	private const int posY=85;
	
	static WebViewManager instance_;

	public static WebViewManager create(){
		if (null != instance_) {
			return instance_;
		}
		GameObject go = new GameObject ();
		go.name = "WebView";
		go.AddComponent<WebViewObject> ();
		instance_=go.AddComponent<WebViewManager> ();
		return instance_;
	}
	
	public static void release(){
		if (null == instance_) {
			return;
		}
		UnityEngine.Object.Destroy (instance_.gameObject);

	}

	public static WebViewManager Instance {
		get {
			return instance_;
		}
	}

	public static void show(){
		if (null != instance_) {
			instance_.webViewObject_.SetVisibility (true);
		}
	}
	
	public static void hide(){
		if (null != instance_) {
			instance_.webViewObject_.SetVisibility (false);
		}
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy(){
		instance_=null;
	}
	
	WebViewObject webViewObject_;

	string url_ = "http://203.0.113.10/information";

	public void setup(string url){
		url_ = url;
		
		webViewObject_ = GetComponent<WebViewObject> ();
		webViewObject_.Init ((x) => {
			Debug.Log (x);
			GameObject.Find ("InfoWindow").GetComponent<WindowMonoBehaviour> ().closeWindow ();
			GameObject.Find ("HomeInfos").GetComponent<WindowMonoBehaviour> ().replaceWindow ("WindowSystem/QuestTop");
		});

		webViewObject_.LoadURL (url_);
		webViewObject_.SetVisibility (true);

		webViewObject_.SetPosition (CalcX (posX), CalcY (posY), CalcX (sizeX), CalcY (sizeY));
	}

	public void setupServerBase(string url){
		url_ = "http://"+ServiceLocator<Configs>.Instance.DownloadsBase+"/"+ String.Format (url, Configs.platform_g, Configs.webVersion);

		webViewObject_ = GetComponent<WebViewObject> ();
		webViewObject_.Init ((x) => {
			Debug.Log (x);
			GameObject.Find ("InfoWindow").GetComponent<WindowMonoBehaviour> ().closeWindow ();
			GameObject.Find ("HomeInfos").GetComponent<WindowMonoBehaviour> ().replaceWindow ("WindowSystem/QuestTop");
		});
		
		webViewObject_.LoadURL (url_);
		webViewObject_.SetVisibility (true);
		
		webViewObject_.SetPosition (CalcX (posX), CalcY (posY), CalcX (sizeX), CalcY (sizeY));
	}

	public void setupServerBase(string url, int argPosX, int argPosY, int sizeX, int sizeY){
		url_ = "http://"+ServiceLocator<Configs>.Instance.DownloadsBase+"/"+ String.Format (url, Configs.platform_g, Configs.webVersion);
		webViewObject_ = GetComponent<WebViewObject> ();
		webViewObject_.Init ((x) => {
			Debug.Log (x);
			GameObject.Find ("InfoWindow").GetComponent<WindowMonoBehaviour> ().closeWindow ();
			GameObject.Find ("HomeInfos").GetComponent<WindowMonoBehaviour> ().replaceWindow ("WindowSystem/QuestTop");
		});
		
		webViewObject_.LoadURL (url_);
		webViewObject_.SetVisibility (true);
		
		int posX=(screenX-sizeX)/2+argPosX;
		int posY=(screenY-sizeY)/2+argPosY;
		webViewObject_.SetPosition (CalcX (posX), CalcY (posY), CalcX (sizeX), CalcY (sizeY));
	}

	public void setupServerBase(string url, int argPosX, int argPosY, int sizeX, int sizeY, string pageName){
		url_ = "http://"+ServiceLocator<Configs>.Instance.DownloadsBase+"/"+ String.Format (url, Configs.platform_g, Configs.webVersion, pageName);
		webViewObject_ = GetComponent<WebViewObject> ();
		webViewObject_.Init ((x) => {
			Debug.Log (x);
			GameObject.Find ("InfoWindow").GetComponent<WindowMonoBehaviour> ().closeWindow ();
			GameObject.Find ("HomeInfos").GetComponent<WindowMonoBehaviour> ().replaceWindow ("WindowSystem/QuestTop");
		});

		webViewObject_.LoadURL (url_);
		webViewObject_.SetVisibility (true);
		
		int posX=(screenX-sizeX)/2+argPosX;
		int posY=(screenY-sizeY)/2+argPosY;
		webViewObject_.SetPosition (CalcX (posX), CalcY (posY), CalcX (sizeX), CalcY (sizeY));
	}

	int CalcX(int xpos){
		return xpos * Screen.width/screenX;
	}
	int CalcY(int ypos){
		return ypos * Screen.height/screenY;
	}

}
