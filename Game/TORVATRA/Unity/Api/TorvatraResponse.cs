/*
 * Base for parsed API replies. The constructor records the source request and HTTP status, reads
 * the whole body as UTF-8, and keeps the raw body as ErrorMessage on a non-success status. It then
 * hands the body to the subclass's LoadJson. Because LoadJson runs from the base constructor, a
 * subclass's own constructor body has not run yet at that point.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace TORVATRA.Unity.Api
{
	using LitJson;

	public abstract class TorvatraResponse
	{
		#region Initialize

		public TorvatraResponse(ITorvatraRequest sourceRequest, WebResponse response)
		{
			// The cast requires an HTTP response; any other WebResponse type throws
			// InvalidCastException.
			HttpWebResponse resp = (HttpWebResponse)response;

			this.Api = sourceRequest.Api;
			this.SourceRequest = sourceRequest;
			ResponseCode = resp.StatusCode;
			Torvatra.Log("Response Code: " + ResponseCode);
			
			string body;
			
			// Disposing the reader closes the response stream, so the body is read once and kept
			// only as this string.
			using (Stream stream = resp.GetResponseStream())
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}

			Torvatra.Log(body);

			// if request isn't successfull, store error response
			if (!this.IsSuccess)
			{
				ErrorMessage = body;
			}

			this.LoadJson(body);
		}

		#endregion
		#region Properties

		public TorvatraApi Api
		{
			get;
			set;
		}

		public ITorvatraRequest SourceRequest
		{
			get;
			private set;
		}
		public HttpStatusCode ResponseCode
		{
			get;
			private set;
		}
		public string ErrorMessage
		{
			get;
			private set;
		}

		#endregion
		#region Methods

		/// <summary>
		/// Maps root[name] to an array of T, to a single T wrapped as one element, or to an empty
		/// array when the key is missing or holds a scalar. The array case is lazy, so mapping
		/// errors only surface when the result is enumerated.
		/// </summary>
		protected static System.Collections.Generic.IEnumerable<T> LoadEntry<T>(JsonData root, string name)
		{
			if (root.Contains(name))
			{
				JsonData entryJson = root[name];

				if (entryJson.IsArray)
				{
					return entryJson.Cast<JsonData>()
						.Select(item =>
						{
							return JsonMapper.ToObject<T>(item.ToJson());
						});
				}
				else if (entryJson.IsObject)
				{
					return new T[]
					{
						JsonMapper.ToObject<T>(entryJson.ToJson())
					};
				}
			}

			return new T[] { };
		}

		protected abstract void LoadJson(string json);
		
		/// <summary>
		/// Only these five 2xx codes count as success; others such as 205 and 206 do not.
		/// </summary>
		public bool IsSuccess
		{
			get
			{
				// 200 OK
				// 202 Accepted
				// 201 Created
				// 204 No Content
				// 203 Non-Authoritative Information
				return this.ResponseCode == HttpStatusCode.OK
					|| this.ResponseCode == HttpStatusCode.Accepted
					|| this.ResponseCode == HttpStatusCode.Created
					|| this.ResponseCode == HttpStatusCode.NoContent
					|| this.ResponseCode == HttpStatusCode.NonAuthoritativeInformation;
			}
		}
		#endregion
	}
}
