using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TorvatraPeopleRequestオブジェクトのリクエストへのレスポンスを表す クラスです.
    /// </summary>
    public class TorvatraPeopleResponse : TorvatraResponse
    {
        /// <summary>
        /// 既定値のインスタンスを生成します.
        /// </summary>
        public TorvatraPeopleResponse(ITorvatraRequest sourceRequest, WebResponse response)
            : base(sourceRequest, response)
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
        public ReadOnlyCollection<TorvatraPerson> Persons { get; private set; }

        /// <summary>
        /// JSONから読み込みを行います.
        /// </summary>
        /// <param name="json">JSON文書</param>
        protected override void LoadJson(string json) {
            // On failure, Persons is an empty list, and the counts stay at 0.
            if (IsSuccess) {
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
                // A missing count becomes 0. The cast expects an integer JSON value.
                TotalResults = data.Contains("totalResults") ? (int)data["totalResults"] : 0;
                ItemsPerPage = data.Contains("itemsPerPage") ? (int)data["itemsPerPage"] : 0;
                // Each entry maps to TorvatraPerson through the names in its TorvatraJsonProperty
                // attributes.
                Persons = new ReadOnlyCollection<TorvatraPerson> (LoadEntry<TorvatraPerson> (data, "entry").ToList());
			}
			else {
				Persons = new ReadOnlyCollection<TorvatraPerson> (new TorvatraPerson[0]);
			}
        }
    }
}
