/*
 * Builds a people lookup. BuildEndpoint appends people, Guid, Selector and, when set, Pid to the
 * path, while the other properties read and write entries of the shared Parameters dictionary.
 * HasApp is the one property that writes several of those entries together, setting or clearing a
 * three-part filter. Replies come back as TorvatraPeopleResponse.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// プレイヤ情報へのアクセスのリクエストを行います。
    /// <para>/people/@guid/@selector/{pid?}</para>
    /// </summary>
    public class TorvatraPeopleRequest : TorvatraRequest<TorvatraPeopleResponse>
    {
        /// <summary>
        /// Backing value for HasApp. It is not updated if the filter entries are changed directly
        /// through FilterBy, FilterOp or FilterValue.
        /// </summary>
        private bool hasApp;

        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        /// <param name="api"></param>
        public TorvatraPeopleRequest(TorvatraApi api)
            : base(api)
        {
            // Fields starts as an empty list, so the cast in the Fields getter returns a list
            // callers can add to without setting it first.
            Parameters["fields"] = new List<string>();
        }

        /// <summary>
        /// @meを設定して下さい。
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 有効な値は @self または @friends です。@friends を読み出したい場合、OAuth アクセストークン取得の際にフレンド情報アクセス権を獲得していなければなりません。
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        /// プレイヤIDを指定して下さい。
        /// </summary>
        public string Pid { get; set; }

        // 内部にパスのリストを作成する
        /// <summary>
        /// ベースURI経由の相対パスを構築する.
        /// </summary>
        /// <param name="uri">URI（people/@guid/@selector/{pid?}）</param>
        protected override void BuildEndpoint(UriBuilder uri)
        {
            // Guid and Selector have no defaults in this class, so callers set both. Pid is added
            // only when it is not null.
            NetUtility.AppendEncodedPath(uri, "people");
            NetUtility.AppendEncodedPath(uri, Guid);
            NetUtility.AppendEncodedPath(uri, Selector);
            if (Pid != null)
            {
                NetUtility.AppendEncodedPath(uri, Pid);
            }
        }

        protected override TorvatraPeopleResponse GetTorvatraResponse(WebResponse response)
        {
            return new TorvatraPeopleResponse(this, response);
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
        /// 返却するフィールド fields, fields= を 取得及び設定します.
        /// </summary>
        internal IList<string> Fields
        {
            get { return (IList<string>)Parameters["fields"]; }
            set { Parameters["fields"] = value; }
        }

        /// <summary>
        /// 取得及び設定するオブジェクトの最大数 count, count= を 取得及び設定します.
        /// </summary>
        public int Count
        {
            // Count and StartIndex read 0 through GetParameter when no value has been stored.
            get { return GetParameter("count", 0); }
            set { Parameters["count"] = value; }
        }

        /// <summary>
        /// オブジェクトのリストの開始位置を表す 0 を基準とする 取得及び設定します.
        /// </summary>
        public int StartIndex
        {
            get { return GetParameter("startIndex", 0); }
            set { Parameters["startIndex"] = value; }
        }

        internal string FilterBy
        {
            get { return (string)Parameters["filterBy"]; }
            set { Parameters["filterBy"] = value; }
        }

        internal string FilterOp
        {
            get { return (string)Parameters["filterOp"]; }
            set { Parameters["filterOp"] = value; }
        }

        internal string FilterValue
        {
            get { return (string)Parameters["filterValue"]; }
            set { Parameters["filterValue"] = value; }
        }

        public bool HasApp
        {
            get { return hasApp; }
            set
            {
                hasApp = value;
                // true stores filterBy=hasApp, filterOp=equals and filterValue=true; false sets
                // all three entries back to null.
                if (hasApp)
                {
                    FilterBy = "hasApp";
                    FilterOp = "equals";
                    FilterValue = "true";
                }
                else
                {
                    FilterBy = null;
                    FilterOp = null;
                    FilterValue = null;
                }
            }

        }

    }
}
