/*
 * Tests the platform SDK's Unity side against a local platform server. The SdkTests constructor
 * starts that server on a free port, points the plugin at it, clears the static IsInitialized flag
 * by reflection, then creates the SDK object and steps frames until it reports initialized again.
 * listen serves a small web site on a free port, play runs Program.Main on a scene with scripted
 * console input and returns its output, and stepUntil steps up to 500 frames. SdkBridgeTests
 * reuses these helpers for the native bridge, web views and labels.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TORVATRA.Unity;
using TORVATRA.Unity.Api;
using UniRx;
using UnityEngine;
using Xunit;

public class SdkTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the server pick a free port, which is then read back through Port.
    /// </summary>
    private readonly PlatformServer.Server server_ = new PlatformServer.Server(port: 0);
    private bool initialized_;

    public SdkTests()
    {
        FrameRunner.Reset();
        server_.Start();
        com.torvatra.asdk.unity.TorvatraSdkPlugin.Server = "http://127.0.0.1:" + server_.Port + "/";
        // The flag is static, so without this reset an earlier test's initialization would satisfy
        // the wait below at once.
        typeof(Torvatra).GetProperty("IsInitialized").SetValue(null, false);
        Torvatra.Initialized += (s, e) => initialized_ = true;
        new GameObject("Torvatra", typeof(Torvatra));
        stepUntil(() => Torvatra.IsInitialized);
    }

    public void Dispose() { server_.Dispose(); }

    /// <summary>A web server on a free port of 127.0.0.1 that answers each request with the given text.</summary>
    internal static HttpListener listen(Func<HttpListenerContext, string> answer, out int port)
    {
        // Binding a TcpListener to port 0 finds a free port, which is released again so
        // HttpListener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var site = new HttpListener();
        site.Prefixes.Add("http://127.0.0.1:" + port + "/");
        site.Start();
        // Serves each request in turn, writing answer's text as the body; the loop has no exit of
        // its own.
        Task.Run(async () =>
        {
            while (true)
            {
                var c = await site.GetContextAsync();
                var bytes = System.Text.Encoding.UTF8.GetBytes(answer(c));
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        });
        return site;
    }

    /// <summary>Runs the start on a scene with the given typed input; gives what it prints.</summary>
    internal static string play(string scene, string input)
    {
        var output = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetIn(new System.IO.StringReader(input));
        Console.SetOut(output);
        // Console.Out is restored even if Main throws, so later output reaches the test runner
        // again.
        try { Program.Main(new[] { scene }); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    internal static void stepUntil(Func<bool> done)
    {
        // Each step sleeps 2 ms, so 500 steps give asynchronous replies at least about a second.
        // The final assertion fails the test on a timeout.
        for (int i = 0; i < 500 && !done(); i++)
        {
            FrameRunner.Step();
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    [Fact]
    public void StartUpTakesTheNativeConfig()
    {
        Assert.True(initialized_);
        Assert.Equal("100001", Torvatra.Settings.AppId);
        Assert.Equal(DevelopmentMode.Sandbox, Torvatra.Settings.DevelopmentMode);
        Assert.True(Torvatra.IsNetworkAvailable);
    }

    [Fact]
    public void FriendsWithTheAppAndAnActivityPost()
    {
        var request = Torvatra.RequestApi.RequestFriends();
        request.HasApp = true;
        var friends = request.Execute();
        Assert.True(friends.IsSuccess);
        // With HasApp set, the server answers with persons 1002 and 1004, in that order.
        Assert.Equal(new[] { "1002", "1004" }, friends.Persons.Select(p => p.Id));
        Assert.Equal("Aoi", friends.Persons[0].Nickname);

        var posted = Torvatra.RequestApi.PostActivity("Stage 3 cleared", "http://127.0.0.1/a", "http://127.0.0.1/m", "http://127.0.0.1/t").Execute();
        Assert.True(posted.IsSuccess);
        // The post is checked on the server side: exactly one recorded activity, with user id
        // 1001.
        var activity = Assert.Single(server_.Activities);
        Assert.Equal("Stage 3 cleared", (string)activity["title"]);
        Assert.Equal("1001", (string)activity["userId"]);
    }

    [Fact]
    public void TaskEventReachesItsListener()
    {
        TaskEventArgs got = null;
        TaskEventHandler listener = (s, e) => got = e;
        Torvatra.RegisterTaskEventListener(listener);
        Torvatra.OpenInviteDialog();
        stepUntil(() => got != null);
        Torvatra.UnregisterTaskEventListener(listener);
        Assert.Equal(TaskEventClassType.Invite, got.ClassType);
        Assert.Null(got.Error);
    }

    [Fact]
    public void MenuButtonHidesAndShowsAndTheMenuSlides()
    {
        var button = new GameObject("MenuButton");
        var animator = new GameObject("Container").AddComponent<Animator>();
        Torvatra.ShowMenuButton(false);
        Assert.False(button.activeSelf);
        Torvatra.ShowMenuButton(true);
        Assert.True(button.activeSelf);

        var sdk = UnityEngine.Object.FindObjectOfType<Torvatra>();
        sdk.OnClickMenuButton();
        Assert.True(animator.GetBool("isCenter"));
        sdk.OnClickMenuButton();
        Assert.False(animator.GetBool("isCenter"));
    }

    [Fact]
    public void ASignatureMadeWithAnotherSecretIsRefused()
    {
        Assert.True(Torvatra.RequestApi.RequestProfile().Execute().IsSuccess);
        // The client still signs with its own secret, so once the server's secret differs the same
        // request is refused with 401.
        server_.ConsumerSecret = "another secret";
        Assert.Equal(HttpStatusCode.Unauthorized, Torvatra.RequestApi.RequestProfile().Execute().ResponseCode);
    }

    [Fact]
    public void NullMembersAreLeftOutOfTheMessageSent()
    {
        var sent = Torvatra.RequestApi.PostMessage("Hi", "Come and play", new List<string> { "1002" }, null).Execute();
        Assert.True(sent.IsSuccess);
        var message = Assert.Single(server_.Messages);
        Assert.Equal("1002", (string)message["recipients"][0]);
        // A null list leaves the urls key out of the message instead of sending it empty.
        Assert.False(message.ContainsKey("urls"));
    }

    [Fact]
    public void AnErrorReplyGivesTheErrorText()
    {
        var reply = Torvatra.BatchApi.PostCommandRequest("User.Unknown", new Dictionary<string, string>()).Execute();
        Assert.False(reply.IsSuccess);
        Assert.Equal("{\"error\":\"unknown command\"}", (string)reply.Data);
    }

    [Fact]
    public void MakeRequestRefreshesAnExpiredTokenAndPostsItsFormAsGiven()
    {
        // The site echoes the request's path and query, then a "?", then the posted body, so the
        // reply shows where the form went.
        using (var game = listen(c => c.Request.Url.PathAndQuery + "?" + new System.IO.StreamReader(c.Request.InputStream).ReadToEnd(), out var port))
        {
            server_.RelayBase = "http://127.0.0.1:" + port + "/";
            // A token 31 minutes old counts as expired; the check below expects its time to be
            // renewed within the last minute.
            Torvatra.StUpdateTime = DateTime.Now.AddMinutes(-31);
            var form = new Dictionary<string, string> { { "unit", "7" }, { "name", "q&b+1%41=" } };

            var reply = Torvatra.RequestApi.PostMakeRequest("http://game/api/raid", form).Execute();
            Assert.Equal(200, reply.Code);
            // Form values are percent-encoded: & becomes %26, + becomes %2B, % becomes %25 and =
            // becomes %3D. So "q&b+1%41=" becomes "q%26b%2B1%2541%3D", with the 41 kept literal.
            Assert.Equal("/api/raid?unit=7&name=q%26b%2B1%2541%3D", reply.Data);
            Assert.True(Torvatra.StUpdateTime > DateTime.Now.AddMinutes(-1));
            // The URL's own query stays in the path, and the form still arrives as the body, after
            // the echo's "?".
            Assert.Equal("/api/raid?a=1&b=2?unit=7&name=q%26b%2B1%2541%3D", Torvatra.RequestApi.PostMakeRequest("http://game/api/raid?a=1&b=2", form).Execute().Data);

            TorvatraMakeResponse async = null;
            // The asynchronous reply is waited for by stepping frames.
            Torvatra.RequestApi.PostMakeRequest("http://game/api/raid", form).ExecuteAsync(r => async = r);
            stepUntil(() => async != null);
            Assert.Equal("/api/raid?unit=7&name=q%26b%2B1%2541%3D", async.Data);
        }
    }

    [Fact]
    public void SdkMenuButtonsSendTheTypedInputAndLogTheReplies()
    {
        using (var game = new server::GameServer.Server())
        {
            game.Start();
            server_.RelayBase = "http://127.0.0.1:" + game.Port + "/";
            // Each input line is one scripted action on the sdkmenu scene: typing 1005 into
            // control 0, three clicks, then quit.
            var output = play("sdkmenu", "type 0 1005\nclick 7\nclick 10\nclick 12\nquit\n");
            Assert.Contains("sdk message to 1005: 400 recipients must be friends", output);
            Assert.Contains("sdk user text read: 200 クラン募集 café", output);
            Assert.Contains("sdk makeRequest with post data: 200 200 {", output);
            // The relayed call must leave an account with this name on the game server.
            Assert.NotNull(game.Store.ByName("クラン募集 café"));
        }
    }
}

public class SdkBridgeTests
{
    [Fact]
    public void APressAndReleaseAtTheEdgeOpenTheSideMenu()
    {
        // A press near the left edge at (10, 300) and a release at (200, 310) make the drag that
        // opens the side menu.
        var output = SdkTests.play("sdkmenu", "click 3\npress 10 300\nrelease 200 310\nquit\n");
        Assert.Contains("label: side menu open", output);
    }

    public SdkBridgeTests() { FrameRunner.Reset(); }

    [Fact]
    public void AWebViewCompletesWithTheNativeResult()
    {
        WebViewEvent? got = null;
        var done = false;
        // got keeps the last event, and done is set only on completion, so the wait ends when the
        // stream finishes.
        SdkPlugin.OpenSettingsViewAsObservable().Subscribe(e => got = e, () => done = true);
        SdkTests.stepUntil(() => done);
        Assert.Equal(WebViewEvent.Closed, got);
        var bridge = SdkPlugin.nativeBridge;
        // The bridge's loginInfo property is read by reflection, and it must hold the token the
        // web view left behind.
        var login = (LoginInfo)bridge.GetType().GetProperty("loginInfo").GetValue(bridge);
        Assert.Equal("token-1001", login.accessToken.TokenValue);
    }

    [Fact]
    public void RecommendedGamesFillTheLabels()
    {
        var label1 = new GameObject("RecommendedLabel1").AddComponent<UnityEngine.UI.Text>();
        var label2 = new GameObject("RecommendedLabel2").AddComponent<UnityEngine.UI.Text>();
        new GameObject("Recommended", typeof(RecommendedGamesScript));
        SdkTests.stepUntil(() => label2.text != "");
        Assert.Equal("Sky Harbor", label1.text);
        Assert.Equal("Mole Kingdom", label2.text);
    }

    [Fact]
    public void AFailedNativeCallReachesTheSubscriberAsAnError()
    {
        var bridge = SdkPlugin.nativeBridge;
        // Destroying the bridge's GameObject makes its native call fail, and that failure must
        // reach onError as an AndroidJavaException.
        UnityEngine.Object.Destroy(GameObject.Find("TORVATRA SDK Plugin Android Bridge"));
        Exception error = null;
        bridge.GetRecommendedGamesAsObservable().Subscribe(x => { }, e => error = e);
        SdkTests.stepUntil(() => error != null);
        Assert.IsType<AndroidJavaException>(error);
    }

    [Fact]
    public void AWebPageLoadsUnderTheServersDownloadAddress()
    {
        string asked = null;
        using (SdkTests.listen(c => { asked = c.Request.RawUrl; return "<html>news</html>"; }, out var port))
        {
            var configs = ServiceLocator<Configs>.Instance;
            configs.hostName = "127.0.0.1:" + port;
            // Maps this host's asset entry to host plus /asset, so the page is requested under
            // /asset, with webVersion 3 sent as v=3.
            configs.ServerSettings[configs.hostName] = new Dictionary<string, object> { { "asset", configs.hostName + "/asset" } };
            Configs.webVersion = 3;
            WebViewManager.create().setupServerBase(WebViewManager.URL_INFOMATION);
            SdkTests.stepUntil(() => asked != null);
            Assert.Equal("/asset/web_assets/android/info/index_0.html?v=3", asked);
        }
    }
}
