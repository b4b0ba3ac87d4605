using System;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// テキスト検査のリクエストを行います。
    /// <para>/inspection/{appId}/{textId?}</para>
    /// </summary>
    public class TorvatraInspectionRequest : TorvatraRequest<TorvatraInspectionResponse>
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        /// <param name="api"></param>
        public TorvatraInspectionRequest(TorvatraApi api)
            : base(api)
        {
            // Guid has no default here. Besides AppId, only TextId goes into the path.
            AppId = "@app"; // 既定値
        }

        /// <summary>
        /// アプリIDを取得及び設定します.
        /// *必ず @app を指定して下さい。
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// textIdを取得及び設定します.
        /// 指定された場合のみパスに追加されます。
        /// </summary>
        public string TextId { get; set; }

        // 内部にパスのリストを作成する
        /// <summary>
        /// ベースURI経由の相対パスを構築する.
        /// </summary>
        /// <param name="uri">URI (inspection/{appId}/{textId?})</param>
        protected override void BuildEndpoint(UriBuilder uri)
        {
            NetUtility.AppendEncodedPath(uri, "inspection");
            NetUtility.AppendEncodedPath(uri, AppId);
            // TextId is optional; without it the path is inspection/{appId}.
            if (TextId != null)
            {
                NetUtility.AppendEncodedPath(uri, TextId);
            }
        }

        /// <summary>
        /// This builds the typed response that parses the result of this request.
        /// </summary>
        protected override TorvatraInspectionResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraInspectionResponse(this, response);
        }

        /// <summary>
        /// 返却されるJSONの形式 format を取得及び設定します.
        /// </summary>
        /// <see cref="http://www.w3.org/TR/REC-xml/#charencoding"/>
        internal string Format
        {
            get { return (string)Parameters["format"]; }
            set { Parameters["format"] = value; }
        }

        /// <summary>
        /// 検査するテキストのパラメータ data を 取得及び設定します.
        /// </summary>
        public string Text
        {
            // The text to check is sent as the "data" parameter, not in the path.
            get { return (string)Parameters["data"]; }
            set { Parameters["data"] = value; }
        }

    }
}
