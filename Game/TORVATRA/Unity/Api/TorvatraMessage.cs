/*
 * Carries a message's title, body, recipients and URL entries. TorvatraMessageRequest turns it
 * into the JSON request body with JsonMapper, and members left null are omitted from that JSON.
 */
using System;
using System.Collections.Generic;
using TORVATRA.Unity.Api;
using LitJson;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TORVATRA アプリの TorvatraMessage を取得します。
    /// </summary>
    [Serializable]
    public class TorvatraMessage
    {

        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraMessage()
        {
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("body")]
        public string Body
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("recipients")]
        public List<string> Recipients
        {
            // A null list drops "recipients" from the sent JSON, while an empty list is sent as an
            // empty array.
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("urls")]
        public List<TorvatraUrl> Urls
        {
            get;
            set;
        }


    }
}
