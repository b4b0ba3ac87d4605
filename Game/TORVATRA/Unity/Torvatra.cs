/*
 * Unity-side bridge to two Android plugin objects. A single persistent MonoBehaviour creates the
 * plugins, takes their JSON strings in private Receive and callback methods, and exposes the
 * results through static properties and events. ReceiveConfig fills the settings, and InitCallback
 * sets IsInitialized; Settings and Instance throw until InitCallback has run. Plugin calls and
 * logging are queued with BeginInvoke and run in Update on the main thread. The class also drives
 * the menu button, the menu animation and the widget layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using LitJson;
using Api = TORVATRA.Unity.Api;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;


namespace TORVATRA.Unity
{
	public class Torvatra : MonoBehaviour
	{
		#region Inner

		/// <summary>
		/// TORVATRA SDK settings.
		/// </summary>
		public class TorvatraSdkSettings
		{
			internal TorvatraSdkSettings()
			{
			}

			public string AppId
			{
				get;
				internal set;
			}

			public string GameName
			{
				get;
				internal set;
			}

			public DevelopmentMode DevelopmentMode
			{
				get;
				internal set;
			}

			public bool IsAdult
			{
				get;
				set;
			}

			public string UserId
			{
				get;
				set;
			}

			public string ExploitId
			{
				get;
				set;
			}

			internal OAuth.Consumer Consumer
			{
				get;
				set;
			}

			internal SocialApiEndpointConfig SocialApiEndpoint
			{
				get;
				set;
			}

			internal OAuth.AccessToken AccessToken
			{
				get;
				set;
			}

			internal string SecurityToken
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Filled from the socialApiEndpoint JSON object; GetBaseUri in the request classes builds
		/// every API URI from these three values.
		/// </summary>
		internal class SocialApiEndpointConfig
		{
			public SocialApiEndpointConfig()
			{
			}

			[Api.TorvatraJsonProperty("host")]
			public string Host
			{
				get;
				set;
			}

			[Api.TorvatraJsonProperty("endpoint")]
			public string Endpoint
			{
				get;
				set;
			}

			[Api.TorvatraJsonProperty("scheme")]
			public string Scheme
			{
				get;
				set;
			}
		}
		#endregion

		#region Mono methods

		
		#region Android invoke Unity

		#region SDK部分

		private AndroidJavaObject sdkPlugin;
		private AndroidJavaObject menuPlugin;

		#region singleton instance

		/// <summary>
		/// The first Torvatra to wake keeps this slot; later copies return early from Awake and
		/// create no plugins, though they are not destroyed.
		/// </summary>
		private static Torvatra _Instance;
		
		void Awake()
		{
			if (_Instance != null)
				return;
			DontDestroyOnLoad(this.gameObject);
			_Instance = this;
			// Each plugin is built with this object's name as its only constructor argument.
			sdkPlugin = new AndroidJavaObject("com.torvatra.asdk.unity.TorvatraSdkPlugin", new object[] { this.gameObject.name });
			menuPlugin = new AndroidJavaObject("com.torvatra.asdk.unity.TorvatraMenuPlugin", new object[] { this.gameObject.name });
			Torvatra.Log("TORVATRA SDK Initialize");
		}

		/// <summary>
		/// Set only by InitCallback and never reset.
		/// </summary>
		public static bool IsInitialized
		{
			get;
			private set;
		}

		#endregion

		#region initialize

		/// <summary>
		/// initialize callback
		/// </summary>
		/// <param name="json"></param>
		private void ReceiveConfig(String json)
		{
			// Expects the settings, coreSettings, socialApiEndpoint and consumer objects. A
			// missing key or a value of the wrong JSON type throws from the lookup or cast, and
			// because _Settings is assigned first it can be left partly filled.
			var config = JsonMapper.ToObject(json);
			var configSdk = config["settings"];
			var configCore = config["coreSettings"];
			var configSocial = config["socialApiEndpoint"];
			var configConsumer = config["consumer"];
			_Settings = new TorvatraSdkSettings();
			_Settings.AppId = (string)configSdk["appId"];
			_Settings.GameName = (string)configSdk["gameName"];
			_Settings.IsAdult = (bool)configCore["adult"];

			var devMode = (string)configSdk["developmentMode"];
			// Only sandbox and release are recognised, ignoring case; any other value, null
			// included, falls back to Sandbox.
			_Settings.DevelopmentMode =
				"sandbox".Equals(devMode, StringComparison.OrdinalIgnoreCase)
					? DevelopmentMode.Sandbox
					: ("release".Equals(devMode, StringComparison.OrdinalIgnoreCase) ? DevelopmentMode.Release :
					DevelopmentMode.Sandbox);
			
			_Settings.UserId = (string)configCore["userId"];
			_Settings.ExploitId = (string)configCore["uniqueId"];
			
			_Settings.SocialApiEndpoint = JsonMapper.ToObject<SocialApiEndpointConfig>(configSocial.ToJson());
			
			_Settings.Consumer = new OAuth.Consumer((string)configConsumer["consumerKey"], (string)configConsumer["consumerSecret"]);
			_Settings.AccessToken = new OAuth.AccessToken((string)configConsumer["token"], (string)configConsumer["tokenSecret"]);
			
			_Settings.SecurityToken = (string)configCore["st"];

			// Installs a certificate check that accepts a server only when SslPolicyErrors reports
			// no errors.
			ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
		}

		private static bool ValidateServerCertificate(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Handlers that subscribed before initialisation are called here and then cleared, so they
		/// are not called again.
		/// </summary>
		private void InitCallback(String json)
		{
			IsInitialized = true;
			Torvatra.Log("TORVATRA SDK Initialized");
			if (_Initialized != null)
			{
				_Initialized(this, EventArgs.Empty);
				_Initialized = null;
			}
		}

		/// <summary>
		/// A handler added after initialisation is called at once with the instance and is not
		/// stored, so removing it later does nothing. Earlier handlers wait in _Initialized for
		/// InitCallback.
		/// </summary>
		public static event EventHandler Initialized
		{
			add
			{
				if (IsInitialized)
				{
					value(_Instance, EventArgs.Empty);
				}
				else
				{
					_Initialized += value;
				}
			}
			remove
			{
				_Initialized -= value;
			}
		}

		private static EventHandler _Initialized;

		#endregion

		#region request callback

		private static Api.TorvatraRequestApi _RequestApi;

		/// <summary>
		/// Built on first access and then cached. The TorvatraRequestApi constructor reads
		/// Settings, so the first access must come after initialisation, and the access token read
		/// then stays with the cached instance.
		/// </summary>
		public static Api.TorvatraRequestApi RequestApi
		{
			get
			{
				if (_RequestApi == null)
				{
					_RequestApi = new Api.TorvatraRequestApi();
				}

				return _RequestApi;
			}
		}

		private static Api.TorvatraBatchApi _BatchApi;

		public static Api.TorvatraBatchApi BatchApi
		{
			get
			{
				if (_BatchApi == null)
				{
					_BatchApi = new Api.TorvatraBatchApi();
				}

				return _BatchApi;
			}
		}
		#endregion

		#region wifi callback

		private static bool _IsNetworkAvailable;

		/// <summary>
		/// Caches the connected flag, then raises NetworkConnectionChanged directly rather than
		/// through BeginInvoke.
		/// </summary>
		private void ReceiveNetwork(String json)
		{
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
			_IsNetworkAvailable = (Boolean)data["connected"];
			if (NetworkConnectionChanged != null)
			{
				NetworkConnectionChanged(this, EventArgs.Empty);
			}
		}

		public static bool IsNetworkAvailable
		{
			get
			{
				return _IsNetworkAvailable;
			}
		}
		public static event EventHandler NetworkConnectionChanged;

		public static void ShowNetworkErrorDialog(String title, String message)
		{
			// Calls the plugin directly rather than through BeginInvoke, and throws through
			// Instance if the SDK is not initialised.
			Instance.sdkPlugin.Call("showNetworkErrorDialog", title, message);
		}

		#endregion

		#region task event callback

		/// <summary>
		/// classType and eventType are read as ints and cast to their enums. The result becomes a
		/// string, int, double, bool, the raw JsonData for an object, or a string array for an
		/// array. For example, [1, "a"] becomes {"1", "a"}. A kind not listed is stored as null.
		/// </summary>
		private void ReceiveTaskEvent(String json)
		{
			Log(json);
			JsonData data = JsonMapper.ToObject(json);

			TaskEventClassType classType = (TaskEventClassType)(int)data["classType"];
			TaskEventType eventType = (TaskEventType)(int)data["eventType"];
			JsonData resultObj = data["result"];
			var errorMessage = (String)data["error"];

			TaskEventArgs args = new TaskEventArgs(classType, eventType);
			if (resultObj != null)
			{
				object resultValue = null;
				if (resultObj.IsString)
				{
					resultValue = (String)resultObj;
				}
				else if (resultObj.IsInt)
				{
					resultValue = (Int32)resultObj;
				}
				else if (resultObj.IsDouble)
				{
					resultValue = (Double)resultObj;
				}
				else if (resultObj.IsBoolean)
				{
					resultValue = (Boolean)resultObj;
				}
				else if (resultObj.IsObject)
				{
					resultValue = resultObj;
				}
				else if (resultObj.IsArray)
				{
					resultValue = resultObj.Cast<JsonData>().Select(d => d.ToString()).ToArray();
				}
				args.Parameters["result"] = resultValue;
			}

			if (errorMessage != null)
			{
				args.Parameters["error"] = errorMessage;
			}

			// Listeners run synchronously on this call, and only those added through
			// RegisterTaskEventListener are reached.
			if (_TaskEventListener != null)
			{
				_TaskEventListener(this, args);
			}
		}
		private static event TaskEventHandler _TaskEventListener;

		public static void RegisterTaskEventListener(TaskEventHandler listener)
		{
			_TaskEventListener += listener;
		}

		public static void UnregisterTaskEventListener(TaskEventHandler listener)
		{
			_TaskEventListener -= listener;
		}

		#endregion
		
		#endregion

		#region Widgetメニュー部

		#region ショートカット表示・非表示
		private static GameObject menuButton;

		public static void ShowMenuButton(bool isShow)
		{
			// The menu button is looked up by name once (Find skips it while hidden), and the call
			// is a no-op when no such object exists.
			if (menuButton==null)
			{
				menuButton = GameObject.Find("MenuButton");
			}
			if (menuButton==null)
			{
				return;
			}

			menuButton.SetActive(isShow);
		}

		#endregion

		#region メニューの細かい設定


		/// <summary>
		/// Does nothing when the SDK object has no TouchScript component. It reads _Instance
		/// directly, so it skips the initialisation check.
		/// </summary>
		public static void SetFlickPosition(FlickPosition pos)
		{
			if (Torvatra._Instance.gameObject.GetComponent<TouchScript>()==null)
			{
				return;
			}

			Torvatra._Instance.gameObject.GetComponent<TouchScript>().setFlickPosition(pos);

		}
	 
		[SerializeField]
		private Animator animator = null;

		private bool isShowingMenu = false;

		/// <summary>
		/// The Container animator is looked up once. The local isShowingMenu flag, not the animator
		/// state, decides which way isCenter is set, so the two must stay in step.
		/// </summary>
		public void OnClickMenuButton()
		{
			if (animator==null)
			{
				GameObject controller = GameObject.Find("Container");
				animator = controller.GetComponent<Animator>();
			}
			if (!this.isShowingMenu)
			{


				this.animator.SetBool("isCenter", true);

				this.isShowingMenu = true;

			}
			else
			{


				this.animator.SetBool("isCenter", false);

				this.isShowingMenu = false;

			}
		}

		#endregion

		#endregion

		#region ダイレクトコール部

		#region 招待

		/// <summary>
		/// Instance is read inside the queued action, so an uninitialised SDK throws later in
		/// Update rather than at the caller.
		/// </summary>
		public static void OpenInviteDialog()
		{
			BeginInvoke(() =>
			{
				Instance.sdkPlugin.Call("openInviteDialog");
			});
		}

		#endregion

		#region WebView

		/// <summary>
		/// The page enum is passed to Java as its int value.
		/// </summary>
		internal static void OpenWebView(WebViewPage page, string url)
		{
			BeginInvoke(() =>
			{
				Instance.sdkPlugin.Call("openWebView", (Int32)page, url);
			});
		}

		#endregion

		#region ウィジェット座標

		private static Rect _WidgetRect;

		/// <summary>
		/// Converts edges to position and size: left 10, top 20, right 110 and bottom 70 give a
		/// rect at (10, 20) that is 100 wide and 50 high.
		/// </summary>
		private void ReceiveWidgetLayout(String json)
		{
			//assumes unity's canvas size is same as android screen size
			JsonData data = JsonMapper.ToObject(json);
			Int32 left = (Int32)data["left"];
			Int32 top = (Int32)data["top"];
			Int32 right = (Int32)data["right"];
			Int32 bottom = (Int32)data["bottom"];
			_WidgetRect = new Rect((float)left, (float)top, (float)(right - left), (float)(bottom - top));
		}

		public static Rect WidgetRect
		{
			get
			{
				return _WidgetRect;
			}
		}

		public static void showTorvatraUIWidget()
		{
			BeginInvoke(() =>
			{
				Instance.menuPlugin.Call("showTorvatraUIWidget");
			});
		}

		/// <summary>
		/// isGone is passed to the menu plugin unchanged.
		/// </summary>
		public static void hideTorvatraUIWidget(bool isGone)
		{
			BeginInvoke(() =>
			{
				Instance.menuPlugin.Call("hideTorvatraUIWidget", isGone);
			});
		}

		#endregion

		#region ログ、例外

		/// <summary>
		/// Queued rather than called, so background request threads can use it; if no plugin exists
		/// when the queued action runs, the message is dropped.
		/// </summary>
		public static void Log(String log)
		{
			BeginInvoke(() =>
			{
				if (_Instance != null && _Instance.sdkPlugin != null)
				{
					_Instance.sdkPlugin.CallStatic("log", log);
				}
			});
		}

		public static void LogException(Exception ex)
		{
			BeginInvoke(() =>
			{
				if (_Instance != null && _Instance.sdkPlugin != null)
				{
					_Instance.sdkPlugin.CallStatic("logException", ex.ToString());
				}
			});
		}
		#endregion

		#region getObject

		/// <summary>
		/// Reads _Instance without the initialisation check, so it returns the plugin as soon as
		/// Awake has run.
		/// </summary>
		public static AndroidJavaObject getAndroidObj()
		{
			return Torvatra._Instance.sdkPlugin;
		}

		#endregion

		#endregion

		#endregion
		#endregion
		#region 配慮

		#region invoke queue

		/// <summary>
		/// Shared between BeginInvoke callers on any thread and Update on the main thread; every
		/// access goes through _SyncObject.
		/// </summary>
		private static Queue<Action> _InvokeQueue = new Queue<Action>();
		private static System.Object _SyncObject = new System.Object();
        

		/// <summary>
		/// Drains the queue in FIFO order while holding the lock, so an action queued by a running
		/// action also runs this frame. If an action throws, the loop stops and the rest wait for
		/// the next frame.
		/// </summary>
		void Update()
		{
			lock (_SyncObject)
			{
				while (_InvokeQueue.Count > 0)
				{
					var action = _InvokeQueue.Dequeue();
					action();
				}		
			}
		}

		/// <summary>
		/// Null actions are refused here, so Update never dequeues one.
		/// </summary>
		public static void BeginInvoke(Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			lock (_SyncObject)
			{
				_InvokeQueue.Enqueue(action);
			}
		}

		#endregion

		#region Settings / Instance

		private static TorvatraSdkSettings _Settings;

		/// <summary>
		/// Throws until InitCallback has set IsInitialized, even if ReceiveConfig has already
		/// filled _Settings.
		/// </summary>
		public static TorvatraSdkSettings Settings
		{
			get
			{
				if (!IsInitialized)
				{
					throw new System.InvalidOperationException("TORVATRA SDK is not initialized");
				}
				return _Settings;
			}
			private set
			{
				_Settings = value;
			}
		}

		public static DateTime StUpdateTime
		{
			get
			{
				return _StUpdateTime;
			}
			set
			{
				_StUpdateTime = value;
			}
		}

		#endregion
		#region Instance method

		/// <summary>
		/// Same guard as Settings; code that must work earlier, such as Log and getAndroidObj,
		/// reads _Instance directly instead.
		/// </summary>
		public static Torvatra Instance
		{
			get
			{
				if (!IsInitialized)
				{
					throw new System.InvalidOperationException("TORVATRA SDK is not initialized");
				}
				return _Instance;
			}
		}
		#endregion
		#region Logger

		private static DateTime _StUpdateTime = default(DateTime);

		#endregion
		#endregion
	}
}
