/*
 * Runs the login flow against a local game server. ServerTest starts that server, publishes its
 * port in GAME_SERVER_PORT, gives the run a fresh data folder and empty prefs, resets the frame
 * runner and refills the scenes; Dispose resets the frames, stops the server and clears the
 * variable. Tests drive the engine one frame at a time through runUntil, read the screen with
 * shown and press buttons through GuiScreen. LoginTests checks three cases: a normal start makes a
 * server account matching the client's ids; each login failure shows its dialog and returns to
 * idle; and a newer server version leads to the store page.
 */
extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebApi;
using Xunit;

/// <summary>A test against the server stand-in, started on a free port; the engine world and the prefs (this run's own) start empty.</summary>
public abstract class ServerTest : IDisposable
{
    protected readonly server::GameServer.Server server_ = new server::GameServer.Server();

    protected ServerTest()
    {
        server_.Start();
        // Set only after Start and cleared in Dispose, so the variable names the port of this
        // test's running server.
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server_.Port.ToString());
        // One folder per process: process 4321, for example, uses <temp>/game-tests-4321. Tests in
        // the same run share it, while prefs are wiped just below.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        PlayerPrefs.DeleteAll();
        FrameRunner.Reset();
        Scenes.Fill();
    }

    public void Dispose()
    {
        FrameRunner.Reset();
        server_.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
    }

    /// <summary>Runs frames until the condition holds (10 s at most).</summary>
    protected static bool runUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // Each pass checks, then steps one frame and yields 1 ms. The final call to done lets a
        // condition met on the last frame still pass, and a timeout returns false for the caller
        // to assert on.
        while (!done() && clock.Elapsed.TotalSeconds < 10)
        {
            FrameRunner.Step();
            Thread.Sleep(1);
        }
        return done();
    }

    protected static bool shown(string text) { return GuiScreen.Render().Contains(text); }

    protected static Client client()
    {
        Client c = null;
        // The callback sets c once the queue reaches this call; if that does not happen within 10
        // s the method returns null.
        ServiceLocator<RpcQueue>.Instance.sequential(s => c = (Client)s);
        runUntil(() => c != null);
        return c;
    }

    protected static void normalStart()
    {
        SceneManager.Load("login");
        Assert.True(runUntil(() => GuiScreen.Click("Normal Start")));
    }

    /// <summary>Normal Start, through to the scene after the login.</summary>
    protected static void normalLogin()
    {
        normalStart();
        Assert.True(runUntil(() => SceneManager.GetActiveScene().name == "firstRead"));
    }
}

/// <summary>The login scene run by the frame runner against the server stand-in.</summary>
public class LoginTests : ServerTest
{
    [Fact]
    public void NormalStartMakesAnAccountLogsInAndChangesScene()
    {
        normalLogin();

        var account = server_.Store.BySession(client().SessionId);
        Assert.NotNull(account);
        Assert.Equal(account.LoginId, ServiceLocator<Configs>.Instance.LoginId);
        Assert.Equal(account.UserId, ServiceLocator<UserStatus>.Instance.Player.userId);
    }

    [Theory]
    [InlineData("maintenance", "under maintenance")]
    [InlineData("unknown", "Login failed")]
    [InlineData("banned", "suspended")]
    public void FailureOpensItsDialogAndClosingItReturnsToIdle(string kind, string message)
    {
        server_.Maintenance = kind == "maintenance";
        var account = server_.Store.Create();
        if (kind == "banned") server_.Banned.Add(account.Name);
        // For "unknown" the stored LoginId is "1" in place of the created account's, while the
        // pass code is still that account's.
        PlayerPrefs.SetString("LoginId", kind == "unknown" ? "1" : account.LoginId.ToString());
        PlayerPrefs.SetString("PassCode", account.PassCode);

        normalStart();
        Assert.True(runUntil(() => shown(message)));
        Assert.True(GuiScreen.Click("CloseButton"));
        Assert.True(runUntil(() => shown("Normal Start")));
        Assert.Equal("login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ANewerLatestVersionAdvisesTheUpdateThenOpensTheStore()
    {
        server_.Version = "9.0.0";
        var logs = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        normalStart();
        Assert.True(runUntil(() => shown("A new version is out")));
        Assert.True(GuiScreen.Click("CloseButton"));
        Assert.True(runUntil(() => logs.Contains("OpenURL: " + ServiceLocator<Configs>.Instance.StoreUrl)));
        Application.logMessageReceived -= log;
    }
}
