// Stand-in for the platform SDK's native (Java) side, com.torvatra.asdk.unity: a plain device side.
// On start it routes the platform's hosts to the platform stand-in and sends the SDK its config, both from
// Game/Data/torvatra.json; its dialogs, stores and web views only log, and close unused (no invite, no payment).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.torvatra.asdk.unity
{
    public class TorvatraSdkPlugin
    {
        /// <summary>The platform stand-in's address; null takes "server" from the settings file.</summary>
        public static string Server;

        private readonly string objectName_;

        public TorvatraSdkPlugin(string objectName)
        {
            objectName_ = objectName;
            using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "torvatra.json"))))
            {
                var s = doc.RootElement;
                WebRequest.DefaultWebProxy = new Route(new Uri(Server ?? s.GetProperty("server").GetString()), s.GetProperty("hosts").EnumerateArray().Select(h => h.GetString()).ToArray());
                AndroidJavaObject.UnitySendMessage(objectName, "ReceiveConfig", s.GetProperty("config").GetRawText());
            }
            AndroidJavaObject.UnitySendMessage(objectName, "ReceiveNetwork", "{\"connected\":true}");
            AndroidJavaObject.UnitySendMessage(objectName, "InitCallback", "");
        }

        public static void log(string message) { Debug.Log("[TORVATRA] " + message); }
        public static void logException(string message) { Debug.LogWarning("[TORVATRA] " + message); }

        public void showNetworkErrorDialog(string title, string message) { Debug.Log("[TORVATRA] network error dialog: " + title + ": " + message); }

        public void openInviteDialog()
        {
            Debug.Log("[TORVATRA] invite dialog (closed, nobody invited)");
            taskEvent(0, 1);
        }

        public void openWebView(int page, string url)
        {
            Debug.Log("[TORVATRA] web view " + page + ": " + url + " (closed)");
            taskEvent(1, 1);
        }

        private void taskEvent(int classType, int eventType)
        {
            AndroidJavaObject.UnitySendMessage(objectName_, "ReceiveTaskEvent", "{\"classType\":" + classType + ",\"eventType\":" + eventType + ",\"result\":null,\"error\":null}");
        }

        /// <summary>
        /// The device network: the listed hosts (on their default port) reach the platform stand-in; every other
        /// address goes as it went before.
        /// </summary>
        private sealed class Route : IWebProxy
        {
            private readonly Uri server_;
            private readonly string[] hosts_;
            private readonly IWebProxy next_;
            public Route(Uri server, string[] hosts)
            {
                server_ = server;
                hosts_ = hosts;
                next_ = WebRequest.DefaultWebProxy is Route r ? r.next_ : WebRequest.DefaultWebProxy;
            }
            public ICredentials Credentials { get; set; }
            private bool routed(Uri host) { return host.IsDefaultPort && hosts_.Contains(host.Host); }
            public Uri GetProxy(Uri destination) { return routed(destination) ? server_ : next_?.GetProxy(destination) ?? destination; }
            public bool IsBypassed(Uri host) { return !routed(host) && (next_ == null || next_.IsBypassed(host)); }
        }
    }

    public class TorvatraMenuPlugin
    {
        private readonly string objectName_;

        public TorvatraMenuPlugin(string objectName) { objectName_ = objectName; }

        /// <summary>Shows the widget at the top right corner and reports its edges.</summary>
        public void showTorvatraUIWidget()
        {
            Debug.Log("[TORVATRA] widget shown");
            AndroidJavaObject.UnitySendMessage(objectName_, "ReceiveWidgetLayout", "{\"left\":" + (Screen.width - 96) + ",\"top\":0,\"right\":" + Screen.width + ",\"bottom\":96}");
        }

        public void hideTorvatraUIWidget(bool isGone) { Debug.Log("[TORVATRA] widget hidden" + (isGone ? " (gone)" : "")); }
    }
}

namespace com.torvatra.asdk.unity
{
    /// <summary>
    /// The newer native bridge: answers with the login info, settings and social API info of the settings file,
    /// and calls back with web view results (closed) and the recommended games listed there.
    /// Calls before setUp or after tearDown fail, as on a device.
    /// </summary>
    public class NativePlugin
    {
        private readonly string objectName_;
        private bool up_;

        public NativePlugin(string objectName) { objectName_ = objectName; }

        private void up() { if (!up_) throw new InvalidOperationException("java.lang.IllegalStateException: NativePlugin is not set up"); }

        private JsonNode settings(string name)
        {
            up();
            return JsonNode.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "torvatra.json")))[name];
        }

        public void setUp() { up_ = true; }
        public void tearDown() { up_ = false; }
        public void reboot() { Debug.Log("[TORVATRA] reboot"); }

        public string getLoginInfoAsJson()
        {
            var c = settings("config");
            return new JsonObject
            {
                ["userId"] = (string)c["coreSettings"]["userId"],
                ["exploitId"] = (string)c["coreSettings"]["uniqueId"],
                ["accessToken"] = new JsonObject { ["TokenValue"] = (string)c["consumer"]["token"], ["TokenSecret"] = (string)c["consumer"]["tokenSecret"] },
                ["securityToken"] = new JsonObject { ["token"] = (string)c["coreSettings"]["st"] },
            }.ToJsonString();
        }
        public string getSdkSettingsAsJson() { return settings("config")["settings"].ToJsonString(); }
        public string getSocialApiInfoAsJson() { return settings("config")["socialApiEndpoint"].ToJsonString(); }

        public void openWebView(int kind, string url, string subjectId)
        {
            up();
            Debug.Log("[TORVATRA] web view " + kind + (url != null ? ": " + url : "") + " (closed)");
            AndroidJavaObject.UnitySendMessage(objectName_, "OnWebViewResult", new JsonObject { ["subjectId"] = subjectId, ["webViewEvent"] = 0 }.ToJsonString());
        }

        private void open(string what) { up(); Debug.Log("[TORVATRA] " + what + " (closed)"); }
        public void openGameStore() { open("game store"); }
        public void openMyGames() { open("my games"); }
        public void openInformation() { open("information"); }
        public void openTermsOfService() { open("terms of service"); }
        public void openRecommendedGame(string appId) { open("recommended game " + appId); }
        public void openUpgradeDialogForGuest() { open("guest upgrade dialog"); }

        public void getRecommendedGames(string subjectId)
        {
            var games = settings("recommendedGames");
            AndroidJavaObject.UnitySendMessage(objectName_, "OnGetRecommendedGamesResult",
                new JsonObject { ["subjectId"] = subjectId, ["isError"] = games == null, ["games"] = games?.DeepClone() ?? new JsonArray() }.ToJsonString());
        }
    }
}
