using System;

namespace TORVATRA.Unity.Api
{
    [Obsolete("use TORVATRA.Unity.RestApiHelper instead.")]
    [Serializable]
    public class TorvatraUserText
    {
        /// <summary>
        /// ユーザテキストを識別するID
        /// </summary>
        public string TextId { get; set; }

        /// <summary>
        /// ユーザテキストを作成したアプリケーションのapplication_id
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// ユーザテキストの作成者のユーザID
        /// </summary>
        public string AuthorId { get; set; }

        /// <summary>
        /// ユーザテキストのオーナーのユーザID
        /// </summary>
        public string OwnerId { get; set; }

        /// <summary>
        /// ユーザのテキストデータ（アプリケーション内で記録された結果）
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        public UserTextStatus Status { get; set; }

        /// <summary>
        /// Dates are read and written as seconds-resolution local text with a literal T separator,
        /// with no fractional part and no zone offset.
        /// </summary>
        private class CustomDateTimeConverter : TorvatraDateTimeConverter
        {
            public override string FormatString { get { return "yyyy-MM-dd\\THH:mm:ss"; } set { base.FormatString = value; } }
            public CustomDateTimeConverter() : base() { }
        }

        /// <summary>
        /// 作成日時
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(CustomDateTimeConverter))]
        public DateTime? CreatedTime { get; set; }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(CustomDateTimeConverter))]
        public DateTime? ModifiedTime { get; set; }

        /// <summary>
        /// UserText 構造体からの変換用の定義です。
        /// TorvatraUserText同様の機能を提供します。
        /// </summary>
        public static implicit operator TorvatraUserText(UserText other)
        {
            // other must not be null, and other.status must hold a value, or this conversion
            // throws before any field is set.
            return new TorvatraUserText()
            {
                TextId = other.textId,
                AppId = other.appId,
                AuthorId = other.authorId,
                OwnerId = other.ownerId,
                Data = other.data,
                Status = (UserTextStatus)other.status.Value,
                CreatedTime = other.ctime,
                ModifiedTime = other.mtime
            };
        }
    }
}
