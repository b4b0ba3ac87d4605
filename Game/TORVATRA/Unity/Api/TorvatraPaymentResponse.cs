/*
 * Turns a payment reply into a read-only list of TorvatraPayment, one per element of the JSON
 * "entry" member. When the request failed, the list is empty rather than null.
 */
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraPaymentRequestオブジェクトのリクエストへのレスポンスを表す クラスです.
    /// </summary>
    public class TorvatraPaymentResponse : TorvatraResponse
    {
        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        /// <param name="request">リクエストを表すオブジェクト</param>
        /// <param name="response">リクエストのレスポンスを表すオブジェクト</param>
        public TorvatraPaymentResponse(TorvatraPaymentRequest request, WebResponse response)
            : base(request, response)
        {
        }

        /// <summary>
        /// 取得できた課金情報の一覧を取得します.
        /// </summary>
        public ReadOnlyCollection<TorvatraPayment> Payments { get; private set; }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="json">JSON文書</param>
        protected override void LoadJson(string json)
        {
            if (IsSuccess) {
                // The body is parsed only on success, so an error reply never reaches the entry
                // mapping.
                JsonData JS_A = JsonMapper.ToObject(json);

                // Each entry is mapped through the TorvatraJsonProperty names, for example
                // "paymentId" into PaymentId.
                Payments = new ReadOnlyCollection<TorvatraPayment>(LoadEntry<TorvatraPayment>(JS_A, "entry").ToList());
			}
			else {
				Payments = new ReadOnlyCollection<TorvatraPayment>(new TorvatraPayment[0]);
			}
        }

    }
}
