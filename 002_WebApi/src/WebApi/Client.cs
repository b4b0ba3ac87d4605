using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace WebApi
{
	/// <summary>
	/// The web API worker that RpcQueue hands to its jobs. Every route is one POST of its parameters
	/// (and the session id) to the selected host + its URL path; the reply is decoded by Generator and
	/// given to the responder on the main thread. The session id and its expiry are kept from each
	/// reply. A transport failure still answers, with result_code 3 (HTTP status) or 4 (network).
	/// </summary>
	public class Client
	{
		public delegate void Responder(object result);

		private const int timeoutSec_g = 30;

		private readonly MonoBehaviour runner_;

		private readonly Decoder.Generator generator_ = new Decoder.Generator();

		public Client(MonoBehaviour runner)
		{
			this.runner_ = runner;
			this.SessionId = string.Empty;
		}

		/// <summary>
		/// Empty while logged out.
		/// </summary>
		public string SessionId { get; private set; }

		public double ExpireAt { get; private set; }

		/// <summary>
		/// Requests sent and not answered yet.
		/// </summary>
		public int Running { get; private set; }

		/// <summary>
		/// The server list, given raw (not decoded).
		/// </summary>
		public void getServers(string url, Responder res)
		{
			this.runner_.StartCoroutine(this.send(UnityWebRequest.Get(url), null, res));
		}

		public void getMaintenanceStatus(Responder res)
		{
			this.post(URL.SERVER_MAINTENANCE_STATUS, new Dictionary<string, object>(), res, false);
		}

		public void account_create(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ACCOUNT_CREATE, param, res, isUseMsgPack); }
		public void account_login(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ACCOUNT_LOGIN, param, res, isUseMsgPack); }
		public void debug_account_login_by_name(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.DEBUG_ACCOUNT_LOGIN_BY_NAME, param, res, isUseMsgPack); }

		/// <summary>
		/// The one post path of every route.
		/// </summary>
		private void post(string path, Dictionary<string, object> param, Responder res, bool isUseMsgPack)
		{
			var body = new Dictionary<string, object>(param);
			body["session_id"] = this.SessionId;
			var request = new UnityWebRequest(ServiceLocator<Configs>.Instance.WebUrl + path, "POST");
			request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(body)));
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader("Content-Type", "application/json");
			this.runner_.StartCoroutine(this.send(request, path, res));
		}

		private IEnumerator send(UnityWebRequest request, string path, Responder res)
		{
			this.Running++;
			request.timeout = timeoutSec_g;
			yield return request.SendWebRequest();
			this.Running--;

			object reply;
			if (request.isNetworkError || request.isHttpError)
			{
				Debug.LogWarning("web api " + (path ?? request.url) + ": " + request.error);
				reply = new Dictionary<string, object>
				{
					{ "result", null }, { "result_code", request.isNetworkError ? 4L : 3L }, { "error_code", request.responseCode },
					{ "server_time", 0L }, { "session_id", string.Empty }, { "expire_at", 0L },
				};
			}
			else
			{
				reply = MiniJSON.Json.Deserialize(request.downloadHandler.text);
			}
			request.Dispose();

			var envelope = reply as Dictionary<string, object>;
			object sessionId;
			if (null != envelope && envelope.TryGetValue("session_id", out sessionId) && !string.IsNullOrEmpty(sessionId as string))
			{
				this.SessionId = (string)sessionId;
				this.ExpireAt = System.Convert.ToDouble(envelope["expire_at"]);
			}
			res(null == path ? reply : this.generator_.process(path, reply));
		}
	}
}
