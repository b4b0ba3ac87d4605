/*
 * Connects Unity code to an Android Java object through AndroidJavaObject calls: fire-and-forget
 * commands, two request/reply operations, and a one-time setup that reads login, settings and
 * social info as JSON. Initialize must run first; it creates a persistent GameObject whose name is
 * handed to the Java constructor, and only after that does instance stop throwing. Each
 * request/reply operation stores a Subject under a fresh id and passes that id to Java. The
 * matching private callback later parses a JSON reply, emits one value, completes and drops the
 * entry. Every bridge call is scheduled on UniRx's main-thread scheduler.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UniRx;

using TORVATRA.Unity.Json;

namespace TORVATRA.Unity
{
    internal class AndroidNativePlugin : MonoBehaviour, INativePlugin
    {
        /// <summary>
        /// Shape of the JSON parsed in OnWebViewResult; subjectId selects the waiting Subject in
        /// _webViewSubjects.
        /// </summary>
        private class WebViewResult {
            public string subjectId;
            public WebViewEvent webViewEvent;
        }

        /// <summary>
        /// Shape of the JSON parsed in OnGetRecommendedGamesResult; when isError is true, games is
        /// ignored and an empty list is emitted instead.
        /// </summary>
        private class GetRecommendedGamesResult {
            public string subjectId;
            public bool isError;
            public List<RecommendedGame> games;
        }

        private static AndroidNativePlugin _instance;
        private static bool _initialized = false;
        /// <summary>
        /// Throws until Initialize has completed, and throws again after OnDestroy resets the flag.
        /// </summary>
        public static AndroidNativePlugin instance {
            get {
                if (!_initialized) {
                    throw new InvalidOperationException("AndroidNativePlugin is not initialized");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Filled once by SetUp from the Java side's JSON; if SetUp fails partway, the properties
        /// not yet assigned keep their defaults.
        /// </summary>
        public LoginInfo loginInfo { get; private set; }
        public SdkSettings settings { get; private set; }
        public SocialApiInfo socialApiInfo { get; private set; }

        AndroidJavaObject _nativeBridge;

        /// <summary>
        /// Pending web-view requests keyed by a 32-hex-digit id; an entry leaves on its reply or on
        /// a failed Java call.
        /// </summary>
        Dictionary<string, UniRx.Subject<WebViewEvent>> _webViewSubjects = new Dictionary<string, UniRx.Subject<WebViewEvent>>();

        Dictionary<string, UniRx.Subject<List<RecommendedGame>>> _getRecommendedGamesSubjects =
            new Dictionary<string, UniRx.Subject<List<RecommendedGame>>>();

        /// <summary>
        /// Instances come only from AddComponent in Initialize.
        /// </summary>
        private AndroidNativePlugin() { }

        public UniRx.IObservable<WebViewEvent> OpenWebViewAsObservable(WebViewPageKind kind, string url)
        {
            // Defer gives each subscription its own Subject and its own request, so resubscribing
            // opens a new web view rather than replaying an earlier result.
            return UniRx.Observable.Defer(() => {
                var subject = new UniRx.Subject<WebViewEvent>();
                UniRx.Observable.Start(() => {
                    var subjectId = Guid.NewGuid().ToString("N");
                    // Registered before the Java call so that a reply arriving during or right
                    // after it still finds its Subject; a new GUID per request keeps Add from
                    // hitting a duplicate key.
                    _webViewSubjects.Add(subjectId, subject);
                    try {

                        _nativeBridge.Call("openWebView", (int)kind, url, subjectId);
                    }
                    catch (Exception ex) {
                        // A failed call errors the stream and drops the entry, so no later reply
                        // can reach this Subject.
                        subject.OnError(ex);
                        _webViewSubjects.Remove(subjectId);
                    }
                }, UniRx.Scheduler.MainThread).Subscribe();

                return subject.AsObservable();
            });
        }

        public void OpenGameStore()
        {
            // Runs the Java call on the main thread; no result or completion signal comes back to
            // the caller, and the methods below follow the same pattern.
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openGameStore");
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        public void OpenMyGames()
        {
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openMyGames");
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        public void OpenInformation()
        {
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openInformation");
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        public void OpenTermsOfServiceView()
        {
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openTermsOfService");
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        public UniRx.IObservable<List<RecommendedGame>> GetRecommendedGamesAsObservable()
        {
            // Uses the same per-subscription Subject and id scheme as OpenWebViewAsObservable, but
            // registers in _getRecommendedGamesSubjects.
            return UniRx.Observable.Defer(() => {
                var subject = new UniRx.Subject<List<RecommendedGame>>();
                UniRx.Observable.Start(() => {
                    var subjectId = Guid.NewGuid().ToString("N");
                    _getRecommendedGamesSubjects.Add(subjectId, subject);
                    try {
                        _nativeBridge.Call("getRecommendedGames", subjectId);
                    }
                    catch (Exception ex) {
                        subject.OnError(ex);
                        _getRecommendedGamesSubjects.Remove(subjectId);
                    }
                }, UniRx.Scheduler.MainThread).Subscribe();

                return subject.AsObservable();
            });
        }

        public void OpenRecommendedGame(string appId)
        {
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openRecommendedGame", appId);
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        public void OpenUpgradeDialogForGuest()
        {
            UniRx.Observable
                .Start(() => {
                    _nativeBridge.Call("openUpgradeDialogForGuest");
                }, UniRx.Scheduler.MainThread)
                .Subscribe();
        }

        internal static void Initialize()
        {
            // Each call creates a new persistent GameObject and replaces _instance.
            var go = new GameObject("TORVATRA SDK Plugin Android Bridge");
            DontDestroyOnLoad(go);

            var bridge = go.AddComponent<AndroidNativePlugin>();
            // SetUp runs before _initialized is set, so instance still throws while the Java side
            // is being prepared.
            bridge.SetUp();
            _instance = bridge;
            _initialized = true;
        }

        private void SetUp()
        {
            // Construction sits outside the try, so a failure here escapes SetUp and Initialize
            // without reaching reboot.
            _nativeBridge = new AndroidJavaObject("com.torvatra.asdk.unity.NativePlugin", gameObject.name);
            try {
                _nativeBridge.Call("setUp");
                loginInfo = JsonMapper.ToObject<LoginInfo>(_nativeBridge.Call<string>("getLoginInfoAsJson"));
                settings = JsonMapper.ToObject<SdkSettings>(_nativeBridge.Call<string>("getSdkSettingsAsJson"));
                socialApiInfo = JsonMapper.ToObject<SocialApiInfo>(_nativeBridge.Call<string>("getSocialApiInfoAsJson"));
            }
            catch {
                _nativeBridge.Call("reboot");
            }
        }

        private void OnDestroy()
        {
            // Only a bridge that was created tears down; this also resets the static state so that
            // instance throws again.
            if (_nativeBridge != null) {
                _nativeBridge.Call("tearDown");
                _instance = null;
                _initialized = false;
            }
        }

        private void OnWebViewResult(string jsonFromAndroid)
        {
            var result = JsonMapper.ToObject<WebViewResult>(jsonFromAndroid);
            // A reply with an unknown id is ignored, for example one already handled or one
            // removed after a failed call.
            if (!_webViewSubjects.ContainsKey(result.subjectId)) { return; }

            var subject = _webViewSubjects[result.subjectId];
            // Emits one event and then completes, so each request yields exactly one value.
            subject.OnNext(result.webViewEvent);
            subject.OnCompleted();
            _webViewSubjects.Remove(result.subjectId);
        }

        private void OnGetRecommendedGamesResult(string jsonFromAndroid)
        {
            Debug.LogWarning("OnGetRecommendedGamesResult " + jsonFromAndroid);
            var result = JsonMapper.ToObject<GetRecommendedGamesResult>(jsonFromAndroid);

            if (!_getRecommendedGamesSubjects.ContainsKey(result.subjectId)) { return; }

            var subject = _getRecommendedGamesSubjects[result.subjectId];
            // An error reply still completes normally, with an empty list, so subscribers never
            // see OnError on this path; only a failed Java call produces OnError.
            if (result.isError) {
                subject.OnNext(new List<RecommendedGame>());// 空のリストを返す
                subject.OnCompleted();
            }
            else{
                subject.OnNext(result.games);
                subject.OnCompleted();
            }
            _getRecommendedGamesSubjects.Remove(result.subjectId);
        }
    }
}
