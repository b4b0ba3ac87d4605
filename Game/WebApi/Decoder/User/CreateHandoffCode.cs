/*
 * Decodes the response that issues a handoff code. The outer class exposes the envelope fields,
 * and ResultType exposes the issued serial_code and its expired_at. Both are read as strings, with
 * string.Empty as the fallback argument.
 */
namespace WebApi.Decoder.User
{
    /// <summary>
    /// 引き継ぎコード発行WebAPIの戻り値を解析するクラス
    /// </summary>
    public sealed class CreateHandoffCode : JsonSchemaBakedClassGenerator.BakedBaseOuter<CreateHandoffCode>
    {
        public CreateHandoffCode (object json) : base(json)
        {
        }

        static CreateHandoffCode()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Returns null for a null result value; otherwise a new ResultType each time.
                return __tmprRetVal__ == null ? null : new ResultType (__tmprRetVal__);
            }
        }

        /// <summary>
        /// WebAPI応答コード
        /// WebAPIの応答コードをかえす
        /// 0 : 成功（正常応答だが、サーバー処理結果は失敗の可能性が有る）
        /// 1 : 内部エラー(リトライ)
        /// 2 : 内部エラー
        /// 3 : HTTPステータスコードエラー
        /// 4 : ネットワークエラー
        /// 5 : アプリケーションでの実装エラー
        /// 6 : セッションエラー
        /// </summary>
        public double ResultCode {
            get {
                // A raw double with 0 as the fallback argument; 0 means the call was answered, not
                // that a code was issued.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            get {
                return asMapNumber("error_code", 0);
            }
        }

        public bool hasErrorCode()
        {
            return hasProperty("error_code");
        }

        /// <summary>
        /// サーバー時刻
        /// </summary>
        public double ServerTime {
            get {
                return asMapNumber("server_time", 0);
            }
        }

        public string SessionId {
            get {
                // string.Empty is the fallback argument; hasSessionId shows whether session_id was
                // present.
                return asMapString("session_id", string.Empty);
            }
        }

        public bool hasSessionId()
        {
            return hasProperty("session_id");
        }

        public double ExpireAt {
            get {
                return asMapNumber("expire_at", 0);
            }
        }

        public bool hasExpireAt()
        {
            return hasProperty("expire_at");
        }

        /// <summary>
        /// result 内容
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType (object json) : base(json)
            {
            }

            /// <summary>
            /// シリアルコード
            /// 
            /// 発行したシリアルコードの値
            /// </summary>
            public string SerialCode {
                get {
                    // The issued code as a string. It has no has-check, so if the fallback is
                    // used, an empty string is the only sign the value is absent.
                    return asMapString("serial_code", string.Empty);
                }
            }

            /// <summary>
            /// 有効期限
            /// 
            /// 発行したシリアルコードの有効期限
            /// </summary>
            public string ExpiredAt {
                get {
                    // expired_at is a string here, unlike the outer ExpireAt, which is a number.
                    // Parse it before doing any date arithmetic; string.Empty is the fallback
                    // argument.
                    return asMapString("expired_at", string.Empty);
                }
            }
        }
    }
}
