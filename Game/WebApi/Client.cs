/*
 * Runs each web API call as a coroutine on the MonoBehaviour given to the constructor, so replies
 * are handled in Unity's frame loop without blocking. The route methods and the typed helpers all
 * go through post, which builds the body and headers and starts send. send counts the request in
 * Running, waits for it, turns a failure into an error-shaped reply and brings MessagePack replies
 * into the same tree shape that JSON replies have. It then refreshes the server clock and the
 * session from the reply and hands the result, passed through Generator unless there is no path,
 * to the responder. SessionId is shared by every call, so a reply that names a session changes the
 * id that all later posts send.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using MessagePack;
using MessagePack.Resolvers;

namespace WebApi
{
	/// <summary>
	/// The web API worker that RpcQueue hands to its jobs. Every route is one POST of its parameters
	/// (and the session id) to the selected host + its URL path, as JSON or as MessagePack; the reply
	/// is decoded by Generator and given to the responder on the main thread. The session id and its
	/// expiry are kept from each reply (also the session/rotate one), the server time goes to
	/// ClockTimer. A transport failure still answers, with result_code 3 (HTTP status) or 4 (network).
	/// </summary>
	public class Client
	{
		/// <summary>
		/// Receives the Generator output for a route, or the raw parsed tree for getServers; on a
		/// failure it gets the synthetic error reply built in send, wrapped in the same way.
		/// </summary>
		public delegate void Responder(object result);

		/// <summary>
		/// Set as UnityWebRequest.timeout on every request in send; a request that runs longer is
		/// aborted and then goes through the failure branch.
		/// </summary>
		private const int timeoutSec_g = 30;

		/// <summary>
		/// The contractless resolver lets Serialize&lt;object&gt; encode the plain dictionary body
		/// without attributes, and lets Deserialize&lt;object&gt; return generic maps and arrays
		/// for fromPack to convert.
		/// </summary>
		private static readonly MessagePackSerializerOptions packOptions_g = ContractlessStandardResolver.Options;

		/// <summary>
		/// Only hosts the coroutines; Unity stops them if this behaviour is destroyed or its game
		/// object is deactivated, and a stopped send never calls its responder.
		/// </summary>
		private readonly MonoBehaviour runner_;

		/// <summary>
		/// One instance serves every call; send gives it the URL path so it can choose the decoder
		/// for that route.
		/// </summary>
		private readonly Decoder.Generator generator_ = new Decoder.Generator();

		public Client(MonoBehaviour runner)
		{
			this.runner_ = runner;
			// Starting from the empty string rather than null means post sends an empty session_id
			// before login.
			this.SessionId = string.Empty;
		}

		/// <summary>
		/// Empty while logged out.
		/// </summary>
		public string SessionId { get; private set; }

		/// <summary>
		/// Taken from expire_at whenever a reply carries a non-empty session_id; its unit is
		/// whatever the server sends.
		/// </summary>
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
			// A null path makes send skip Generator and log the URL on failure, and a false isPack
			// makes it parse the reply as JSON; a plain GET carries no session id.
			this.runner_.StartCoroutine(this.send(UnityWebRequest.Get(url), null, res, false));
		}

		public void getMaintenanceStatus(Responder res)
		{
			// Sent as JSON unless Configs.IsUseMessagePack is set, because post ORs the config
			// flag with this false argument.
			this.server_maintenance_status(new Dictionary<string, object>(), res, false);
		}

		/// <summary>
		/// Each route method only binds its URL constant. post copies the parameters and accepts
		/// null, and isUseMsgPack can only switch MessagePack on, since the config flag is ORed
		/// with it.
		/// </summary>
		public void account_create(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ACCOUNT_CREATE, param, res, isUseMsgPack); }
		public void account_login(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ACCOUNT_LOGIN, param, res, isUseMsgPack); }
		public void account_handoff(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ACCOUNT_HANDOFF, param, res, isUseMsgPack); }
		public void user_get_profile(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_GET_PROFILE, param, res, isUseMsgPack); }
		public void user_recover_ap(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_RECOVER_AP, param, res, isUseMsgPack); }
		public void user_extension_max_unit(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_EXTENSION_MAX_UNIT, param, res, isUseMsgPack); }
		public void user_validate_input(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_VALIDATE_INPUT, param, res, isUseMsgPack); }
		public void user_modify_name(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_MODIFY_NAME, param, res, isUseMsgPack); }
		public void user_modify_comment(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_MODIFY_COMMENT, param, res, isUseMsgPack); }
		public void user_get_present_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_GET_PRESENT_LIST, param, res, isUseMsgPack); }
		public void user_resolve_present(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_RESOLVE_PRESENT, param, res, isUseMsgPack); }
		public void user_create_handoff_code(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_CREATE_HANDOFF_CODE, param, res, isUseMsgPack); }
		public void user_register_invite_code(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_REGISTER_INVITE_CODE, param, res, isUseMsgPack); }
		public void user_register_serial_code(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_REGISTER_SERIAL_CODE, param, res, isUseMsgPack); }
		public void user_invitee_count(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_INVITEE_COUNT, param, res, isUseMsgPack); }
		public void user_serial_code_history(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_SERIAL_CODE_HISTORY, param, res, isUseMsgPack); }
		public void user_gem_history(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.USER_GEM_HISTORY, param, res, isUseMsgPack); }
		/// <summary>
		/// The session_id in this route's reply replaces SessionId in send like any other reply, so
		/// calls sent before that reply arrives still carry the old id.
		/// </summary>
		public void session_rotate(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SESSION_ROTATE, param, res, isUseMsgPack); }
		public void quest_status_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_STATUS_LIST, param, res, isUseMsgPack); }
		public void quest_start_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_START_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void quest_get_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_GET_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void quest_end_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_END_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void quest_continue(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_CONTINUE, param, res, isUseMsgPack); }
		public void quest_supporter_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_SUPPORTER_LIST, param, res, isUseMsgPack); }
		public void quest_start_stage_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_START_STAGE_MULTI, param, res, isUseMsgPack); }
		public void quest_get_stage_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_GET_STAGE_MULTI, param, res, isUseMsgPack); }
		public void quest_end_stage_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.QUEST_END_STAGE_MULTI, param, res, isUseMsgPack); }
		public void roomcode_pop_code(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ROOMCODE_POP_CODE, param, res, isUseMsgPack); }
		public void roomcode_push_code(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.ROOMCODE_PUSH_CODE, param, res, isUseMsgPack); }
		public void deck_modify(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.DECK_MODIFY, param, res, isUseMsgPack); }
		public void tank_custom(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.TANK_CUSTOM, param, res, isUseMsgPack); }
		public void unit_sell(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_SELL, param, res, isUseMsgPack); }
		public void unit_reinforce(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_REINFORCE, param, res, isUseMsgPack); }
		public void unit_evolution(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_EVOLUTION, param, res, isUseMsgPack); }
		public void unit_communicate(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_COMMUNICATE, param, res, isUseMsgPack); }
		public void unit_item_communicate(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_ITEM_COMMUNICATE, param, res, isUseMsgPack); }
		public void unit_modify_lock(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_MODIFY_LOCK, param, res, isUseMsgPack); }
		public void unit_change_main_unit(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.UNIT_CHANGE_MAIN_UNIT, param, res, isUseMsgPack); }
		public void friend_get_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_GET_LIST, param, res, isUseMsgPack); }
		public void friend_search(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_SEARCH, param, res, isUseMsgPack); }
		public void friend_request(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_REQUEST, param, res, isUseMsgPack); }
		public void friend_accept(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_ACCEPT, param, res, isUseMsgPack); }
		public void friend_reject(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_REJECT, param, res, isUseMsgPack); }
		public void friend_cancel(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_CANCEL, param, res, isUseMsgPack); }
		public void friend_dissolve(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_DISSOLVE, param, res, isUseMsgPack); }
		public void friend_modify_lock(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.FRIEND_MODIFY_LOCK, param, res, isUseMsgPack); }
		public void shop_lottery(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SHOP_LOTTERY, param, res, isUseMsgPack); }
		public void shop_medal_exchange(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SHOP_MEDAL_EXCHANGE, param, res, isUseMsgPack); }
		public void shop_merchandise_buy(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SHOP_MERCHANDISE_BUY, param, res, isUseMsgPack); }
		public void shop_shop_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SHOP_SHOP_LIST, param, res, isUseMsgPack); }
		public void shop_purchase(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SHOP_PURCHASE, param, res, isUseMsgPack); }
		public void chat_send(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.CHAT_SEND, param, res, isUseMsgPack); }
		public void chat_list(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.CHAT_LIST, param, res, isUseMsgPack); }
		public void home_mypage(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.HOME_MYPAGE, param, res, isUseMsgPack); }
		public void tutorial_modify_tutorial_state(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.TUTORIAL_MODIFY_TUTORIAL_STATE, param, res, isUseMsgPack); }
		public void raid_ranking_get_ranking(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_RANKING_GET_RANKING, param, res, isUseMsgPack); }
		public void raid_top_info(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_TOP_INFO, param, res, isUseMsgPack); }
		public void raid_top_help_info(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_TOP_HELP_INFO, param, res, isUseMsgPack); }
		public void raid_top_encount(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_TOP_ENCOUNT, param, res, isUseMsgPack); }
		public void raid_top_escape(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_TOP_ESCAPE, param, res, isUseMsgPack); }
		public void raid_battle_start_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_START_SINGLE, param, res, isUseMsgPack); }
		public void raid_battle_end_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_END_SINGLE, param, res, isUseMsgPack); }
		public void raid_battle_start_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_START_MULTI, param, res, isUseMsgPack); }
		public void raid_battle_get_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_GET_MULTI, param, res, isUseMsgPack); }
		public void raid_battle_end_multi(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_END_MULTI, param, res, isUseMsgPack); }
		public void raid_battle_help_request(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.RAID_BATTLE_HELP_REQUEST, param, res, isUseMsgPack); }
		public void venture_top(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.VENTURE_TOP, param, res, isUseMsgPack); }
		public void venture_start_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.VENTURE_START_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void venture_get_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.VENTURE_GET_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void venture_end_stage_single(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.VENTURE_END_STAGE_SINGLE, param, res, isUseMsgPack); }
		public void venture_continue(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.VENTURE_CONTINUE, param, res, isUseMsgPack); }
		public void server_maintenance_status(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SERVER_MAINTENANCE_STATUS, param, res, isUseMsgPack); }
		public void server_ping(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SERVER_PING, param, res, isUseMsgPack); }
		public void server_status(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SERVER_STATUS, param, res, isUseMsgPack); }
		public void servers(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.SERVERS, param, res, isUseMsgPack); }
		public void debug_account_login_by_name(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.DEBUG_ACCOUNT_LOGIN_BY_NAME, param, res, isUseMsgPack); }
		public void debug_unit_add(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.DEBUG_UNIT_ADD, param, res, isUseMsgPack); }
		public void debug_quest_open(Dictionary<string, object> param, Responder res, bool isUseMsgPack) { this.post(URL.DEBUG_QUEST_OPEN, param, res, isUseMsgPack); }

		/// <summary>
		/// The one post path of every route.
		/// </summary>
		private void post(string path, Dictionary<string, object> param, Responder res, bool isUseMsgPack)
		{
			// Configs is read on every call, so a change to WebUrl or IsUseMessagePack applies
			// from the next request on.
			var configs = ServiceLocator<Configs>.Instance;
			var isPack = isUseMsgPack || configs.IsUseMessagePack;
			// Copying keeps session_id out of the caller's dictionary; with null parameters the
			// body holds only session_id.
			var body = new Dictionary<string, object>(param ?? new Dictionary<string, object>());
			// This replaces any session_id the caller put in the parameters.
			body["session_id"] = this.SessionId;
			// WebUrl and path are joined as they are, so exactly one of them must supply the
			// separating slash.
			var request = new UnityWebRequest(configs.WebUrl + path, "POST");
			// The body format, the Content-Type header and the reply decoder in send all follow
			// the same isPack flag, so the server has to answer in the format it was sent.
			request.uploadHandler = new UploadHandlerRaw(isPack ? MessagePackSerializer.Serialize<object>(body, packOptions_g) : Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(body)));
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader("Content-Type", isPack ? "application/x-msgpack" : "application/json");
			// path goes along so send can pick the decoder and name the route in the warning.
			this.runner_.StartCoroutine(this.send(request, path, res, isPack));
		}

		private IEnumerator send(UnityWebRequest request, string path, Responder res, bool isPack)
		{
			// Running stays raised while the request is in flight and drops before decoding, so it
			// counts only requests still waiting for the network.
			this.Running++;
			request.timeout = timeoutSec_g;
			yield return request.SendWebRequest();
			this.Running--;

			object reply;
			// A status of 400 or above sets isHttpError; a connection failure or timeout sets
			// isNetworkError.
			if (request.isNetworkError || request.isHttpError)
			{
				Debug.LogWarning("web api " + (path ?? request.url) + ": " + request.error);
				// The synthetic reply has the shape of a server error, with a null result,
				// result_code 4 for a network failure or 3 for an HTTP status error, and the HTTP
				// status as error_code. It still goes through Generator, so responders get
				// failures in the same wrapper as answers.
				reply = new Dictionary<string, object>
				{
					{ "result", null }, { "result_code", request.isNetworkError ? 4L : 3L }, { "error_code", request.responseCode },
				};
			}
			else
			{
				// fromPack brings MessagePack output to the same shape MiniJSON returns:
				// string-keyed dictionaries, lists, long and double. Generator therefore reads one
				// tree form whatever the transport.
				reply = isPack ? fromPack(MessagePackSerializer.Deserialize<object>(request.downloadHandler.data, packOptions_g)) : MiniJSON.Json.Deserialize(request.downloadHandler.text);
			}
			// The reply has already been read out of the download buffer, so the request can be
			// released before the responder runs.
			request.Dispose();

			// Only a map-shaped reply can carry server_time or session_id; an array, a scalar or a
			// null reply leaves the clock and the session untouched.
			var tree = reply as Dictionary<string, object>;
			object value;
			if (null != tree && tree.TryGetValue("server_time", out value))
			{
				// Convert.ToInt64 takes the long or double that either decoder produces and rounds
				// a double to the nearest whole number, so 12345.6 becomes 12346.
				ServiceLocator<ClockTimer>.Instance.setTime(System.Convert.ToInt64(value));
			}
			// A missing, empty or non-string session_id keeps the current session, so only replies
			// that name a session change it.
			if (null != tree && tree.TryGetValue("session_id", out value) && !string.IsNullOrEmpty(value as string))
			{
				this.SessionId = (string)value;
				// A reply that carries session_id must also carry expire_at, because this indexer
				// lookup has no fallback.
				this.ExpireAt = System.Convert.ToDouble(tree["expire_at"]);
			}
			// The state is updated before the responder runs, so a responder that posts the next
			// call already sends the new session id.
			res(null == path ? reply : this.generator_.process(path, reply));
		}

		/// <summary>
		/// MessagePack's maps, arrays and numbers as the tree the decoders read (string-keyed maps,
		/// lists, long, double).
		/// </summary>
		private static object fromPack(object value)
		{
			// Cases are tested in order: string and bool come before the numeric default, which
			// would otherwise try to turn them into long.
			switch (value)
			{
				case null: case string _: case bool _:
					return value;
				// Both float kinds widen to double, so 1.5f becomes 1.5.
				case float _: case double _:
					return System.Convert.ToDouble(value);
				// A ulong that fits becomes long; a larger one becomes double and loses low
				// digits, so 18446744073709551615 becomes about 1.8446744073709552E19.
				case ulong big:
					return big > long.MaxValue ? (object)(double)big : (long)big;
				// Keys are turned into text with ToString, so an integer key 7 becomes "7", and
				// when two keys give the same text the later value wins.
				case IDictionary map:
					var tree = new Dictionary<string, object>();
					foreach (DictionaryEntry entry in map)
					{
						tree[entry.Key.ToString()] = fromPack(entry.Value);
					}
					return tree;
				// string is matched earlier, so it never reaches here; a byte array does implement
				// IList and comes out as a list of longs.
				case IList array:
					var list = new List<object>();
					foreach (var item in array)
					{
						list.Add(fromPack(item));
					}
					return list;
				// The remaining integer types (sbyte through long, and the smaller unsigned ones)
				// all fit in long exactly; a type that Convert cannot handle throws.
				default:
					return System.Convert.ToInt64(value);
			}
		}

		// raid calls
		public void raidTopInfo(Responder res) { this.post(URL.RAID_TOP_INFO, null, res, false); }
		/// <summary>
		/// These helpers pass null parameters, so each body is only the session id.
		/// </summary>
		public void raidTopEncount(Responder res) { this.post(URL.RAID_TOP_ENCOUNT, null, res, false); }
		public void raidTopEscape(Responder res) { this.post(URL.RAID_TOP_ESCAPE, null, res, false); }
		public void raidBattleHelpRequest(Responder res) { this.post(URL.RAID_BATTLE_HELP_REQUEST, null, res, false); }
		/// <summary>
		/// Unlike the generic raid_ranking_get_ranking route, the body is built here from the three
		/// values, and the call is sent as JSON unless Configs forces MessagePack.
		/// </summary>
		public void raidRankingGetRanking(double raidId, int low, int high, Responder res) { this.post(URL.RAID_RANKING_GET_RANKING, new Dictionary<string, object> { { "raid_id", raidId }, { "low", low }, { "high", high } }, res, false); }

		// menu calls: the routes of the menu handlers and InputWordChecker, through the same post path
		public void createHandOffCode(Responder res) { this.post(URL.USER_CREATE_HANDOFF_CODE, null, res, false); }
		/// <summary>
		/// The helpers below use the same post path, so they share the session handling, the
		/// timeout and the failure replies of the generic routes.
		/// </summary>
		public void userRegisterSerialCode(string code, Responder res) { this.post(URL.USER_REGISTER_SERIAL_CODE, new Dictionary<string, object> { { "serial_code", code } }, res, false); }
		public void userSerialCodeHistory(Responder res) { this.post(URL.USER_SERIAL_CODE_HISTORY, null, res, false); }
		public void userInviteCount(Responder res) { this.post(URL.USER_INVITEE_COUNT, null, res, false); }
		public void userGemHistory(Responder res) { this.post(URL.USER_GEM_HISTORY, null, res, false); }
		public void userValidateInput(string word, int type, Responder res) { this.post(URL.USER_VALIDATE_INPUT, new Dictionary<string, object> { { "word", word }, { "type", type } }, res, false); }
		public void friendGetList(Responder res) { this.post(URL.FRIEND_GET_LIST, null, res, false); }
		public void friendSearch(string code, Responder res) { this.post(URL.FRIEND_SEARCH, new Dictionary<string, object> { { "code", code } }, res, false); }
		/// <summary>
		/// All five friend actions build their body through target, so each sends only
		/// target_user_id and session_id.
		/// </summary>
		public void friendRequest(double userId, Responder res) { this.post(URL.FRIEND_REQUEST, target(userId), res, false); }
		public void friendAccept(double userId, Responder res) { this.post(URL.FRIEND_ACCEPT, target(userId), res, false); }
		public void friendReject(double userId, Responder res) { this.post(URL.FRIEND_REJECT, target(userId), res, false); }
		public void friendDissolve(double userId, Responder res) { this.post(URL.FRIEND_DISSOLVE, target(userId), res, false); }
		public void friendModifyLock(double userId, Responder res) { this.post(URL.FRIEND_MODIFY_LOCK, target(userId), res, false); }
		/// <summary>
		/// Unlike the other helpers this returns an iterator, so nothing is sent until the caller
		/// runs it as a coroutine or advances it.
		/// </summary>
		public IEnumerator userModifyNameWrapper(string name, string textId, Responder res) { return this.wrap(URL.USER_MODIFY_NAME, new Dictionary<string, object> { { "name", name }, { "text_id", textId } }, res); }
		public IEnumerator userModifyCommentWrapper(string comment, string textId, Responder res) { return this.wrap(URL.USER_MODIFY_COMMENT, new Dictionary<string, object> { { "comment", comment }, { "text_id", textId } }, res); }

		/// <summary>
		/// A fresh dictionary on each call, because post copies it and adds session_id.
		/// </summary>
		private static Dictionary<string, object> target(double userId) { return new Dictionary<string, object> { { "target_user_id", userId } }; }

		/// <summary>
		/// A call as a coroutine that ends once answered; a transient error (result_code 1: internal,
		/// retry; 3: HTTP status; 4: network) is given as null, for the caller to retry.
		/// </summary>
		private IEnumerator wrap(string path, Dictionary<string, object> param, Responder res)
		{
			// done marks completion on its own, since reply alone could not tell a pending call
			// from a finished one.
			object reply = null;
			var done = false;
			// The callback runs from send's coroutine; the loop below checks once per frame until
			// it has run.
			this.post(path, param, r => { reply = r; done = true; }, false);
			while (!done)
			{
				yield return null;
			}
			// The Generator output for these paths is cast to BakedBase, and its CoreJson tree is
			// where result_code is read. A network failure gives result_code 4, so res receives
			// null; a code outside 1, 3 and 4 passes the wrapper through.
			var tree = ((JsonSchemaBakedClassGenerator.BakedBase)reply).CoreJson as Dictionary<string, object>;
			object code;
			// A reply that is not a map, or one without result_code, counts as not transient and
			// is passed on as it is.
			var transient = null != tree && tree.TryGetValue("result_code", out code) && System.Array.IndexOf(new long[] { 1, 3, 4 }, System.Convert.ToInt64(code)) >= 0;
			res(transient ? null : reply);
		}

		// debug calls
		public void debugQuestOpen(string[] missionIds, Responder res) { this.post(URL.DEBUG_QUEST_OPEN, new Dictionary<string, object> { { "mission_ids", missionIds } }, res, false); }
		/// <summary>
		/// The id arrays are written as arrays by MiniJSON, or by MessagePack when Configs forces
		/// it.
		/// </summary>
		public void debugUnitAdd(string[] unitIds, Responder res) { this.post(URL.DEBUG_UNIT_ADD, new Dictionary<string, object> { { "unit_ids", unitIds } }, res, false); }
	}
}
