using System;
using System.ComponentModel;

namespace TORVATRA.Unity.Api
{
	using LitJson;

	[Obsolete("use TORVATRA.Unity.RestApiHelper instead.")]
	[Serializable]
	public class TorvatraUserText
	{
		public TorvatraUserText()
		{
		}

		/// <summary>
		/// ユーザテキストを識別するID
		/// </summary>
		[TorvatraJsonProperty("textId")]
		public string TextId
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザテキストを作成したアプリケーションのapplication_id
		/// </summary>
		[TorvatraJsonProperty("appId")]
		public string AppId
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザテキストの作成者のユーザID
		/// </summary>
		[TorvatraJsonProperty("authorId")]
		public string AuthorId
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザテキストのオーナーのユーザID
		/// </summary>
		[TorvatraJsonProperty("ownerId")]
		public string OwnerId
		{
			get;
			set;
		}

		/// <summary>
		/// ユーザのテキストデータ（アプリケーション内で記録された結果）
		/// </summary>
		[TorvatraJsonProperty("data")]
		public string Data
		{
			get;
			set;
		}

		/// <summary>
		/// ステータス
		/// </summary>
		[TorvatraJsonProperty("status")]
		public UserTextStatus Status
		{
			get;
			set;
		}

		/// <summary>
		/// 作成日時
		/// Timestamps are parsed with the fixed format below and are nullable when absent.
		/// </summary>
		[TorvatraJsonProperty("ctime")]
		[TypeConverter(typeof(CustomDateTimeConverter))]
		public DateTime? CreatedTime
		{
			get;
			set;
		}

		/// <summary>
		/// 最終更新日時
		/// </summary>
		[TorvatraJsonProperty("mtime")]
		[TypeConverter(typeof(CustomDateTimeConverter))]
		public DateTime? ModifiedTime
		{
			get;
			set;
		}

		/// <summary>
		/// As described in this document, the returned data is
		/// ISO datetime format "yyyy-MM-ddTHH:mm:ss" (JST)
		/// and it was difference.
		/// 
		/// Update :
		/// NOT difference now, but some function get data as string
		///									(Postitem, Putitem).
		/// Keep for compatible.
		/// 
		/// </summary>
		private class CustomDateTimeConverter : TorvatraDateTimeConverter
		{
			public CustomDateTimeConverter()
			{
			}

			public override string FormatString
			{
				get
				{
					// The literal T is escaped so it is matched as a character rather than a
					// format specifier, e.g. 2020-01-02T03:04:05.
					return "yyyy-MM-dd\\THH:mm:ss";
				}
				set
				{
					base.FormatString = value;
				}
			}
		}

		/// <summary>
		/// UserText 構造体からの変換用の定義です。
		/// TorvatraUserText同様の機能を提供します。
		/// </summary>
		public static implicit operator TorvatraUserText(UserText other)
		{
			// other.status must hold a value, or this conversion throws before any field is set.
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
