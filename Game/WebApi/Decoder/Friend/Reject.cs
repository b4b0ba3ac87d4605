/*
 * Wraps a decoded response whose "result" map holds a target user id and a numeric state, both
 * read as doubles on each access. The outer getters read the shared envelope keys. Only
 * error_code, session_id and expire_at have a has-method alongside their getter.
 */
using MsgPack;
namespace WebApi.Decoder.Friend
{
  public sealed class Reject : JsonSchemaBakedClassGenerator.BakedBaseOuter<Reject>
  {
    public Reject(object json) : base (json)
    {
    }
    static Reject()
    {
    }
    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
    {
      public ResultType(object json) : base (json)
      {
      }
      public double TargetUserId
      {
        get
        {
          return asMapNumber("target_user_id", default(double));
        }
      }
      public double State
      {
        get
        {
          // The state code is returned as a raw double, and nothing here maps it to named states.
          return asMapNumber("state", default(double));
        }
      }
    }
    public ResultType Result
    {
      get
      {
        var __v = AsMapAny["result"];
        return __v != null ? new ResultType(__v) : null;
      }
    }
    public double ResultCode
    {
      get
      {
        return asMapNumber("result_code", default(double));
      }
    }
    public double ErrorCode
    {
      get
      {
        // The getter returns a non-nullable double, so it cannot signal a missing key by null.
        // hasErrorCode answers whether the key exists.
        return asMapNumber("error_code", default(double));
      }
    }
    /** JSON 内に "error_code" がある場合に true。 */
    public bool hasErrorCode()
    {
      return hasProperty("error_code");
    }
    public double ServerTime
    {
      get
      {
        return asMapNumber("server_time", default(double));
      }
    }
    public string SessionId
    {
      get
      {
        return asMapString("session_id", string.Empty);
      }
    }
    /** JSON 内に "session_id" がある場合に true。 */
    public bool hasSessionId()
    {
      return hasProperty("session_id");
    }
    public double ExpireAt
    {
      get
      {
        return asMapNumber("expire_at", default(double));
      }
    }
    /** JSON 内に "expire_at" がある場合に true。 */
    public bool hasExpireAt()
    {
      return hasProperty("expire_at");
    }
  }
}
