/*
 * Relays a signed POST to the game server at CallbackUrl through the gadgets makeRequest proxy.
 * Execute first renews the security token in Torvatra.Settings when it is more than
 * LimitTimeMinute old, then runs the base request. BuildEndpoint packs the target URL, the
 * form-encoded PostData, the token and the OAuth token pair into BodyParam instead of adding path
 * segments. The reply comes back as a TorvatraMakeResponse, which is read under the CallbackUrl
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORVATRA.Unity.OAuth;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// 署名付きでゲームサーバへのリクエストを中継します。
    /// <para>http://osapi.torvatra.com/gadgets/makeRequest</para>
    /// </summary>
    public class TorvatraMakeRequest : TorvatraRequest<TorvatraMakeResponse>
    {
        /// <summary>
        /// プレイヤIDを格納します.
        /// </summary>
        public string Pid;

        /// <summary>
        /// コールバック URL : リクエストの送信先となる URL です。
        /// </summary>
        public string CallbackUrl;

        /// <summary>
        /// ポストデータ : 送信先へ POST するデータを指定します。
        /// </summary>
        public Dictionary<string, string> PostData;

        /// <summary>
        /// セキュリティトークンを格納します.
        /// </summary>
        public string St;

        /// <summary>
        /// アプリケーションIDを格納します.
        /// </summary>
        public string AppId;

        /// <summary>
        /// Minutes a security token is reused. With 30, a token stored 31 minutes ago is renewed
        /// before the call, and one stored 29 minutes ago is not.
        /// </summary>
        private int LimitTimeMinute = 30;

        /// <summary>
        /// 指定した属性に基づいて TorvatraMakeRequest クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="api">Makeリクエストの作成時に使用するAPI情報が含まれたインスタンス。</param>
        public TorvatraMakeRequest(TorvatraApi api) : base(api)
        {
            AuthLegged = 2;
        }


        /// <summary>
        /// 指定されたAPIに基づいたリクエスト先のURIを取得します。
        /// <para>http://osapi.torvatra.com/gadgets/makeRequest</para>
        /// </summary>
        /// <returns>リクエスト先を表す UriBuilder インスタンス。</returns>
        protected override UriBuilder GetBaseUri()
        {
            var uri = new UriBuilder();

            // Any mode other than Sandbox goes to the production host over https, and both hosts
            // share the path set below.
            if (Torvatra.Settings.DevelopmentMode == DevelopmentMode.Sandbox)
            {
                // サンドボックス用URI
                uri.Scheme = "http";
                uri.Host = "sbx-osapi.torvatra.com";
            }
            else
            {
                // 本番用URI
                uri.Scheme = "https";
                uri.Host = "osapi.torvatra.com";
            }
            uri.Path = @"gadgets/makeRequest";

            return uri;
        }


        /// <summary>
        /// This hides the base Execute, so the token refresh below happens only when the call is
        /// made through a TorvatraMakeRequest reference.
        /// </summary>
        public new TorvatraMakeResponse Execute()
        {
            // Renewal runs only when StUpdateTime plus LimitTimeMinute is earlier than the local
            // clock. DateTime.Now is used on both sides, so the comparison stays in local time.
            if (Torvatra.StUpdateTime.AddMinutes(LimitTimeMinute) < DateTime.Now)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("exploit_id", Torvatra.Settings.ExploitId);
                data.Add("app_id", Torvatra.Settings.AppId);
                // Asks for a new token with the "User.St" command, sending the configured
                // ExploitId and AppId.
                TorvatraCommandRequest getSt = Torvatra.BatchApi.PostCommandRequest("User.St", data);

                TorvatraCommandResponse getStRes = getSt.Execute();
                // If renewal fails, the old token and StUpdateTime stay in place, so the request
                // still goes out and the next Execute tries renewal again.
                if (getStRes.IsSuccess)
                {
                    // セキュリティトークンを新規発行して設定する
                    Torvatra.Settings.SecurityToken = (string)getStRes.Data["st"];
                    Torvatra.StUpdateTime = DateTime.Now;
                }
            }

            // BuildEndpoint reads Torvatra.Settings.SecurityToken when it builds the body, so the
            // renewal above comes before this call.
            return base.Execute();
        }


        protected override void BuildEndpoint(UriBuilder uri)
        {
            StringBuilder bodyParam = new StringBuilder();

            // CallbackUrl must be set. It is escaped as one form value, and the same string is the
            // key TorvatraMakeResponse looks up in the reply.
            bodyParam.Append("url=" + Uri.EscapeDataString(CallbackUrl));
            bodyParam.Append("&httpMethod=POST");
            bodyParam.Append("&headers=" + Uri.EscapeUriString("application/x-www-form-urlencoded"));
            bodyParam.Append("&postData=");
            String encodedPairs = null;
            int i = 1;
            // Each key and value is escaped, then the whole key=value pair is escaped again, and
            // pairs are joined with %26, so all of PostData travels as the single postData field.
            // For example, {a: "x y"} gives a=x%20y and then a%3Dx%2520y. The counter i stops at
            // the last pair, so no trailing %26 is added. An empty PostData leaves encodedPairs
            // null, which appends nothing.
            foreach (var item in PostData)
            {
                String pair = null;
                pair = string.Format("{0:s}={1:d}", Uri.EscapeDataString(item.Key), Uri.EscapeDataString(item.Value));
                encodedPairs += Uri.EscapeDataString(pair);
                if (PostData.Count == i) break;
                encodedPairs += "%26";
                i++;
            }
            bodyParam.Append(encodedPairs);
            bodyParam.Append("&authz=signed");
            bodyParam.Append("&st=" + Torvatra.Settings.SecurityToken);
            bodyParam.Append("&contentType=JSON");
            bodyParam.Append("&numEntries=3");
            bodyParam.Append("&getSummaries=false");
            bodyParam.Append("&signOwner=true");
            bodyParam.Append("&signViewer=true");
            bodyParam.Append("&container=torvatra");
            bodyParam.Append("&bypassSpecCache=");
            bodyParam.Append("&getFullHeaders=false");
            bodyParam.Append("&oauthState=");
            // Settings.AccessToken must hold a Token instance, or this cast throws before the body
            // is set.
            bodyParam.Append("&OAUTH_REQUEST_TOKEN=" + ((Token)Torvatra.Settings.AccessToken).TokenValue);
            bodyParam.Append("&OAUTH_REQUEST_TOKEN_SECRET=" + ((Token)Torvatra.Settings.AccessToken).TokenSecret);

            // The request is shaped by setting the body and content type here; the uri argument,
            // already holding the full path from GetBaseUri, is left unchanged.
            this.BodyParam = bodyParam.ToString();
            this.ContentType = "application/x-www-form-urlencoded";
        }


        /// <summary>
        /// 指定した WebResponse オブジェクトに対応する TorvatraMakeResponse オブジェクトを生成し、返します。
        /// </summary>
        /// <param name="response">ネットワークからのレスポンスデータ情報（例：HTTPステータスコードやヘッダ情報）を表す WebResponse オブジェクト。</param>
        /// <returns>生成された TorvatraMakeResponse オブジェクト。</returns>
        protected override TorvatraMakeResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraMakeResponse(this, response);
        }
    }
}
