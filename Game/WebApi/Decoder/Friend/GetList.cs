/*
 * Wraps a decoded response and exposes its fields as typed properties that look each key up on
 * every read, with nothing cached. The outer class reads the envelope keys and hands the "result"
 * map to the nested ResultType. ResultType's Friends property rebuilds the "friends" map as a
 * Dictionary of CommonOtherProfileType wrappers under the same keys.
 */
using System.Collections.Generic;
using MsgPack;
namespace WebApi.Decoder.Friend
{
  public sealed class GetList : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetList>
  {
    public GetList(object json) : base (json)
    {
    }
    static GetList()
    {
    }
    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
    {
      public ResultType(object json) : base (json)
      {
      }
      public System.Collections.Generic.Dictionary<string,CommonOtherProfileType> Friends
      {
        get
        {
          // A fresh dictionary is built on each read, so changing its entries leaves the source
          // map as it was. The loop below needs a non-null source.
          var _srcDict = asMapMapAny("friends");
          var _dict = new System.Collections.Generic.Dictionary<string, CommonOtherProfileType>();
          foreach (var _kv in _srcDict)
            _dict.Add(_kv.Key, _kv.Value != null ? new CommonOtherProfileType(_kv.Value) : null);
          return _dict;
        }
      }
      /** JSON 内に "friends" がある場合に true。 */
      public bool hasFriends()
      {
        return hasProperty("friends");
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
