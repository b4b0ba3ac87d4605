/*
 * Holds OAuth token pairs and signs web requests as an OAuth 1.0 consumer. Token keeps a value and
 * a secret; TORVATRA.Unity.AccessToken derives from it and OAuth.AccessToken from that, so either
 * can be passed to SignRequest. Consumer keeps its key and secret and, for each request, merges
 * the caller's parameters, the oauth_* values and the URL's query pairs, signs them with HMAC-SHA1
 * and writes the result into the Authorization header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace TORVATRA.Unity
{
	/// <summary>
	/// The user's access token (the login info's name for it; read from JSON by its property names).
	/// </summary>
	public class AccessToken : OAuth.Token
	{
		public AccessToken(string tokenValue, string tokenSecret) : base(tokenValue, tokenSecret)
		{
		}
	}
}

namespace TORVATRA.Unity.OAuth
{
	public class Token
	{
		public Token(string token, string secret)
		{
			TokenValue = token;
			TokenSecret = secret;
		}

		public string TokenValue { get; private set; }
		public string TokenSecret { get; private set; }
	}

	public class AccessToken : Unity.AccessToken
	{
		public AccessToken(string token, string secret) : base(token, secret)
		{
		}
	}

	/// <summary>
	/// OAuth 1.0 consumer: signs requests with HMAC-SHA1 (RFC 5849).
	/// </summary>
	public class Consumer
	{
		private readonly string key_;
		private readonly string secret_;

		public Consumer(string key, string secret)
		{
			key_ = key;
			secret_ = secret;
		}

		/// <summary>
		/// Sets the Authorization header: the oauth_* values, the token if any and the extra parameters,
		/// signed over them together with the query.
		/// </summary>
		public void SignRequest(WebRequest request, Unity.AccessToken token, IDictionary<string, string> parameters)
		{
			// A copy, so the caller's dictionary is left as it is; any caller keys with the
			// oauth_* names set below are overwritten.
			var oauth = new Dictionary<string, string>(parameters);
			oauth["oauth_consumer_key"] = key_;
			oauth["oauth_nonce"] = Guid.NewGuid().ToString("N");
			oauth["oauth_signature_method"] = "HMAC-SHA1";
			oauth["oauth_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			if (token != null)
			{
				oauth["oauth_token"] = token.TokenValue;
			}
			// Query pairs are added to the signed list only; the header below takes just the oauth
			// dictionary.
			var all = oauth.ToList();
			foreach (var pair in request.RequestUri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var kv = pair.Split(new[] { '=' }, 2);
				all.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : ""));
			}
			// Each pair becomes an encoded key=value string, the strings are sorted ordinally and
			// joined by '&', and that whole list is encoded again next to the method and the URL
			// without its query.
			var baseString = request.Method.ToUpperInvariant() + "&" + Uri.EscapeDataString(request.RequestUri.GetLeftPart(UriPartial.Path)) + "&"
				+ Uri.EscapeDataString(string.Join("&", all.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).OrderBy(s => s, StringComparer.Ordinal)));
			var signKey = Uri.EscapeDataString(secret_) + "&" + Uri.EscapeDataString(token != null ? token.TokenSecret : "");
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(signKey)))
			{
				oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
			}
			request.Headers["Authorization"] = "OAuth " + string.Join(", ", oauth.Select(p => Uri.EscapeDataString(p.Key) + "=\"" + Uri.EscapeDataString(p.Value) + "\""));
		}
	}
}
