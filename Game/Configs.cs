using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's settings: the server list address and store page from settings.json in the data
/// folder (GAME_SERVER_PORT overrides the server's port), the servers the list gave and the chosen
/// one, and the values kept in the prefs.
/// </summary>
public class Configs : MonoBehaviour
{
    /// <summary>
    /// Attached to each server entry under "cache".
    /// </summary>
    public class CacheAuthorizer
    {
    }

    public static string getServersUrl_g = null;

    /// <summary>
    /// The screen size the layouts are made for.
    /// </summary>
    public static float baseScreenWidth_g = 1136f;
    public static float baseScreenHeight_g = 640f;

    private static string storeUrl_g = null;

    public static void loadServerUrl()
    {
        var settings = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SimpleLoader.loadText(Path.Combine(Application.dataPath, "settings.json")));
        var url = new UriBuilder((string)settings["servers_url"]);
        var port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (false == string.IsNullOrEmpty(port))
        {
            url.Port = int.Parse(port);
        }
        getServersUrl_g = url.Uri.ToString();
        storeUrl_g = (string)settings["store_url"];
    }

    public static void setUnhandledException()
    {
        AppDomain.CurrentDomain.UnhandledException -= onUnhandledException;
        AppDomain.CurrentDomain.UnhandledException += onUnhandledException;
    }

    private static void onUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        Debug.LogError("unhandled exception: " + e.ExceptionObject);
    }

    public static string AssetVersion
    {
        get { return PlayerPrefs.GetString("AssetVersion", "0"); }
        set { PlayerPrefs.SetString("AssetVersion", value); }
    }

    public static string InstalledAssetVersion
    {
        set { PlayerPrefs.SetString("InstalledAssetVersion", value); }
    }

    public static void UnInstallAsset()
    {
        Caching.ClearCache();
        InstalledAssetVersion = "0";
        Debug.Log("asset cache cleared");
    }

    public static void openURL(string url)
    {
        Application.OpenURL(url);
    }

    private long loginId_;
    private string passCode_, debugLoginId_;
    private bool isLocalHostDownload_, isUseMessagePack_;
    private int policyDispHash_;

    public void loadPerfs()
    {
        this.loginId_ = long.Parse(PlayerPrefs.GetString("LoginId", "0"));
        this.passCode_ = PlayerPrefs.GetString("PassCode");
        this.debugLoginId_ = PlayerPrefs.GetString("DebugLoginId");
        this.hostName = PlayerPrefs.GetString("HostName", null);
        this.isLocalHostDownload_ = 1 == PlayerPrefs.GetInt("IsLocalHostDownload");
        this.isUseMessagePack_ = 1 == PlayerPrefs.GetInt("IsUseMessagePack");
        this.policyDispHash_ = PlayerPrefs.GetInt("PolicyDispHash");
    }

    public long LoginId
    {
        get { return this.loginId_; }
        set { PlayerPrefs.SetString("LoginId", (this.loginId_ = value).ToString()); }
    }

    public string PassCode
    {
        get { return this.passCode_; }
        set { PlayerPrefs.SetString("PassCode", this.passCode_ = value); }
    }

    public string DebugLoginId
    {
        get { return this.debugLoginId_; }
        set { PlayerPrefs.SetString("DebugLoginId", this.debugLoginId_ = value); }
    }

    public bool IsLocalHostDownload
    {
        get { return this.isLocalHostDownload_; }
        set { PlayerPrefs.SetInt("IsLocalHostDownload", (this.isLocalHostDownload_ = value) ? 1 : 0); }
    }

    public bool IsUseMessagePack
    {
        get { return this.isUseMessagePack_; }
        set { PlayerPrefs.SetInt("IsUseMessagePack", (this.isUseMessagePack_ = value) ? 1 : 0); }
    }

    public int PolicyDispHash
    {
        get { return this.policyDispHash_; }
        set { PlayerPrefs.SetInt("PolicyDispHash", this.policyDispHash_ = value); }
    }

    /// <summary>
    /// Whether the chat is shown (on unless the prefs say otherwise).
    /// </summary>
    public bool IsChatDispFlag
    {
        get { return 1 == PlayerPrefs.GetInt("IsChatDispFlag", 1); }
    }

    /// <summary>
    /// The name's text id from the first run, sent with the name on later runs.
    /// </summary>
    public string PlayerNameTextId
    {
        get { return PlayerPrefs.GetString("PlayerNameTextId"); }
        set { PlayerPrefs.SetString("PlayerNameTextId", value); }
    }

    public bool IsDebugMode
    {
        get { return Debug.isDebugBuild; }
    }

    public string StoreUrl
    {
        get { return storeUrl_g; }
    }

    public double TutorialState
    {
        get { return ServiceLocator<UserStatus>.Instance.TutorialState; }
    }

    /// <summary>
    /// The servers of the list, by web address.
    /// </summary>
    public Dictionary<string, Dictionary<string, object>> ServerSettings { get; set; } = new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// The chosen server's web address.
    /// </summary>
    public string hostName;

    /// <summary>
    /// The server the requests go to: the chosen one when the list has it, else the list's first.
    /// </summary>
    public string HostName
    {
        get { return null != this.hostName && this.ServerSettings.ContainsKey(this.hostName) ? this.hostName : this.ServerSettings.Keys.FirstOrDefault(); }
    }

    /// <summary>
    /// The web API's base address (protocol, host and "/").
    /// </summary>
    public string WebUrl
    {
        get
        {
            var host = this.HostName;
            object protocol;
            return null == host ? null : (this.ServerSettings[host].TryGetValue("web_protocol", out protocol) ? protocol : "http://") + host + "/";
        }
    }

    /// <summary>
    /// Chooses the server and keeps the choice in the prefs.
    /// </summary>
    public void setup(string host)
    {
        this.hostName = host;
        PlayerPrefs.SetString("HostName", host ?? string.Empty);
        Debug.Log("server: " + this.HostName);
    }

    /// <summary>
    /// The platform's folder of the web pages.
    /// </summary>
    public static string platform_g = "android";

    /// <summary>
    /// The web pages' version (asked for with ?v=).
    /// </summary>
    public static int webVersion = 0;

    /// <summary>
    /// The chosen server's download address (host and path, no protocol).
    /// </summary>
    public string DownloadsBase
    {
        get
        {
            var host = this.HostName;
            object asset;
            return null == host ? null : this.ServerSettings[host].TryGetValue("asset", out asset) ? (string)asset : host;
        }
    }
}
