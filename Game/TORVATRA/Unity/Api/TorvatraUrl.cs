using System;
using LitJson;

namespace TORVATRA.Unity.Api
{
	public class TorvatraUrl
	{
		#region Initialize

		public TorvatraUrl()
		{
		}

		public TorvatraUrl(UrlType type, string value)
		{
			this.Type = type;
			this.Value = value;
		}

		#endregion
		#region Properties

		/// <summary>
		/// This uses LitJson's JsonProperty, unlike the other models, which use
		/// TorvatraJsonProperty.
		/// </summary>
		[JsonProperty("value")]
		public string Value
		{
			get;
			set;
		}

		[JsonProperty("type")]
		public UrlType Type
		{
			get;
			set;
		}
		#endregion
	}
}
