using System;
using System.Collections.Generic;
using WebApi;

/// <summary>
/// Logs the player in. A normal login makes an account first when none is kept, then logs in with
/// the login id and pass code kept in the prefs; a debug login logs in by name. The Client keeps the
/// session, UserStatus the user (from the profile fetched after the login). The callback gets
/// success and the server's error code.
/// </summary>
public class SessionKeeper
{
    public void login(Action<bool, int> onEnd)
    {
        var configs = ServiceLocator<Configs>.Instance;
        if (0 != configs.LoginId)
        {
            this.accountLogin(onEnd);
            return;
        }
        Caller.account_create(new Dictionary<string, object>(), dec =>
        {
            if (0 != dec.ResultCode || 0 != dec.ErrorCode || null == dec.Result)
            {
                onEnd(false, (int)dec.ErrorCode);
                return;
            }
            configs.LoginId = (long)dec.Result.LoginId;
            configs.PassCode = dec.Result.PassCode;
            this.accountLogin(onEnd);
        }, null, configs.IsUseMessagePack);
    }

    private void accountLogin(Action<bool, int> onEnd)
    {
        var configs = ServiceLocator<Configs>.Instance;
        var param = new Dictionary<string, object> { { "login_id", configs.LoginId }, { "pass_code", configs.PassCode } };
        Caller.account_login(param, dec =>
        {
            var ok = 0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result;
            if (ok)
            {
                keep(dec.Result.UserId, dec.Result.TutorialState);
                loadProfile(onEnd);
                return;
            }
            onEnd(ok, (int)dec.ErrorCode);
        }, null, configs.IsUseMessagePack);
    }

    public void debugLogin(string id, Action<bool, int> onEnd)
    {
        var configs = ServiceLocator<Configs>.Instance;
        var param = new Dictionary<string, object> { { "name", id } };
        Caller.debug_account_login_by_name(param, dec =>
        {
            var ok = 0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result;
            if (ok)
            {
                configs.DebugLoginId = id;
                keep(dec.Result.UserId, dec.Result.TutorialState);
                ServiceLocator<UserStatus>.Instance.Player.name = id;
                loadProfile(onEnd);
                return;
            }
            onEnd(ok, (int)dec.ErrorCode);
        }, null, configs.IsUseMessagePack);
    }

    /// <summary>
    /// Fills UserStatus from the user's profile, then ends the login.
    /// </summary>
    private static void loadProfile(Action<bool, int> onEnd)
    {
        Caller.user_get_profile(new Dictionary<string, object>(), dec =>
        {
            var ok = 0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result;
            if (ok)
            {
                ServiceLocator<UserStatus>.Instance.setup(dec.Result);
            }
            onEnd(ok, (int)dec.ErrorCode);
        }, null, ServiceLocator<Configs>.Instance.IsUseMessagePack);
    }

    private static void keep(double userId, double tutorialState)
    {
        var status = ServiceLocator<UserStatus>.Instance;
        status.Player.userId = userId;
        status.TutorialState = (int)tutorialState;
    }
}
