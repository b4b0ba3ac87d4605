/*
 * Holds one ignore-list entry that pairs the owner's ID with the ID of the player on that list.
 * TorvatraIgnorelistResponse fills a read-only list of these from each JSON "entry" item, matching
 * the attribute names below.
 */
using System;
using TORVATRA.Unity.Api;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// ブラックリストの項目を表します。
    /// </summary>
    [Serializable]
    public class TorvatraIgnorelistItem
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraIgnorelistItem()
        {
        }

        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraIgnorelistItem(string ownerId, string targetId)
        {
            // ownerId is written to JSON key "id" and targetId to "ignorelistId". A null argument
            // leaves that key out of the sent JSON.
            OwnerId = ownerId;
            TargetId = targetId;
        }

        /// <summary>
        /// ブラックリストの所有者のIDを取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("id")]
        public string OwnerId
        {
            get;
            set;
        }

        /// <summary>
        /// 値を取得及び設定します.
        /// *この値には、ブラックリストに登録されているプレイヤを特定するプレイヤIDが表示されます。
        /// </summary>
        [TorvatraJsonProperty("ignorelistId")]
        public string TargetId
        {
            get;
            set;
        }
    }
}
