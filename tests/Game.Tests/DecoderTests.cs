/*
 * Generator.process turns a parsed JSON tree into a typed decoder object chosen by URL. The login
 * reply maps to typed fields, and a path with no decoder returns the very same tree object.
 */
using WebApi;
using WebApi.Decoder;
using Xunit;

public class DecoderTests
{
    [Fact]
    public void LoginReplyDecodesToTypedFields()
    {
        var tree = MiniJSON.Json.Deserialize(
            "{\"result\":{\"user_id\":42,\"tutorial_state\":10,\"asset_version\":3}," +
            "\"result_code\":0,\"error_code\":0,\"server_time\":1700000000,\"session_id\":\"s-1\",\"expire_at\":1700003600}");

        var login = Assert.IsType<WebApi.Decoder.Account.Login>(new Generator().process(URL.ACCOUNT_LOGIN, tree));

        Assert.Equal(42, login.Result.UserId);
        Assert.Equal(10, login.Result.TutorialState);
        Assert.Equal(3, login.Result.AssetVersion);
        Assert.Equal("s-1", login.SessionId);
        Assert.Equal(1700003600, login.ExpireAt);
        Assert.Equal(0, login.ResultCode);
    }

    [Fact]
    public void UnknownPathGivesTheTreeBack()
    {
        var tree = MiniJSON.Json.Deserialize("{\"a\":[1,2.5,true,null]}");
        Assert.Same(tree, new Generator().process("no/such/path", tree));
    }
}
