/*
 * Describes one payment as sent to and read back from the payment endpoint. TorvatraPaymentRequest
 * serializes it with JsonMapper, and TorvatraPaymentResponse builds instances from each "entry"
 * element. Members left null are omitted from the sent JSON, so fields the client does not fill
 * are absent. OpenTransactionDialog shows TransactionUrl in the payment web view.
 */
using System;
using System.Collections.Generic;
using TORVATRA.Unity.Api;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TORVATRA アプリの TorvatraPayment を取得します。
    /// </summary>
    [Serializable]
    public class TorvatraPayment
    {

        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraPayment()
        {
            // The item list starts empty rather than null, so items can be added at once, and an
            // unused list is sent as an empty array rather than omitted.
            PaymentItems = new List<TorvatraPaymentItem>();
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("paymentId")]
        public String PaymentId
        {
            // PaymentId, AppId and UserId stay null until set, so a new payment sent as is carries
            // none of these keys.
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("appId")]
        public String AppId
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("userId")]
        public String UserId
        {
            get;
            set;
        }


        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("status")]
        public PaymentStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("callbackUrl")]
        public string CallbackUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("finishPageUrl")]
        public string FinishPageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("transactionUrl")]
        public string TransactionUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("message")]
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("paymentItems")]
        public IList<TorvatraPaymentItem> PaymentItems
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("orderedTime")]
        [System.ComponentModel.TypeConverter(typeof(TorvatraDateTimeConverter))]
        public DateTime? OrderedTime { get; set; }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("executedTime")]
        [System.ComponentModel.TypeConverter(typeof(TorvatraDateTimeConverter))]
        public DateTime? ExecutedTime { get; set; }


        /// <summary>
        /// Throws InvalidOperationException when TransactionUrl is null or empty, before any view
        /// opens. Otherwise it opens that URL on the Payment page of the web view.
        /// </summary>
        public void OpenTransactionDialog()
        {
            if (String.IsNullOrEmpty(TransactionUrl))
            {
                throw new InvalidOperationException("TransactionUrl property must be specified.");
            }

            Torvatra.OpenWebView(WebViewPage.Payment, TransactionUrl);
        }

    }
}
