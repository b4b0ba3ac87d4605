/*
 * Data model for one thumbnail entry, read from the JSON keys id and url.
 */
using System;

namespace TORVATRA.Unity.Api
{
	[Serializable]
	public class TorvatraThumbnail
	{
		public TorvatraThumbnail()
		{
		}

		[TorvatraJsonProperty("id")]
		public string Id
		{
			get;
			set;
		}

		[TorvatraJsonProperty("url")]
		public string Url
		{
			get;
			set;
		}
	}
}
