namespace WebApi.Decoder.Tutorial
{
    /// <summary>
    /// チュートリアルのステップの更新WebAPIの戻り値を解析するクラス
    /// </summary>
    public sealed class ModifyTutorialState : JsonSchemaBakedClassGenerator.BakedBaseOuter<ModifyTutorialState>
    {
        /// <summary>
        /// Wraps the tutorial step update reply. Error 100 means the tutorial state could not be
        /// changed.
        /// </summary>
        public ModifyTutorialState (object json) : base(json)
        {
        }

        /// <summary>
        /// The empty static constructor keeps the type from being marked beforefieldinit.
        /// </summary>
        static ModifyTutorialState()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            // A new wrapper is built per read, and it is null for a null "result".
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
                // A result code of 0 can still come with an error_code such as 100 or 412.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            // This is 0 when absent. hasErrorCode() separates that case.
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
        // 1	MISSING OPERTAION	オペレーションコードが未発番
        // 2	DOES NOT PERMIT	オペレーションコードが許可されていない
        // 100	INVLID STATUS	チュートリアルの変更が出来ない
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
                // This yields an empty string when session_id is missing.
                return asMapString("session_id", string.Empty);
            }
        }

        public bool hasSessionId()
        {
            return hasProperty("session_id");
        }

        public double ExpireAt {
            get {
                // The value is 0 when missing.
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
            /// チュートリアルの状態
            /// </summary>
            public double TutorialState {
                get {
                    // This reads 0 when tutorial_state is missing, which cannot be told apart from
                    // step 0.
                    return asMapNumber("tutorial_state", 0);
                }
            }
        }
    }
}
