namespace WebApi.Decoder.Shop
{
    /// <summary>
    /// ユーザーData更新
    /// </summary>
    public sealed class ModifyInfo : JsonSchemaBakedClassGenerator.BakedBaseOuter<ModifyInfo>
    {
        /// <summary>
        /// Wraps the reply to a user data update. Its error codes include 412 for a version
        /// mismatch, which is listed below.
        /// </summary>
        public ModifyInfo (object json) : base(json)
        {
        }

        /// <summary>
        /// The empty static constructor keeps the type from being marked beforefieldinit.
        /// </summary>
        static ModifyInfo()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            // A new wrapper is built on every access, and it is null if "result" is null.
            get {
                var __tmprRetVal__ = AsMapAny["result"];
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
                // A result code of 0 can still carry a failure in error_code, such as 100 for a
                // shortage or 210 for a cap.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            // This returns 0 for both success and an absent field. Check hasErrorCode() when the
            // difference matters.
            get {
                return asMapNumber("error_code", 0);
            }
        }

        public bool hasErrorCode()
        {
            return hasProperty("error_code");
        }

        // エラーコード一覧
        // error_code	内容	発動条件
        // 0	success
        // 2	DOES NOT PERMIT	オペレーションコードが許可されていない
        // 100	NOT ENOUGH ASH	灰が不足している
        // 102	NOT ENOUGH PLAYER EXP	プレイヤー実績経験値が不足している
        // 103	REACHED PLAYER OPS LIMIT	プレイヤー実績経験値操作が許容範囲を超えた
        // 104	REACHED BP OPS LIMIT	ブロンズ経験値操作が許容範囲を超えた
        // 110	LIMIT IS OVER	外部鍵キャップ、明細IDキャップがユーザーの状態の個数を超えている
        // 200	INVALID SCHEME	スキーマが不正
        // 201	MISSING COLUMN	必須項目が不足
        // 210	OVER MAXIMUM	該当アイテムが上限に達しているか、該当アイテムでは操作が行えない
        // 412	Precondition Failed	クライアントに対して保存されているユーザーデータが仕様バージョンに見合っていない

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
                // This yields an empty string when there is no session_id.
                return asMapString("session_id", string.Empty);
            }
        }

        public bool hasSessionId()
        {
            return hasProperty("session_id");
        }

        public double ExpireAt {
            get {
                // The value is 0 when absent, which must not be read as a real expiry.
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
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // This is null when "resources" is null. hasResources() only says whether the
                    // key exists.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// リソース最大値情報
            /// </summary>
            public CommonMaxResourceType MaxResources {
                get {
                    // These are the resource caps, distinct from the current amounts in Resources.
                    // The property is null when the value is null.
                    var __tmprRetVal__ = AsMapAny["max_resources"];
                    return __tmprRetVal__ == null ? null : new CommonMaxResourceType (__tmprRetVal__);
                }
            }

            public bool hasMaxResources()
            {
                return hasProperty("max_resources");
            }
        }
    }
}
