/*
 * Routes platform SDK actions to a native bridge. SdkPlugin builds the Android bridge the first
 * time nativeBridge is read, by calling Initialize and then taking its static instance, and every
 * static call goes through that property. INativePlugin lists what the bridge offers, while the
 * enums and small classes carry web view outcomes, page kinds, recommended games, settings and
 * tokens.
 */
using UniRx;

namespace TORVATRA.Unity
{
    /// <summary>
    /// Entry to the platform SDK's native side: owns the bridge (built on first use) and forwards to it.
    /// </summary>
    public static class SdkPlugin
    {
        /// <summary>
        /// Typed as the Android implementation and null until nativeBridge is first read.
        /// </summary>
        private static AndroidNativePlugin bridge_;

        public static INativePlugin nativeBridge
        {
            get
            {
                // Initialize runs only while the field is still null and always before instance is
                // read; after that, the same bridge is returned.
                if (bridge_ == null)
                {
                    AndroidNativePlugin.Initialize();
                    bridge_ = AndroidNativePlugin.instance;
                }
                return bridge_;
            }
        }

        public static void OpenGameStore() { nativeBridge.OpenGameStore(); }
        public static void OpenMyGames() { nativeBridge.OpenMyGames(); }
        public static void OpenTermsOfServiceView() { nativeBridge.OpenTermsOfServiceView(); }
        public static void OpenInfomation() { nativeBridge.OpenInformation(); }

        // The native side knows each kind's page, so no URL is given.
        public static IObservable<WebViewEvent> OpenChagePointViewAsObservable() { return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.ChargePoint, null); }
        /// <summary>
        /// Each returns the bridge's observable of how that view ended.
        /// </summary>
        public static IObservable<WebViewEvent> OpenSettingsViewAsObservable() { return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Settings, null); }
        public static IObservable<WebViewEvent> OpenInquiryViewAsObservable() { return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Inquiry, null); }
    }

    /// <summary>
    /// The platform SDK's native side.
    /// </summary>
    public interface INativePlugin
    {
        IObservable<WebViewEvent> OpenWebViewAsObservable(WebViewPageKind kind, string url);
        void OpenGameStore();
        void OpenMyGames();
        void OpenInformation();
        void OpenTermsOfServiceView();
        /// <summary>
        /// Gives the recommended games as one list through an observable.
        /// </summary>
        IObservable<System.Collections.Generic.List<RecommendedGame>> GetRecommendedGamesAsObservable();
        void OpenRecommendedGame(string appId);
    }

    /// <summary>
    /// How a web view ended.
    /// </summary>
    public enum WebViewEvent
    {
        /// <summary>
        /// Closed is the only outcome defined.
        /// </summary>
        Closed,
    }

    /// <summary>
    /// Passed to OpenWebViewAsObservable; each static opener sends one of these with a null URL.
    /// </summary>
    public enum WebViewPageKind
    {
        ChargePoint,
        Settings,
        Inquiry,
    }

    public class RecommendedGame
    {
        public string appId;
        public string title;
    }

    public class SdkSettings
    {
        public string appId;
        public string gameName;
        public string developmentMode;
    }

    public class SocialApiInfo
    {
        public string scheme;
        public string host;
        public string endpoint;
    }

    public class SecurityToken
    {
        public string token;
    }
}
