/*
 * Builds, signs and sends one HTTP call to the social API and turns the reply into a typed
 * response T. A subclass supplies the path through BuildEndpoint and the parsing through
 * GetTorvatraResponse. The base class starts from the configured scheme, host and endpoint path.
 * For GET and DELETE it adds the non-null Parameters as a query string; for POST and PUT it
 * serialises them as a JSON body unless BodyParam was already set. Execute blocks the calling
 * thread, while ExecuteAsync chains BeginGetRequestStream and BeginGetResponse and reports through
 * callbacks. Both sign through Api before writing the body, and both treat an HTTP error that
 * carries a response as a normal result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using LitJson;

using OAuth = TORVATRA.Unity.OAuth;
using NetUtility = TORVATRA.Unity.Api.NetUtility;

namespace TORVATRA.Unity.Api
{
	/// <summary>
	/// One instance holds the state for a single call; T is the response type a subclass builds
	/// from the raw WebResponse, and sending writes BodyParam and ContentType back into the
	/// instance.
	/// </summary>
	public abstract class TorvatraRequest<T>
		: ITorvatraRequest
		where T : TorvatraResponse
	{
		#region Initialize

		/// <summary>
		/// Every request starts as GET with the API's default timeout and an empty parameter map;
		/// subclasses and object initialisers change Method and fill Parameters afterwards.
		/// </summary>
		internal TorvatraRequest(TorvatraApi api)
		{
			this._Method = "GET";

			// Set api.
			this.Api = api;

			// Set timeout.
			Timeout = TorvatraApi.DefaultTimeout;

			// Set parameter.
			Parameters = new Dictionary<string, object>();
		}

		#endregion
		#region Properties

		/// <summary>
		/// Passed unchanged to WebRequest.Timeout, which counts milliseconds.
		/// </summary>
		public int Timeout
		{
			get;
			set;
		}

		public string ContentType
		{
			get;
			protected set;
		}

		/// <summary>
		/// When this is null at send time for POST or PUT, it is filled with the JSON of
		/// Parameters; a subclass that sets it first keeps its own body and ContentType.
		/// </summary>
		public string BodyParam
		{
			get;
			protected set;
		}
		
		/// <summary>
		/// Handed to Api.SignRequest as it is; its meaning is decided there.
		/// </summary>
		public int AuthLegged
		{
			get;
			set;
		}

		#endregion
		#region ITorvatraRequest member

		public TorvatraApi Api
		{
			get;
			private set;
		}

		#region Method

		private string _Method;

		public string Method
		{
			get
			{
				return this._Method;
			}

			set
			{
				// Null or empty verbs are rejected; any other string is accepted, but only GET,
				// DELETE, POST and PUT, in any case, change how parameters are sent.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentException();
				}

				this._Method = value;
			}
		}

		#endregion

		/// <summary>
		/// Keys become query names for GET and DELETE and JSON members for POST and PUT; entries
		/// with null values are left out of the query.
		/// </summary>
		public IDictionary<string, object> Parameters
		{
			get;
			private set;
		}
		#endregion
		#region Methods

		protected abstract void BuildEndpoint(UriBuilder uri);

		/// <summary>
		/// Builds a fresh builder from Torvatra.Settings, so it throws while the SDK is not
		/// initialised; BuildEndpoint then appends to this path.
		/// </summary>
		protected virtual UriBuilder GetBaseUri()
		{
			UriBuilder builder = new UriBuilder();
			
			builder.Scheme = Torvatra.Settings.SocialApiEndpoint.Scheme;
			builder.Host = Torvatra.Settings.SocialApiEndpoint.Host;
			builder.Path = Torvatra.Settings.SocialApiEndpoint.Endpoint;

			return builder;
		}

		/// <summary>
		/// Hook run last in CreateWebRequest, after the timeout is set and before signing, for
		/// subclasses that need extra headers or options.
		/// </summary>
		protected virtual void PrepareRequest(WebRequest request)
		{
		}

		protected abstract T GetTorvatraResponse(WebResponse response);

		protected virtual string GetJson()
		{
			return JsonMapper.ToJson(this.Parameters);
		}

		/// <summary>
		/// Returns def both when the key is missing and when it maps to null; a stored value of
		/// another type makes the cast throw InvalidCastException.
		/// </summary>
		protected internal TV GetParameter<TV>(string key, TV def)
		{
			object value;
			if (this.Parameters.TryGetValue(key, out value))
			{
				return value != null ? (TV)value : def;
			}
			return def;
		}

		private WebRequest CreateWebRequest()
		{
			UriBuilder uri = this.GetBaseUri();

			this.BuildEndpoint(uri);

			// For example, Parameters ids = ["a", null, "b c"], n = 5 and x = null give
			// ids=a,b%20c and n=5 joined by &. Null values are dropped, a collection holding only
			// nulls is dropped, and strings count as single values even though they are
			// IEnumerable. Only values are escaped; keys are written as they are.
			if (this.Method.Equals("get", StringComparison.OrdinalIgnoreCase) || this.Method.Equals("delete", StringComparison.OrdinalIgnoreCase))
			{
				uri.Query += string.Join
				(
					"&",
					this.Parameters
					.Where(parameter => parameter.Value != null)
					.Select
					(
						parameter =>
						{
							IEnumerable valueCollection = parameter.Value as IEnumerable;
							if (!(valueCollection is string) && valueCollection != null)
							{
								object[] values = valueCollection.Cast<object>().Where(v => v != null).ToArray();
								if (values.Length > 0)
								{
									return parameter.Key + "=" + string.Join(",", values.Select(v => Uri.EscapeDataString(v.ToString())).ToArray());
								}
								else
								{
									return null;
								}
							}
							return parameter.Key + "=" + Uri.EscapeDataString(parameter.Value.ToString());
						}
					)
					.Where(v => v != null)
					.ToArray()
				);
			}
			
			// Torvatra.Log only queues the message for the main thread, so logging here does not
			// touch Unity objects.
			Torvatra.Log(Method + ":" + uri.Uri);
			
			// Api supplies the WebRequest for this verb and URI; the timeout and PrepareRequest
			// apply to whatever it returns.
			WebRequest request = this.Api.NewWebRequest(this.Method, uri.Uri);

			request.Timeout = this.Timeout;

			this.PrepareRequest(request);
			
			return request;
		}
		
		/// <summary>
		/// Exexcute request and return result.
		/// </summary>
		/// <returns></returns>
		public T Execute()
		{
			// The URI and query are fixed here, before the body is chosen, so Parameters changed
			// after this point never reach the query.
			WebRequest request = this.CreateWebRequest();
			byte[] data = null;

			if (this.Method.Equals("post", StringComparison.OrdinalIgnoreCase) || this.Method.Equals("put", StringComparison.OrdinalIgnoreCase))
			{
				// The filled BodyParam stays on the instance, so a second Execute resends the same
				// body even if Parameters changed in between.
				if (this.BodyParam == null)
				{
					this.BodyParam = this.GetJson();
					this.ContentType = "application/json";
				}
				if (this.BodyParam != null)
				{
					Torvatra.Log(this.BodyParam);

					data = Encoding.UTF8.GetBytes(this.BodyParam);

				}
			}

			// Sign OAuth.
			this.Api.SignRequest(request, this.AuthLegged);

			// Every header except Authorization is logged, so the signature stays out of the log.
			foreach (string key in request.Headers.AllKeys)
			{
				if (string.Equals(key, "Authorization", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string[] values = request.Headers.GetValues(key);
				foreach (string value in values)
				{
					Torvatra.Log(key + " -> " + value);
				}
			}
			
			if (data != null)
			{
				// Content type falls back to JSON when a subclass supplied a body with a null
				// ContentType; the body is written only after signing.
				request.ContentType = this.ContentType == null ? "application/json" : this.ContentType;
                using(Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
					stream.Close();
				}
			}
			
			try
			{
				// A WebException with a response, such as a 4xx or 5xx status, is parsed like a
				// success, so callers must check IsSuccess; failures with no response, such as
				// timeouts, are rethrown.
				WebResponse response = request.GetResponse();
				return this.GetTorvatraResponse(response);
			}
			catch (WebException e)
			{
				if (e.Response != null)
				{
					return this.GetTorvatraResponse(e.Response);
				}
				throw;
			}
		}
		
		/// <summary>
		/// Exexcute request in background thread and return result by delegate.
		/// </summary>
		/// <param name="success"></param>
		public void ExecuteAsync(Action<T> success)
		{
			this.ExecuteAsync(success, null, null);
		}
		
		/// <summary>
		/// Exexcute request in background thread and return result by delegate.
		/// </summary>
		/// <param name="success"></param>
		/// <param name="error"></param>
		public void ExecuteAsync(Action<T> success, Action<Exception> error)
		{
			this.ExecuteAsync(success, error, null);
		}
		
		/// <summary>
		/// Exexcute request in background thread and return result by delegate.
		/// </summary>
		/// <param name="success"></param>
		/// <param name="error"></param>
		/// <param name="complete"></param>
		public void ExecuteAsync(Action<T> success, Action<Exception> error, Action complete)
		{
			// Only success is required; error and complete may be null. Building, body preparation
			// and signing run on the caller's thread, and only the stream write and the response
			// wait run in the background.
			if (success == null)
			{
				throw new ArgumentNullException("success");
			}

			WebRequest request = this.CreateWebRequest();
			byte[] data = null;
			
			if (this.Method.Equals("post", StringComparison.OrdinalIgnoreCase) || this.Method.Equals("put", StringComparison.OrdinalIgnoreCase))
			{
				// As in Execute, a BodyParam set by a subclass is sent with its own ContentType.
				if (this.BodyParam == null)
				{
					this.BodyParam = this.GetJson();
					this.ContentType = "application/json";
				}
				if (this.BodyParam != null)
				{
					Torvatra.Log(this.BodyParam);
					data = Encoding.UTF8.GetBytes(this.BodyParam);
				}
			}

			// Sign OAuth.
			this.Api.SignRequest(request, this.AuthLegged);

			foreach (string key in request.Headers.AllKeys)
			{
				if (string.Equals(key, "Authorization", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string[] values = request.Headers.GetValues(key);
				foreach (string value in values)
				{
					Torvatra.Log(key + " -> " + value);
				}
			}
			
			if (data != null)
			{
				request.ContentType = this.ContentType == null ? "application/json" : this.ContentType;
				// The body is written inside the stream callback and only then is the response
				// requested, so the two asynchronous steps run strictly in order.
				request.BeginGetRequestStream((ar) =>
				{
					try
					{
						var stream = request.EndGetRequestStream(ar);
						stream.Write(data, 0, data.Length);
						stream.Close();
						this.ProcessResponse(request, success, error, complete);
					}
					catch (Exception e)
					{
						Torvatra.LogException(e);

						if (error != null)
						{
							error(e);
						}
						// The response is never asked for, so complete runs here.
						if (complete != null)
						{
							complete();
						}
					}
				}, null);
			}
			else
			{
				// With no body, the response is requested at once.
				this.ProcessResponse(request, success, error, complete);
			}
		}

		/// <summary>
		/// Callbacks run on a background thread. Anything that touches Unity objects must be
		/// marshalled through Torvatra.BeginInvoke.
		/// </summary>
		private void ProcessResponse(WebRequest request, Action<T> success, Action<Exception> error, Action complete)
		{
			// An error status that carries a response goes to success, not error. Exceptions from
			// parsing or from the success callback itself reach the outer catch and go to error,
			// and complete runs in finally after either path.
			request.BeginGetResponse((ar) =>
			{
				try
				{
					try
					{
						var response = this.GetTorvatraResponse(request.EndGetResponse(ar));
						success(response);
					}
					catch (WebException e)
					{
						if (e.Response != null)
						{
							var response = this.GetTorvatraResponse(e.Response);
							success(response);
						}
						else
						{
							throw;
						}
					}
				}
				catch (Exception e)
				{
					Torvatra.LogException(e);

					if (error != null)
					{
						error(e);
					}
				}
				finally
				{
					if (complete != null)
					{
						complete();
					}
				}
			}, null);
		}

		#endregion
	}
}
