using System;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// 課金処理のリクエストを行います。
    /// <para>/payment/@guid/@selector/@appId/{paymentId?} </para>
    /// </summary>
    public class TorvatraPaymentRequest : TorvatraRequest<TorvatraPaymentResponse>
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        /// <param name="api">APIのインスタンスです。</param>
        public TorvatraPaymentRequest(TorvatraApi api)
            : base(api)
        {
            // Guid has no default, so it must be set. Selector and AppId give
            // payment/{guid}/@self/@app.
            Selector = "@self"; // 既定値
            AppId = "@app";
        }

        /// <summary>
        /// 必ず @me を指定して下さい。
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// セレクタを取得及び設定します。既定値は @self です。
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        /// 必ず @app を指定して下さい。
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 課金の識別IDを取得及び設定します。
        /// </summary>
        public string PaymentId { get; set; }

        /// <summary>
        /// 送信する課金情報を取得及び設定します.
        /// </summary>
        public TorvatraPayment Payment { get; set; }

        // 内部にパスのリストを作成する
        /// <summary>
        /// 指定した URI からリクエストの相対パスを追加します。
        /// </summary>
        /// <param name="uri">URI(/payment/@guid/@selector/@appId/{paymentId?})</param>
        protected override void BuildEndpoint(UriBuilder uri)
        {
            NetUtility.AppendEncodedPath(uri, "payment");
            NetUtility.AppendEncodedPath(uri, Guid);
            NetUtility.AppendEncodedPath(uri, Selector);
            NetUtility.AppendEncodedPath(uri, AppId);
            // Without PaymentId, the path addresses the collection, for example when creating a
            // payment. With it, a single payment is addressed.
            if (PaymentId != null)
            {
                NetUtility.AppendEncodedPath(uri, PaymentId);
            }
        }

        protected override string GetJson()
        {
            if (Payment != null)
            {
                // Only non-null members of Payment are sent, for example a new payment without a
                // paymentId.
                return LitJson.JsonMapper.ToJson(Payment);
            }
            // Without a Payment, the body is whatever the base class produces.
            return base.GetJson();
        }

        /// <summary>
        /// 指定した WebResponse オブジェクトに対応する TorvatraPaymentResponse オブジェクトを生成し、返します。
        /// </summary>
        /// <param name="response">ネットワークからのレスポンスデータ情報（例：HTTPステータスコードやヘッダ情報）を表す WebResponse オブジェクト。</param>
        /// <returns>生成された TorvatraPaymentResponse オブジェクト。</returns>
        protected override TorvatraPaymentResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraPaymentResponse(this, response);
        }

        internal string getFormat()
        {
            // This cast throws if a non-string was stored under "format".
            return (string)Parameters["format"];
        }

        internal void setFormat(string format)
        {
            Parameters["format"] = format;
        }
    }
}
