using System;
using System.ComponentModel;

namespace TORVATRA.Unity.Api
{
	using LitJson;

	[Serializable]
	public class TorvatraUserText
	{
		public TorvatraUserText()
		{
		}

		[TorvatraJsonProperty("textId")]
		public string TextId
		{
			get;
			set;
		}

		[TorvatraJsonProperty("appId")]
		public string AppId
		{
			get;
			set;
		}

		[TorvatraJsonProperty("authorId")]
		public string AuthorId
		{
			get;
			set;
		}

		[TorvatraJsonProperty("ownerId")]
		public string OwnerId
		{
			get;
			set;
		}

		[TorvatraJsonProperty("data")]
		public string Data
		{
			get;
			set;
		}

		[TorvatraJsonProperty("status")]
		public UserTextStatus Status
		{
			get;
			set;
		}

		/// <summary>
		/// Timestamps are parsed with the fixed format below and are nullable when absent.
		/// </summary>
		[TorvatraJsonProperty("ctime")]
		[TypeConverter(typeof(CustomDateTimeConverter))]
		public DateTime? CreatedTime
		{
			get;
			set;
		}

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
	}
}
