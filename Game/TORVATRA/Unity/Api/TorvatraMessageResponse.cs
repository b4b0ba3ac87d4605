using System.Net;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraMessageオブジェクトのリクエストへのレスポンスを表す クラスです.
    /// </summary>
    public class TorvatraMessageResponse : TorvatraResponse
    {
        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        /// <param name="torvatraMessageRequest">リクエストを表すオブジェクト</param>
        /// <param name="response">リクエストのレスポンスを表すオブジェクト</param>
        public TorvatraMessageResponse(TorvatraMessageRequest torvatraMessageRequest, WebResponse response)
            : base(torvatraMessageRequest, response)
        {
        }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="json">JSON文書</param>
        protected override void LoadJson(string json)
        {
        }
    }
}
