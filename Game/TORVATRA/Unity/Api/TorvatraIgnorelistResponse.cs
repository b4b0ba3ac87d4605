using System;
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraIgnorelistRequestオブジェクトのリクエストへのレスポンスを表す TorvatraResponse クラスです.
    /// </summary>
    public class TorvatraIgnorelistResponse : TorvatraResponse
    {

        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        /// <param name="request">リクエストを表すオブジェクト</param>
        /// <param name="response">リクエストのレスポンスを表すオブジェクト</param>
        public TorvatraIgnorelistResponse(TorvatraIgnorelistRequest request, WebResponse response)
            : base(request, response)
        {
        }

        /// <summary>
        /// 該当するオブジェクトの総数を取得及び設定します.
        /// </summary>
        public int TotalResults { get; private set; }

        /// <summary>
        /// Entry要素に含まれているデータの個数
        /// </summary>
        public int ItemsPerPage { get; private set; }

        /// <summary>
        /// リストで取得できた結果を取得します.
        /// </summary>
        public ReadOnlyCollection<TorvatraIgnorelistItem> Ignorelist { get; private set; }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="json">JSON文書</param>
        protected override void LoadJson(string json)
        {
            // Only a successful reply is parsed. On a failed reply Ignorelist is set to an empty
            // list rather than null, and TotalResults and ItemsPerPage keep their default of 0.
            if (IsSuccess) {
                JsonData data = JsonMapper.ToObject(json);
                // A missing key becomes 0. The (int) cast expects the JSON value to be an integer.
                TotalResults = data.Contains("totalResults") ? (int)data["totalResults"] : 0;
                ItemsPerPage = data.Contains("itemsPerPage") ? (int)data["itemsPerPage"] : 0;
                // Each item under "entry" is mapped through its TorvatraJsonProperty names, for example
                // "id" to OwnerId.
                Ignorelist = new ReadOnlyCollection<TorvatraIgnorelistItem> (LoadEntry<TorvatraIgnorelistItem>(data, "entry").ToList()); 
			}
			else {
				Ignorelist = new ReadOnlyCollection<TorvatraIgnorelistItem> (new TorvatraIgnorelistItem[0]);
			}
        }
    }
}
