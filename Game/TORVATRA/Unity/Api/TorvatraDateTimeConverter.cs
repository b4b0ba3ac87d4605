using System;
using System.ComponentModel;
using System.Globalization;

namespace TORVATRA.Unity.Api
{
	/// <summary>
	/// DmmのJSON文書におけるDate型への変換を取り扱うTypeConverterクラスです.
	/// </summary>
	internal class TorvatraDateTimeConverter : TypeConverter
	{
		/// <summary>
		/// 既定値で初期化する.
		/// デフォルトの書式は yyyy-MM-dd HH:mm:ss
		/// </summary>
		public TorvatraDateTimeConverter()
		{
			// ParseExact and ToString both use this pattern, so a changed pattern changes both
			// what is accepted and what is written, e.g. "2020-01-02 03:04:05".
			FormatString = "yyyy-MM-dd HH:mm:ss"; // デフォルトの書式
		}

		/// <summary>
		/// 日付の文字列フォーマットを表すFormatStringプロパティを取得及び設定します.
		/// </summary>
		public virtual string FormatString
		{
			get;
			set;
		}

		/// <summary>
		/// 現在のインスタンスが、あるデータ型から別のデータ型に変換できる値かどうかを返します.
		/// サポートされる変換先データ型は、String, DateTime, Nullable&lt;DateTime&gt; です.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns>サポートされる場合はtrue、されない場合はfalse</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Only String, DateTime and DateTime? are claimed; any other target falls back to the
			// base TypeConverter.
			if (destinationType == typeof(String) || destinationType == typeof(DateTime) || destinationType == typeof(DateTime?))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// 現在のインスタンスが、あるデータ型から別のデータ型に変換できる値かどうかを返します.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns>サポートされる場合はtrue、されない場合はfalse</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// The same three types are accepted as sources, matching the branches in ConvertFrom.
			if (sourceType == typeof(String) || sourceType == typeof(DateTime) || sourceType == typeof(DateTime?))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// 指定した値オブジェクトを指定した型に変換します.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value">変換する値オブジェクト（String, DateTime または DateTime?）</param>
		/// <returns>変換された値オブジェクト（DateTime または String）</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is String)
			{
				// The whole string must match FormatString exactly, or ParseExact throws a
				// FormatException. The invariant culture keeps the Gregorian calendar and ':' whatever
				// the device's culture.
				return DateTime.ParseExact((String)value, FormatString, CultureInfo.InvariantCulture);
			}
			else if (value is DateTime)
			{
				// A DateTime goes the other way and becomes a string in FormatString.
				return ((DateTime)value).ToString(FormatString, CultureInfo.InvariantCulture);
			}
			else if (value is DateTime?)
			{
				// A boxed DateTime? with a value is already caught by the DateTime branch above,
				// so this branch is reached only in rare cases; .Value throws if it holds no
				// value.
				return ((DateTime?)value).Value.ToString(FormatString, CultureInfo.InvariantCulture);
			}

			// Other source types are left to the base class, which throws NotSupportedException.
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// 指定した値オブジェクトを指定した型に変換します.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null value passes through unchanged, so a missing date stays null instead of
			// failing.
			if (value == null)
			{
				return value;
			}

			// valueの型がdestinationTypeと同じなら変換処理は必要ない（DateTime から DateTime? も同じ）
			if (destinationType == value.GetType() || Nullable.GetUnderlyingType(destinationType) == value.GetType())
			{
				return value;
			}

			// このインスタンスが指定した変換先データ型に変換できるかどうかを判断する
			// CanConvertToメソッドで指定している変換先の型か
			if (CanConvertTo(context, destinationType))
			{
				// The conversion direction depends only on the type of value, not on
				// destinationType: a string always becomes a DateTime, and a DateTime always
				// becomes a string.
				return ConvertFrom(context, culture, value);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
