using System;
using System.Net;
using TORVATRA.Unity;
using TORVATRA.Unity.OAuth;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// メッセージ送信のリクエストを行います。
    /// <para>/messages/@guid/@messageCollectionId</para>
    /// </summary>
    public class TorvatraMessageRequest : TorvatraRequest<TorvatraMessageResponse>
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        /// <param name="api">APIのインスタンスです。</param>
        public TorvatraMessageRequest(TorvatraApi api)
            : base(api)
        {
            // These defaults give the path messages/@me/@outbox.
            Guid = "@me"; // 既定値
            MessageCollectionId = "@outbox"; // 既定値
        }

        /// <summary>
        /// 必ず @me を指定して下さい。
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// メッセージを所属させるメッセージ名。@outbox（送信ボックス）の他、任意の名称を指定することができます
        /// </summary>
        public string MessageCollectionId { get; set; }

        /// <summary>
        /// 送信するメッセージを取得及び設定します.
        /// </summary>
        public TorvatraMessage Message { get; set; }

        // 内部にパスのリストを作成する
        /// <summary>
        /// 指定した URI からリクエストの相対パスを追加します。
        /// </summary>
        /// <param name="uri">URI(/messages/@guid/@messageCollectionId)</param>
        protected override void BuildEndpoint(UriBuilder uri)
        {
            NetUtility.AppendEncodedPath(uri, "messages");
            NetUtility.AppendEncodedPath(uri, Guid);
            NetUtility.AppendEncodedPath(uri, MessageCollectionId);
        }

        protected override string GetJson()
        {
            // With no Message set, no JSON body is sent.
            if (Message != null)
            {
                return JsonMapper.ToJson(Message);
            }
            return null;
        }
        /// <summary>
        /// 指定した WebResponse オブジェクトに対応する TorvatraMessageResponse オブジェクトを生成し、返します。
        /// </summary>
        /// <param name="response">ネットワークからのレスポンスデータ情報（例：HTTPステータスコードやヘッダ情報）を表す WebResponse オブジェクト。</param>
        /// <returns>生成された TorvatraMessageResponse オブジェクト。</returns>
        protected override TorvatraMessageResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraMessageResponse(this, response);
        }
    }
}
