/*
 * Runs the login screen: Awake sets up shared services and creates a state machine, Start finishes
 * setup and releases it, and OnGUI then advances the current state on each GUI call. Each state is
 * a method that receives enter, exec and exit signals. Asynchronous work such as the server list,
 * maintenance status and login requests sets isRunning_ on enter and clears it in its callback,
 * and OnGUI skips updates while the flag is set. The states run from server discovery to idle, an
 * optional debug menu, a status check, login and a scene change, with maintenance, update, ban and
 * error windows in between.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WebApi;
using WebApi.Decoder;
using Decoder = WebApi.Decoder;

public class Login : MonoBehaviour
{
    protected class FSM : FSMBase {
    }
    
    /// <summary>
    /// Shared busy flag. While it is true OnGUI does not advance the state machine, so a state's
    /// exec branch runs only after the asynchronous call started in its enter branch has reported
    /// back.
    /// </summary>
    private bool isRunning_ = false;

    private void Awake()
    {
        serverCount_ = 1;
        WindowSystemLoader.Setup(WindowSystemLoader.LoaderType.DefaultResources, "prefabs/");

        SystemInfoData.print();
        Configs.setUnhandledException();
        SingletonClassCollection.registConstraintType(typeof(TableAccessor));
        SingletonClassCollection.registConstraintType(typeof(TableAccessorCore));
        SingletonClassCollection.registConstraintType(typeof(MessageTableAccessor));
        SingletonClassCollection.registConstraintType(typeof(Script.Environment));

        var loader = ServiceLocator<Loader>.Instance;
        Debug.Log(loader.name);

        var config = ServiceLocator<Configs>.Instance;
        Debug.Log(config.name);

        var soundPlayer = ServiceLocator<SoundPlayer>.Instance;

        var fader = ServiceLocator<Fx.Fader>.Instance;
        fader.play(1.0f, 0.0f, null);

        // Holds OnGUI off until the resource unload callback at the end of Start clears the flag.
        this.isRunning_ = true;

        var keeper = ServiceLocator<SessionKeeper>.Instance;
        var configs = ServiceLocator<Configs>.Instance;
        // Preferences and the server URL are loaded here, before the state machine exists and
        // before any state sends a request.
        configs.loadPerfs();
        Configs.loadServerUrl();

        // The machine starts in fsmDecideServer, but OnGUI does not update it until isRunning_
        // goes false.
        this.state_ = new FSM();
        this.state_.transition(
            new FSMBase.State(this.fsmDecideServer));

        // May be null, so fsmGoNextScene checks it before stopping the music.
        this.soundPlayer_ = ServiceLocator<SoundPlayer>.InstanceOrNull;
        // The click flag is static, so it outlives a scene load; clearing it here drops a click
        // left over from an earlier visit to this screen.
        Login.isClick_ = false;
    }

    private IEnumerator Start()
    {
        // Yields every frame until Unity's asset cache is ready.
        while (!Caching.ready)
        {
            yield return null;
        }
        
        var configs = ServiceLocator<Configs>.InstanceOrNull;

        this.createMetaps();

        this.debugLoginId_ = configs.DebugLoginId;
        // A null host list means there is no bundled list; the configured host is then set up
        // directly, and the debug menu draws no server column.
        this.hostList_ = Login.getHostListTable();
        if (null == this.hostList_)
        {
            configs.setup(configs.hostName);
        }
        var fader = ServiceLocator<Fx.Fader>.Instance;

        yield return new WaitForEndOfFrame();
        var garbageCollector = ServiceLocator<RegularGarbageCollector>.Instance;
        // Clearing isRunning_ in this callback is what lets OnGUI start driving the state machine.
        garbageCollector.unloadResources(() =>
        {
            //フェードの速度をゼロにすると、背景に残るのでゼロでフェードアウト
            fader.play(0.0f, 1.0f, null);
            this.isRunning_ = false;
        });

        // Keeps the coroutine alive until the unload callback has cleared the flag.
        while (this.isRunning_)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Unity calls OnGUI several times per frame, for layout, repaint and each input event, so the
    /// current state's exec branch runs that many times. GUI.Button reports a click only during the
    /// matching input event.
    /// </summary>
    private void OnGUI()
    {
        if (this.isRunning_)
        {
            return;
        }
        DebugGUI.noticeUpdateVariableScreenByOnGUI();
        this.state_.update();
    }

    private void OnDestroy()
    {
        this.state_ = null;
    }

    /// <summary>
    /// Rows from the bundled host list, keyed by the position strings "1", "2" and so on, each with
    /// a "name" that has to match a server's env value. Null when the file is missing or has no
    /// server_address key.
    /// </summary>
    private Dictionary<string, object> hostList_;

    private SoundPlayer soundPlayer_;

    private bool debugMenuFlag_ = false;

    private Login.FSM state_;

    /// <summary>
    /// These scroll offsets persist between calls because BeginScrollView returns the updated
    /// offset, which the next call has to pass back in.
    /// </summary>
    private Vector2 guiLeftColScrollPosition_ = Vector2.zero;

    private Vector2 guiServerScrollPosition_ = Vector2.zero;

    /// <summary>
    /// Every transition into fsmCheckStatus in this class sets this first; fsmLogin reads it to
    /// choose between SessionKeeper.debugLogin and login.
    /// </summary>
    private bool isDebugLogin_ = true;

    private static string getHostListPath()
    {
        var filename = "server_address.json.txt";
        // Builds the jar:file URL form that Android uses for a file inside the package's assets
        // folder under Application.dataPath.
        filename = "jar:file://" + Application.dataPath + "!/assets/" + filename;

        return filename;
    }

    private static Dictionary<string, object> getHostListTable()
    {
        // Returns null for missing or empty text and for JSON without a server_address key.
        // Otherwise the casts expect a JSON object at both levels.
        var loadJson = SimpleLoader.loadText(Login.getHostListPath());
        if (null == loadJson || string.Empty == loadJson)
        {
            return null;
        }

        var root = (Dictionary<string, object>)MiniJSON.Json.Deserialize(loadJson);
        if (false == root.ContainsKey("server_address"))
        {
            return null;
        }

        return (Dictionary<string, object>)root["server_address"];
    }

    private string debugLoginId_ = string.Empty;

    /// <summary>
    /// Starts a fade, waits for the fader to stop, forces the loading icon on and hands the scene
    /// name to SceneChanger with a 0f argument. Names in buildinScene only set the icon flag a
    /// second time through InstanceOrNull; both branches make the same process call.
    /// </summary>
    private IEnumerator loadGlobalData(string sceneName)
    {
        var fader = ServiceLocator<Fx.Fader>.Instance;
        fader.play(1.0f, 0.5f, null);
        while (fader.IsRunning)
        {
            yield return null;
        }
        fader.IsForceLoadingIcon = true;
        var buildinScene = new HashSet<string>
        {
            "login",
            "install",
            "MonolithTitle",
        };

        if (true == buildinScene.Contains(sceneName))
        {
            ServiceLocator<Fx.Fader>.InstanceOrNull.IsForceLoadingIcon = true;
            ServiceLocator<SceneChanger>.Instance.process(sceneName, 0f);
        }
        else
        {
            ServiceLocator<SceneChanger>.Instance.process(sceneName, 0f);
        }
    }

    private void transitionScene(string name)
    {
        // The coroutine is started by its name as a string, so renaming loadGlobalData breaks this
        // call at run time and not at compile time.
        this.StartCoroutine("loadGlobalData", name);
    }

    private string getHostIpAddress(string host)
    {
        System.Net.IPAddress addr;
        if (false == System.Net.IPAddress.TryParse(host, out addr))
        {
            var iphost = System.Net.Dns.GetHostEntry(host);
            if (null != iphost && 0 < iphost.AddressList.Length)
            {
                return iphost.AddressList[0].ToString();
            }
        }

        return host;
    }

    /// <summary>
    /// Reads result.server from the API reply and keys each server entry by its web URL, after
    /// attaching a new CacheAuthorizer under "cache". It stores the table in Configs and returns
    /// the count, which fsmIdle uses to choose its UI.
    /// </summary>
    private int createServerList(Dictionary<string, object> apiResult)
    {
        var apiServer = (Dictionary<string, object>)apiResult["result"];
        var serverTable = (Dictionary<string, object>)apiServer["server"];
        
        var serverSettings = new Dictionary<string, Dictionary<string, object>>();
        string webUrl = null;
        // Dictionary.Add throws on a repeated web URL, and also on an entry that already has a
        // cache key.
        foreach (Dictionary<string, object> serverInfo in serverTable.Values)
        {
            // After the loop webUrl holds the last entry's URL; it is used below only when there
            // is exactly one entry.
            webUrl = (string)serverInfo[Login.webKey_g];
            Debug.Log("web server: " + webUrl);
            serverInfo.Add(Login.cacheModeKey_g, new Configs.CacheAuthorizer());
            serverSettings.Add(webUrl, serverInfo);
        }

        // Without Configs the list is dropped and 0 is returned, which sends fsmIdle to its
        // click-to-start path.
        var configs = ServiceLocator<Configs>.InstanceOrNull;
        if (null == configs)
        {
            return 0;
        }

        // An empty reply leaves any earlier ServerSettings in place.
        if (0 != serverSettings.Count)
        {
            configs.ServerSettings = serverSettings;
        }

        // Example: with one server, its URL becomes the host, Configs is set up for it and,
        // outside debug mode, the top window gets the hideRevision input. With two servers the
        // host stays as it was and 2 is returned, which enables the Normal and Debug buttons.
        if (serverSettings.Count == 1 && webUrl != null)
        {
            configs.hostName = webUrl;
            configs.setup(configs.hostName);

            if (false == configs.IsDebugMode)
            {
                var windowSystem = WindowSystem.getInstance("WindowSystem");
                windowSystem.getTop().input("hideRevision");
            }
        }

        return serverSettings.Count;
    }

    /// <summary>
    /// Keys into each server entry: env names the environment, web is its URL and also its key in
    /// ServerSettings, and cache holds the attached CacheAuthorizer.
    /// </summary>
    private static readonly string envKey_g = "env";

    private static readonly string webKey_g = "web";

    private static readonly string assetKey_g = "asset";

    private static readonly string cacheModeKey_g = "cache";

    /// <summary>
    /// Number of servers in the last list reply. Above 1, fsmIdle shows start buttons; otherwise it
    /// waits for KeyDown. fsmDecideServer resets it to 0 on entry.
    /// </summary>
    private int serverCount_ = 0;

    /// <summary>
    /// Requests the server list on enter. Exec waits for the reply and then always moves to idle,
    /// whatever count came back.
    /// </summary>
    private int fsmDecideServer(int signal)
    {
        // The signal codes are -3 for entering a state, -2 for each update and -1 for leaving it.
        // Every fsm method repeats these values.
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                UnityEngine.Debug.Log("start fsmDecideServer");
                isRunning_ = true;
                serverCount_ = 0;

                // sequential hands the callback a sender, which is cast to Client. The getServers
                // callback stores the count and clears isRunning_, and that is what releases exec.
                ServiceLocator<RpcQueue>.Instance.sequential((sender) =>
                {
                    var client = (Client)sender;
                    UnityEngine.Debug.Log("getServer Start: " + Configs.getServersUrl_g);
                    client.getServers(Configs.getServersUrl_g, result =>
                    {
                        var apiResult = (Dictionary<string, object>)result;
                        this.serverCount_ = this.createServerList(apiResult);
                        this.isRunning_ = false;
                    });
                });
            break;

            case exec:
                if (this.isRunning_)
                {
                    return 0;
                }

                this.state_.transition(
                    new FSMBase.State(this.fsmIdle)
                );
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Waits for the player to start. With more than one server, two buttons choose a normal start
    /// or the debug menu; otherwise a KeyDown click since entry starts a normal login.
    /// </summary>
    private int fsmIdle(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                UnityEngine.Debug.Log("start fsmIdle");
                // Clearing isClick_ on entry discards clicks made while an earlier state was
                // active, so coming back here after an error waits for a new click.
                debugMenuFlag_ = false;
                Login.isClick_ = false;
            break;

            case exec:
                if (1 < serverCount_)
                {
                    if (GUI.Button(new Rect(400, 400, 150, 32), "Normal Start"))
                    {
                        isDebugLogin_ = false;
                        this.state_.transition(new FSMBase.State(this.fsmCheckStatus));
                    }

                    if (GUI.Button(new Rect(140, 400, 150, 32), "Debug Start"))
                    {
                        this.state_.transition(new FSMBase.State(this.fsmDebugMenu));
                    }
                }
                else if (Login.isClick_)
                {
                    Login.isClick_ = false;
                    isDebugLogin_ = false;
                    this.state_.transition(new FSMBase.State(this.fsmCheckStatus));
                }
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Draws a three-column IMGUI debug menu on every GUI call: login actions on the left, bundled
    /// servers in the middle and settings toggles on the right.
    /// </summary>
    private int fsmDebugMenu(int signal)
    {
        // Only the exit signal is ignored. Enter and exec both draw the menu, so it renders on the
        // entering call too.
        if (FSMBase.ON_EXIT == signal)
        {
            return 0;
        }

        var butt_sizey = 40;

        var configs = ServiceLocator<Configs>.Instance;
        // Rebuilt on every call as a map from env name to web URL. If two servers share an env,
        // the one enumerated last wins.
        var iports = new Dictionary<string, string>();
        foreach (var web in configs.ServerSettings.Keys)
        {
            var setting = configs.ServerSettings[web];
            var env = (string)setting[Login.envKey_g];
            iports[env] = web;
        }

        GUILayout.BeginArea(new Rect(10, 30, 280, 420));
        this.guiLeftColScrollPosition_ = GUILayout.BeginScrollView(this.guiLeftColScrollPosition_);
        var btn_param = "Login \n"
                        + "LoginId: '" + configs.LoginId.ToString() + "'";
        if (GUILayout.Button(btn_param, GUILayout.MinHeight(64)))
        {
            this.isDebugLogin_ = false;
            this.state_.transition(
                new FSMBase.State(this.fsmCheckStatus)
            );
        }

        GUILayout.Space(butt_sizey * 0.5f);
        // Clears the stored login id and resets both asset version strings to "0".
        if (GUILayout.Button("^ Remove LoginId", GUILayout.MinHeight(butt_sizey)))
        {
            configs.LoginId = 0;
            Configs.AssetVersion = "0";
            Configs.InstalledAssetVersion = "0";
        }

        GUILayout.Space(butt_sizey * 0.5f);
        debugLoginId_ = GUILayout.TextField(debugLoginId_, GUILayout.MinHeight(butt_sizey));
        btn_param = "Debug Login \n"
                        + "Debug LoginId: '" + this.debugLoginId_ + "'";
        if (GUILayout.Button(btn_param, GUILayout.MinHeight(64)))
        {
            // Line breaks typed into the field are stripped, and an id that is empty afterwards is
            // ignored.
            this.debugLoginId_ = this.debugLoginId_.Replace("\r", string.Empty);
            this.debugLoginId_ = this.debugLoginId_.Replace("\n", string.Empty);
            if (string.Empty != this.debugLoginId_)
            {
                this.isDebugLogin_ = true;
                this.state_.transition(
                    new FSMBase.State(this.fsmCheckStatus)
                );
            }
        }
        if (GUILayout.Button("キャッシュクリア", GUILayout.MinHeight(butt_sizey)))
        {
            // Removes the installed assets through Configs.
            Configs.UnInstallAsset();
        }
        GUILayout.Space(butt_sizey * 0.5f);

        GUILayout.EndScrollView();
        GUILayout.EndArea();

        // Without a bundled host list neither the server column nor the right column is drawn, so
        // Exit Menu and the toggles are not shown.
        if (null == this.hostList_)
        {
            return 0;
        }

        GUILayout.BeginArea(new Rect(300, 30, 200, 420));
        this.guiServerScrollPosition_ = GUILayout.BeginScrollView(this.guiServerScrollPosition_);

        // Rows are fetched by the keys "1" to Count, so the keys must be consecutive. A missing
        // key, or a name with no matching env in iports, throws KeyNotFoundException. Example:
        // rows "1" and "2" give two buttons, and the one whose URL equals configs.HostName is
        // prefixed with "> ".
        for (var i = 0; i < this.hostList_.Count; i++)
        {
            var no = (i + 1).ToString();
            var row = (Dictionary<string, object>)this.hostList_[no];
            if (null == row)
            {
                continue;
            }

            var env = row["name"].ToString();
            var iport = iports[env];
            var param = "Server \n" + env
                        + "\n" + "ip: " + iport;
            if (iport == configs.HostName)
            {
                param = "> " + param;
            }
            if (GUILayout.Button(param, GUILayout.MinHeight(64)))
            {
                // Choosing a server sets it up at once and reloads the debug login id from
                // Configs.
                configs.hostName = iport;
                configs.setup(configs.hostName);
                this.debugLoginId_ = configs.DebugLoginId;
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(510, 30, 200, 420));
        if (GUILayout.Button("Exit Menu", GUILayout.MinHeight(butt_sizey)))
        {
            this.state_.transition(new FSMBase.State(this.fsmIdle));
        }

        if (GUILayout.Button("Reset Policy State", GUILayout.MinHeight(butt_sizey)))
        {
            // 0 marks the policy as not yet accepted. IsNeedDrawPolicy reads the same value, and
            // fsmDrawPolicy writes 1 on acceptance.
            ServiceLocator<Configs>.InstanceOrNull.PolicyDispHash = 0;
        }

        // Each button flips a Configs flag and shows the flag's current value in its label.
        var downloadTargetMsg = configs.IsLocalHostDownload ? "Local" : "Server";
        if (GUILayout.Button("DownloadTarget: " + downloadTargetMsg, GUILayout.MinHeight(butt_sizey)))
        {
            configs.IsLocalHostDownload = !configs.IsLocalHostDownload;
        }

        var useMessagePackMsg = configs.IsUseMessagePack ? "MessagePack" : "JSON";
        if (GUILayout.Button("WebApi: " + useMessagePackMsg, GUILayout.MinHeight(butt_sizey)))
        {
            configs.IsUseMessagePack = !configs.IsUseMessagePack;
        }

        GUILayout.EndArea();

        return 0;
    }

    /// <summary>
    /// Fetches the maintenance status on enter and stores the asset version when a result arrives.
    /// Exec then checks maintenance first, then the update notice, and only otherwise goes to
    /// login.
    /// </summary>
    private int fsmCheckStatus(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                Debug.Log("start fsmCheckStatus");
                this.isRunning_ = true;
                ServiceLocator<RpcQueue>.Instance.sequential((sender) =>
                {
                    var client = (Client)sender;
                    client.getMaintenanceStatus(result =>
                    {
                        this.maintenance_ = ((Decoder.Server.MaintenanceStatus)result).Result;
                        if (null != this.maintenance_)
                        {
                            Configs.AssetVersion = this.maintenance_.AssetVersion.ToString();
                        }
                        this.isRunning_ = false;
                    });
                });
            break;

            case exec:
                if (this.isRunning_)
                {
                    return 0;
                }
                var state = new FSMBase.State(this.fsmLogin);
                // A null status counts as maintenance through IsMaintenance, so a reply without a
                // result shows the maintenance window instead of logging in. Example: State
                // IN_PROGRESS leads to maintenance even if an update is also due.
                if (IsMaintenance == true)
                {
                    state = new FSMBase.State(this.fsmWaitMaintenance);
                }
                else if (IsNeedUpdateExec == true)
                {
                    state = new FSMBase.State(this.fsmWaitUpdateExec);
                }
                this.state_.transition(state);
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Last maintenance status. Null before the first reply, or when the reply carried no result.
    /// </summary>
    private Decoder.Server.MaintenanceStatus.ResultType maintenance_;

    private bool IsMaintenance
    {
        get
        {
            if (null == this.maintenance_)
            {
                return true;
            }
            return (Decoder.CodeMaintenance.IN_PROGRESS == this.maintenance_.State);
        }
    }

    /// <summary>
    /// True for a null status, but fsmCheckStatus tests IsMaintenance first, and that test already
    /// catches this case. Otherwise this is the result of VersionCheck.CheckLatestVersion for the
    /// server's version.
    /// </summary>
    private bool IsNeedUpdateExec
    {
        get
        {
            if (null == this.maintenance_)
            {
                return true;
            }
            return (VersionCheck.CheckLatestVersion(maintenance_.Version) == true);
        }
    }

    /// <summary>
    /// Shows the maintenance window with its end time, which is empty without a status, and returns
    /// to idle once the window closes.
    /// </summary>
    private int fsmWaitMaintenance(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                Debug.Log("start fsmWaitMaintenance");
                var endAt = string.Empty;
                if (null != this.maintenance_)
                {
                    endAt = this.maintenance_.EndAt;
                }
                this.isRunning_ = true;
                TitleTopController.openMaintenanceWindow(endAt, () =>
                {
                    this.isRunning_ = false;
                });
            break;

            case exec:
                if (this.isRunning_)
                {
                    return 0;
                }

                this.state_.transition(new FSMBase.State(this.fsmIdle));
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Shows the update notice, then opens the store URL and goes to idle.
    /// </summary>
    private int fsmWaitUpdateExec(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                Debug.Log("start fsmUpdateExec");
                this.isRunning_ = true;
                TitleTopController.openUpdateAdviceWindow(()=>{
                    this.isRunning_ = false;
                });
            break;

            case exec:
                if (this.isRunning_)
                {
                    return 0;
                }

                //ここで強制ページ遷移
                var configs = ServiceLocator<Configs>.Instance;
                Configs.openURL(configs.StoreUrl);
                this.state_.transition(
                    new FSMBase.State(this.fsmIdle));

                // Set after the transition, so OnGUI stops updating the state machine. Nothing in
                // this class clears the flag afterwards, so the screen does nothing further once
                // the store page is opened.
                this.isRunning_ = true;
            break;

            case exit:
            break;
        }

        return 0;
    }

    private int fsmDrawPolicy(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                Debug.Log("=== open policy dialog ===");
                WindowSystem.getInstance("WindowSystem").getTop().openWindow("CopyrightWindow");
            break;

            case exec:
                var args = WindowSystem.GetArgements();
                if (null != args && 1 == args.Length)
                {
                    if ((bool)args[0])
                    {
                        ServiceLocator<Configs>.InstanceOrNull.PolicyDispHash = 1;
                        this.state_.transition(
                            new FSMBase.State(this.fsmLogin));
                    }
                    else
                    {
                        this.state_.transition(
                            new FSMBase.State(this.fsmIdle));
                    }
                }
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Outcome of the last login callback, read by exec in fsmLogin and by IsAccountBang.
    /// </summary>
    private bool isSucceded_;
    private int errorCode_;
    /// <summary>
    /// Starts a debug or normal login for the current host and routes the result: success goes to
    /// the next scene, error code -5 to the ban window, and any other failure to the error window.
    /// </summary>
    private int fsmLogin(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        var configs = ServiceLocator<Configs>.InstanceOrNull;

        switch (signal)
        {
            case enter:
                Debug.Log("start fsmLogin");
                this.isRunning_ = true;
                this.isSucceded_ = false;
                // Set up again here so that a host chosen in the debug menu is the one the login
                // call uses.
                configs.setup(configs.hostName);
                if (this.isDebugLogin_)
                {
                    Debug.Log("debug login started id: " + this.debugLoginId_);
                    ServiceLocator<SessionKeeper>.Instance.debugLogin(this.debugLoginId_, (isSucceded, errorCode) =>
                    {
                        this.isRunning_ = false;
                        this.isSucceded_ = isSucceded;
                        this.errorCode_ = errorCode;
                    }
                    );
                }
                else
                {
                    Debug.Log("normal login started!");
                    ServiceLocator<SessionKeeper>.Instance.login(
                        (isSucceded, errorCode) =>
                        {
                            this.isRunning_ = false;
                            this.isSucceded_ = isSucceded;
                            this.errorCode_ = errorCode;
                        }
                    );
                }
                break;

            case exec:
                if (this.isRunning_)
                {
                    break;
                }
                if (!this.isSucceded_)
                {
                    if (IsAccountBang == true)
                    {
                        //アカウント凍結時の処理
                        this.state_.transition(new FSMBase.State(this.fsmDispAccountBang));
                        break;
                    }
                    this.state_.transition(new FSMBase.State(this.fsmErrorLogin));
                    break;
                }

                this.state_.transition(new FSMBase.State(this.fsmGoNextScene));
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Logs the error code on every read. Only -5 is treated as a banned account.
    /// </summary>
    private bool IsAccountBang
    {
        get
        {
            UnityEngine.Debug.Log("errorCode: " + this.errorCode_);
            return (this.errorCode_ == -5);
        }
    }

    /// <summary>
    /// True while the stored policy value is 0, which is also the value the debug menu's reset
    /// writes.
    /// </summary>
    private bool IsNeedDrawPolicy
    {
        get
        {
            return (0 == ServiceLocator<Configs>.InstanceOrNull.PolicyDispHash);
        }
    }

    /// <summary>
    /// Set by the close callback of the ban window or the login error window. Both states clear it
    /// on enter, so an earlier close cannot skip the new window.
    /// </summary>
    private bool isQuit_;
    /// <summary>
    /// Unlike the other waiting states, this one leaves isRunning_ alone, so OnGUI keeps calling
    /// exec while the window is open and isQuit_ is polled.
    /// </summary>
    private int fsmDispAccountBang(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                this.isQuit_ = false;
                TitleTopController.openBanMessageWindow(() =>
                {
                    this.isQuit_ = true;
                });
                break;

            case exec:
                if (!this.isQuit_)
                {
                    break;
                }
                this.state_.transition(new FSMBase.State(this.fsmIdle));
                break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Works like the ban state, but with the login error window.
    /// </summary>
    private int fsmErrorLogin(int signal)
    {
        const int exit = -1;
        const int enter = -3;
        const int exec = -2;

        switch (signal)
        {
            case enter:
                this.isQuit_ = false;
                TitleTopController.openLoginErrorWindow(() =>
                {
                    this.isQuit_ = true;
                });
            break;

            case exec:
                if (false == this.isQuit_)
                {
                    break;
                }
                this.state_.transition(new FSMBase.State(this.fsmIdle));
            break;

            case exit:
            break;
        }

        return 0;
    }

    /// <summary>
    /// Stops the music and starts the scene change on enter. Exec has nothing to do because
    /// loadGlobalData carries the change through.
    /// </summary>
    private int fsmGoNextScene(int signal)
    {
        var configs = ServiceLocator<Configs>.InstanceOrNull;

        const int exit = -1;
        const int enter = -3;
        const int exec = -2;
        switch (signal)
        {
            case enter:
                if (null != this.soundPlayer_)
                {
                    this.soundPlayer_.BGMStop();
                }
                var tutorialState = ServiceLocator<Configs>.InstanceOrNull.TutorialState;
                var nextScene = "install";
                // Example: TutorialState 3 goes to firstRead; 10 or more goes to install.
                if (tutorialState < 10)
                {
                    nextScene = "firstRead";
                }
                else
                {
                    Debug.Log("start fsmGoNextScene: " + nextScene);
                }
                
                this.transitionScene(nextScene);
            break;

            case exec:
            break;

            case exit:
            break;
        }

        return 0;
    }
    private static bool isClick_ = false;
    /// <summary>
    /// Public hook that marks a click for fsmIdle. The click starts a login only when at most one
    /// server was listed.
    /// </summary>
    public static void KeyDown()
    {
        isClick_ = true;
        Debug.Log("=== Login start ===");
    }

    /// <summary>
    /// Creates the analytics object once; if ServiceLocator already holds one, that one is kept.
    /// </summary>
    private void createMetaps()
    {
        if (ServiceLocator<MetapsAnalyticsScript>.Valid)
        {
            return;
        }
        Debug.Log ("MetapsAnalyticsScript created...");
        // Loads the prefab from Resources, sets the session time and logging on its component,
        // then registers it.
        GameObject metaps = Object.Instantiate (Resources.Load ("metaps/MetapsAnalytics")) as GameObject;
        MetapsAnalyticsScript script = metaps.GetComponent<MetapsAnalyticsScript> ();
        script.androidApplicationId = "YOUR_ANDROID_APPLICATION_ID";
        script.iosApplicationId = "YOUR_IOS_APPLICATION_ID";
        script.sessionTime = 60;
        MetapsAnalyticsScript.SetLogEnabled (true);

        ServiceLocator<MetapsAnalyticsScript>.set(script, true);
    }
}
