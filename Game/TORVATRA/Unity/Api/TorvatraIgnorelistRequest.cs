using System;
using System.Collections.Generic;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// ブラックリスト情報へのアクセスのリクエストを行います。
    /// <para>/ignorelist/@guid/@selector/{pid}</para>
    /// </summary>
    public class TorvatraIgnorelistRequest : TorvatraRequest<TorvatraIgnorelistResponse>
    {

        /// <summary>
        /// 初期化します。パラメータのデフォルト値を設定します。
        /// </summary>
        /// <param name="api">APIのインスタンスです。</param>
        public TorvatraIgnorelistRequest(TorvatraApi api)
            : base(api)
        {
            // Guid and Pid have no defaults, so Guid must be set before BuildEndpoint runs.
            Selector = "@all"; // 既定値
        }

        /// <summary>
        /// 必ず @me を指定して下さい。
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 有効な値は @self または @all です。既定値は @all です。
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        /// プレイヤのIDを指定して下さい。
        /// </summary>
        public string Pid { get; set; }

        // 内部にパスのリストを作成する
        /// <summary>
        /// ベースURI経由の相対パスを構築する.
        /// </summary>
        /// <param name="uri">URI（ignorelist/{guid}/{selector}/{pid?}）</param>
        protected override void BuildEndpoint(UriBuilder uri)
        {
            // Segments are added in a fixed order to form ignorelist/{guid}/{selector}/{pid};
            // changing the order changes the endpoint.
            NetUtility.AppendEncodedPath(uri, "ignorelist");
            NetUtility.AppendEncodedPath(uri, Guid);
            NetUtility.AppendEncodedPath(uri, Selector);
            // Pid is optional. When it is null, the path ends at the selector and covers the whole
            // list.
            if (Pid != null)
            {
                NetUtility.AppendEncodedPath(uri, Pid);
            }
        }

        /// <summary>
        /// 指定した WebResponse オブジェクトに対応する TorvatraIgnorelistResponse オブジェクトを生成し、返します。
        /// </summary>
        /// <param name="response">ネットワークからのレスポンスデータ情報（例：HTTPステータスコードやヘッダ情報）を表す WebResponse オブジェクト。</param>
        /// <returns>生成された TorvatraIgnorelistResponse オブジェクト。</returns>
        protected override TorvatraIgnorelistResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraIgnorelistResponse(this, response);
        }

        /// <summary>
        /// 返却されるJSONの形式 format を取得及び設定します.
        /// </summary>
        /// <see cref="http://www.w3.org/TR/REC-xml/#charencoding" />
        internal string Format
        {
            // This cast throws if something other than a string was stored under "format".
            get { return (string)Parameters["format"]; }
            set { Parameters["format"] = value; }
        }

        /// <summary>
        /// 返却するフィールド fields, fields= を 取得及び設定します.
        /// </summary>
        internal IList<string> Fields
        {
            // No list is created here, so this may return null or throw unless "fields" was set
            // first.
            get { return (IList<string>)Parameters["fields"]; }
            set { Parameters["fields"] = value; }
        }

        /// <summary>
        /// 取得及び設定するオブジェクトの最大数 count, count= を 取得及び設定します.
        /// </summary>
        public int Count
        {
            // When "count" has not been set, this reads as 0.
            get { return GetParameter("count", 0); }
            set { Parameters["count"] = value; }
        }

        /// <summary>
        /// オブジェクトのリストの開始位置を表す 0 を基準とする 取得及び設定します.
        /// </summary>
        public int StartIndex
        {
            // When "startIndex" has not been set, this reads as 0, meaning the first item.
            get { return GetParameter("startIndex", 0); }
            set { Parameters["startIndex"] = value; }
        }
    }
}
