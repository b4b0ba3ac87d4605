/*
 * Wraps a decoded response whose "result" map carries a target user id and a "profile" map,
 * reading every field from the wrapped object on each access. The outer class exposes the shared
 * envelope keys. The nested ResultType turns "profile" into a CommonOtherProfileType, or into null
 * when the lookup yields null.
 */
using MsgPack;
namespace WebApi.Decoder.Friend
{
  public sealed class ModifyLock : JsonSchemaBakedClassGenerator.BakedBaseOuter<ModifyLock>
  {
    public ModifyLock(object json) : base (json)
    {
    }
    static ModifyLock()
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
          // Ids are held as a double, which stores whole numbers exactly only up to 2^53
          // (9,007,199,254,740,992). Within that range a cast to long gives the id back unchanged.
          return asMapNumber("target_user_id", default(double));
        }
      }
      public CommonOtherProfileType Profile
      {
        get
        {
          var __v = AsMapAny["profile"];
          return __v != null ? new CommonOtherProfileType(__v) : null;
        }
      }
      /** JSON 内に "profile" がある場合に true。 */
      public bool hasProfile()
      {
        return hasProperty("profile");
      }
    }
    public ResultType Result
    {
      get
      {
        var __v = AsMapAny["result"];
        // Each read builds a new ResultType, so two reads give distinct objects over the same
        // data. A null lookup gives a null Result.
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
