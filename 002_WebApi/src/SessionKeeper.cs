using System;
using System.Collections.Generic;
using WebApi;

/// <summary>
/// Logs the player in. A normal login makes an account first when none is kept, then logs in with
/// the login id and pass code kept in the prefs; a debug login logs in by name. The Client keeps the
/// session, UserStatus the user. The callback gets success and the server's error code.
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
        ServiceLocator<RpcQueue>.Instance.sequential(sender =>
        {
            ((Client)sender).account_create(new Dictionary<string, object>(), result =>
            {
                var dec = (WebApi.Decoder.Account.Create)result;
                if (0 != dec.ResultCode || 0 != dec.ErrorCode || null == dec.Result)
                {
                    onEnd(false, (int)dec.ErrorCode);
                    return;
                }
                configs.LoginId = (long)dec.Result.LoginId;
                configs.PassCode = dec.Result.PassCode;
                this.accountLogin(onEnd);
            }, configs.IsUseMessagePack);
        });
    }

    private void accountLogin(Action<bool, int> onEnd)
    {
        var configs = ServiceLocator<Configs>.Instance;
        var param = new Dictionary<string, object> { { "login_id", configs.LoginId }, { "pass_code", configs.PassCode } };
        ServiceLocator<RpcQueue>.Instance.sequential(sender =>
        {
            ((Client)sender).account_login(param, result =>
            {
                var dec = (WebApi.Decoder.Account.Login)result;
                var ok = 0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result;
                if (ok)
                {
                    keep(dec.Result.UserId, dec.Result.TutorialState);
                }
                onEnd(ok, (int)dec.ErrorCode);
            }, configs.IsUseMessagePack);
        });
    }

    public void debugLogin(string id, Action<bool, int> onEnd)
    {
        var configs = ServiceLocator<Configs>.Instance;
        var param = new Dictionary<string, object> { { "name", id } };
        ServiceLocator<RpcQueue>.Instance.sequential(sender =>
        {
            ((Client)sender).debug_account_login_by_name(param, result =>
            {
                var dec = (WebApi.Decoder.Debug.Account.LoginByName)result;
                var ok = 0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result;
                if (ok)
                {
                    configs.DebugLoginId = id;
                    keep(dec.Result.UserId, dec.Result.TutorialState);
                    ServiceLocator<UserStatus>.Instance.Player.name = id;
                }
                onEnd(ok, (int)dec.ErrorCode);
            }, configs.IsUseMessagePack);
        });
    }

    private static void keep(double userId, double tutorialState)
    {
        var status = ServiceLocator<UserStatus>.Instance;
        status.Player.userId = userId;
        status.TutorialState = (int)tutorialState;
    }
}
