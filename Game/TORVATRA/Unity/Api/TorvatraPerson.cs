using System.Collections.Generic;
using TORVATRA.Unity.Api;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TORVATRA プレイヤー情報を表す TorvatraPerson クラス
    /// </summary> 
    public class TorvatraPerson
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraPerson()
        {
        }

        /// <summary>
        /// プレイヤ ID を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// プレイヤ名を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("nickname")]
        public string Nickname { get; set; }

        /// <summary>
        /// プレイヤ名を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// 「自己紹介」を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("aboutMe")]
        public string AboutMe { get; set; }

        /// <summary>
        /// 生年月日を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// プレイヤ所在地を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("addresses")]
        public IList<TorvatraAddress> Addresses
        {
            get;
            set;
        }

        /// <summary>
        /// プロフィールページの URL を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("profileUrl")]
        public string ProfileUrl { get; set; }

        /// <summary>
        /// サムネイル URL を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("thumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// サムネイル（小）の URL を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("thumbnailUrlSmall")]
        public string ThumbnailUrlSmall { get; set; }

        /// <summary>
        /// サムネイル（大）の URL を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("thumbnailUrlLarge")]
        public string ThumbnailUrlLarge { get; set; }

        /// <summary>
        /// サムネイル（特大）の URL を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("thumbnailUrlHuge")]
        public string ThumbnailUrlHuge { get; set; }

        /// <summary>
        /// プレイヤ性別を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// プレイヤ年齢を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("age")]
        public string Age { get; set; }

        /// <summary>
        /// プレイヤ血液型を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("bloodType")]
        public string BloodType { get; set; }

        /// <summary>
        /// アプリを利用しているかどうかを取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("hasApp")]
        public bool HasApp { get; set; }

        /// <summary>
        /// ユーザー種別を取得及び設定します。
        /// </summary>
        [TorvatraJsonProperty("userType")]
        public string UserType { get; set; }
    }
}
