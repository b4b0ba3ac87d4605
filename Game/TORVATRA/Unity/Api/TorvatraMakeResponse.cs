/*
 * Holds the reply to a TorvatraMakeRequest. LoadJson keeps the raw text, and the constructor then
 * extracts the status code and body sent by the game server, looking them up under the request's
 * CallbackUrl. On an error, Code and Data are filled from the HTTP result instead.
 */
using System;
using System.Linq;
using System.Net;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraMakeオブジェクトのリクエストへのレスポンスを表す クラスです.
    /// </summary>
    public class TorvatraMakeResponse : TorvatraResponse
    {
        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        /// <param name="request">リクエストを表すオブジェクト</param>
        /// <param name="response">リクエストのレスポンスを表すオブジェクト</param>
        public TorvatraMakeResponse(TorvatraMakeRequest request, WebResponse response)
            : base(request, response)
        {
            // Runs after the base constructor. If resData is still null at this point, Code stays
            // 0 and Data stays null.
            ParseProperty(request.CallbackUrl);
        }

        /// <summary>
        /// レスポンスコードを取得及び設定します.
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// レスポンスのボディまたはエラーメッセージを取得します.
        /// </summary>
        public string Data { get; private set; }

        /// <summary>
        /// 受信したレスポンスの文字列を取得します.
        /// </summary>
        public string resData { get; private set; }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="resData">JSON文書</param>
        protected override void LoadJson(string resData)
        {
            this.resData = resData;
        }

        private void ParseProperty(string key)
        {
            if (resData == null)
            {
                return;
            }

            if (IsSuccess == false)
            {
                // エラー時の挙動
                Code = (int)ResponseCode;
                // A server message containing INVALID_GADGET_TOKEN becomes a fixed text; any other
                // error message is passed through unchanged.
                if (ErrorMessage.IndexOf("INVALID_GADGET_TOKEN") >= 0)
                {
                    Data = "INVALID_GADGET_TOKEN セキュリティトークンが不正です";
                }
                else
                {
                    Data = ErrorMessage;
                }
                return;
            }

            // レスポンスからJSON部分を切り出す
            var jsonStart = resData.IndexOf("{");
            // Text before the first "{" is dropped, so only the JSON object is parsed.
            var json = resData.Substring(jsonStart);

            JsonData data = JsonMapper.ToObject(json);

            // レスポンスから値を取り出す
            JsonData reply = data[key];
            // The reply object is stored under the callback URL. A missing "rc" gives Code 0, and
            // a missing "body" gives Data null.
            Code = reply.Contains("rc") ? (int)reply["rc"] : 0;
            Data = reply.Contains("body") ? (string)reply["body"] : null;
        }
    }
}
