/*
 * Turns the body of a text-inspection reply into a read-only list of TorvatraUserText, one per
 * element of the JSON "entry" member. A failed request yields an empty list, so callers can
 * iterate without a null check.
 */
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraInspectionRequestオブジェクトのリクエストへのレスポンスを表す クラスです.
    /// </summary>
    public class TorvatraInspectionResponse : TorvatraResponse
    {
        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        /// <param name="request">リクエストを表すオブジェクト</param>
        /// <param name="response">リクエストのレスポンスを表すオブジェクト</param>
        public TorvatraInspectionResponse(TorvatraInspectionRequest request, WebResponse response)
            : base(request, response)
        {
        }
        /// <summary>
        /// 取得できたテキストの一覧を取得します.
        /// </summary>
        public ReadOnlyCollection<TorvatraUserText> UserTexts { get; private set; }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="json">JSON文書</param>
        protected override void LoadJson(string json)
        {
            if (IsSuccess) {
                // The body is parsed only when IsSuccess is true; on failure the text is never
                // read.
                JsonData data = JsonMapper.ToObject(json);
                // ToList copies the mapped entries before they are wrapped, so callers cannot
                // change the collection through it.
                UserTexts = new ReadOnlyCollection<TorvatraUserText>(LoadEntry<TorvatraUserText>(data, "entry").ToList());
			}
			else {
				UserTexts = new ReadOnlyCollection<TorvatraUserText>(new TorvatraUserText[0]);
			}
        }

    }
}
