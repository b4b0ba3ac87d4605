/*
 * Drives WebApi.Caller requests through the RpcQueue runner against the test server and checks the
 * decoded responses: a profile after login, the session error without login, MessagePack matching
 * JSON, session rotation and an unanswered ping. Each test goes through call, which starts the
 * Caller coroutine on the RpcQueue instance, waits until that coroutine ends and returns the last
 * value the result callback delivered by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebApi;
using WebApi.Decoder.User;
using Xunit;

/// <summary>WebApi.Caller through RpcQueue and the Client, answered by the server stand-in.</summary>
public class WebApiTests : ServerTest
{
    /// <summary>
    /// Shared empty parameter map passed to every Caller request here, since none of these routes
    /// is given arguments.
    /// </summary>
    private static readonly Dictionary<string, object> none_g = new Dictionary<string, object>();

    /// <summary>Runs a Caller call with a MonoBehaviour; gives what res had got when the call's coroutine ended.</summary>
    private static T call<T>(Func<Action<T>, MonoBehaviour, Coroutine> caller) where T : class
    {
        // got tracks each res callback, while atEnd freezes it when the coroutine ends, so a
        // callback arriving afterwards cannot change what call returns.
        T got = null, atEnd = null;
        var ended = false;
        var runner = ServiceLocator<RpcQueue>.Instance;
        // The RpcQueue instance also serves as the MonoBehaviour the Caller runs its request on.
        var co = caller(r => got = r, runner);
        // A second coroutine yields on the first, and Unity resumes it only after that coroutine
        // completes, which is when the result is captured.
        runner.StartCoroutine(after(co, () => { atEnd = got; ended = true; }));
        Assert.True(runUntil(() => ended));
        return atEnd;
    }

    private static IEnumerator after(Coroutine co, Action then)
    {
        yield return co;
        then();
    }

    /// <summary>
    /// isUseMsgPack is passed straight to the Caller so the same route can be fetched in both
    /// encodings.
    /// </summary>
    private static GetProfile profile(bool isUseMsgPack)
    {
        return call<GetProfile>((res, mb) => Caller.user_get_profile(none_g, res, mb, isUseMsgPack));
    }

    [Fact]
    public void GetProfileAfterLoginGivesTheAccountsProfileAndServerTime()
    {
        normalLogin();
        var got = profile(false);

        var account = server_.Store.BySession(client().SessionId);
        Assert.Equal(0, got.ResultCode);
        Assert.Equal(account.Name, got.Result.Profile.Name);
        // The client's unoffset clock must lie within two seconds after the response's server
        // time, e.g. ServerTime 1000 accepts 1000 through 1002.
        Assert.InRange(ServiceLocator<ClockTimer>.Instance.NonOffsetSec, (long)got.ServerTime, (long)got.ServerTime + 2);
    }

    [Fact]
    public void RouteWithoutSessionAnswersTheSessionError()
    {
        // Only the login scene is loaded and no login happens, so the profile request carries no
        // session.
        SceneManager.Load("login");
        Assert.True(runUntil(() => shown("Normal Start")));
        var got = profile(false);
        Assert.Equal(6, got.ResultCode);
        Assert.Null(got.Result);
    }

    [Fact]
    public void MessagePackGivesTheSameValuesAsJson()
    {
        normalLogin();
        var json = profile(false);
        var pack = profile(true);

        Assert.Equal(json.Result.Profile.Name, pack.Result.Profile.Name);
        Assert.Equal(json.Result.Profile.UserId, pack.Result.Profile.UserId);
        Assert.Equal(json.Result.Resources.Gold, pack.Result.Resources.Gold);
        Assert.Equal(json.Result.Units.Count, pack.Result.Units.Count);
        Assert.Equal(json.SessionId, pack.SessionId);
    }

    [Fact]
    public void RotateReplacesTheSession()
    {
        normalLogin();
        var before = client().SessionId;
        var rotated = call<WebApi.Decoder.Session.Rotate>((res, mb) => Caller.session_rotate(none_g, res, mb));

        // The rotated id must differ from the old one, be adopted by the client, and still
        // authorize a following profile call with result code 0.
        Assert.NotEqual(before, rotated.SessionId);
        Assert.Equal(rotated.SessionId, client().SessionId);
        Assert.Equal(0, profile(false).ResultCode);
    }

    [Fact]
    public void ServerThatDoesNotAnswerGivesTheNetworkError()
    {
        normalLogin();
        server_.Dispose();
        var got = call<WebApi.Decoder.Server.Ping>((res, mb) => Caller.server_ping(none_g, res, mb));
        Assert.Equal(4, got.ResultCode);
    }
}
