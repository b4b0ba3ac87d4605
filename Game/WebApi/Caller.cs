/*
 * Hands each named web API request to the RpcQueue obtained from ServiceLocator, calls the Client
 * method of the same name, and passes the reply to the caller's callback as a typed decoder
 * object. Every public method is a thin wrapper: it only chooses which Client method to call and
 * fixes the reply type through its callback's type argument, then forwards everything to
 * callerCore. callerCore builds one action for RpcQueue.sequential, which casts the supplied
 * sender to Client, calls the chosen method with the parameter dictionary and the msgpack flag,
 * and casts the reply before invoking the callback. If a MonoBehaviour is given, the same action
 * is started inside a Unity coroutine from callerCroutine, which keeps yielding until the callback
 * has run, so callers can yield on the returned Coroutine. Without one, the call returns null and
 * gives nothing to wait on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WebApi
{
	/// <summary>
	/// Holds no fields or state of its own, so concurrent calls share nothing here beyond the
	/// RpcQueue instance they all reach through ServiceLocator. Every public method takes the same
	/// four parameters in the same order and returns whatever callerCore returns.
	/// </summary>
	public static class Caller
	{
		/// <summary>
		/// The reply type is not passed explicitly: callerCore's T is inferred from res, so here T
		/// becomes WebApi.Decoder.Account.Create, and the reply object is cast to that type before
		/// res sees it.
		/// </summary>
		public static Coroutine account_create(Dictionary<string, object> param, Action<WebApi.Decoder.Account.Create> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			// The lambda is not called here; callerCore calls it once per request with the Client
			// it receives from the queue, so the method group is bound to that instance then, not
			// to any Client known at this call. The explicit delegate construction only compiles
			// if Client.account_create takes a dictionary, a Client.Responder and a bool.
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.account_create), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// With useCoroutine left at its default null, the request is only queued and the return
		/// value is null; with a MonoBehaviour, the returned Coroutine finishes once res has
		/// handled the login reply.
		/// </summary>
		public static Coroutine account_login(Dictionary<string, object> param, Action<WebApi.Decoder.Account.Login> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.account_login), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine account_handoff(Dictionary<string, object> param, Action<WebApi.Decoder.Account.Handoff> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.account_handoff), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// A typical waiting call from inside a coroutine is yield return
		/// Caller.user_get_profile(p, onProfile, this); execution continues after onProfile has
		/// run, because the completion flag is set only after res returns.
		/// </summary>
		public static Coroutine user_get_profile(Dictionary<string, object> param, Action<WebApi.Decoder.User.GetProfile> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_get_profile), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_recover_ap(Dictionary<string, object> param, Action<WebApi.Decoder.User.RecoverAp> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_recover_ap), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_extension_max_unit(Dictionary<string, object> param, Action<WebApi.Decoder.User.ExtensionMaxUnit> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_extension_max_unit), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_validate_input(Dictionary<string, object> param, Action<WebApi.Decoder.User.ValidateInput> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_validate_input), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_modify_name(Dictionary<string, object> param, Action<WebApi.Decoder.User.ModifyName> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_modify_name), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_modify_comment(Dictionary<string, object> param, Action<WebApi.Decoder.User.ModifyComment> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_modify_comment), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// The parameter dictionary is captured by reference inside callerCore's closures, not
		/// copied there, so changes made to it after this call are visible to the Client method if
		/// they happen before that method is invoked.
		/// </summary>
		public static Coroutine user_get_present_list(Dictionary<string, object> param, Action<WebApi.Decoder.User.GetPresentList> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_get_present_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_resolve_present(Dictionary<string, object> param, Action<WebApi.Decoder.User.ResolvePresent> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_resolve_present), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_create_handoff_code(Dictionary<string, object> param, Action<WebApi.Decoder.User.CreateHandoffCode> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_create_handoff_code), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_register_invite_code(Dictionary<string, object> param, Action<WebApi.Decoder.User.RegisterInviteCode> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_register_invite_code), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_register_serial_code(Dictionary<string, object> param, Action<WebApi.Decoder.User.RegisterSerialCode> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_register_serial_code), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_invitee_count(Dictionary<string, object> param, Action<WebApi.Decoder.User.InviteeCount> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_invitee_count), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_serial_code_history(Dictionary<string, object> param, Action<WebApi.Decoder.User.SerialCodeHistory> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_serial_code_history), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine user_gem_history(Dictionary<string, object> param, Action<WebApi.Decoder.User.GemHistory> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.user_gem_history), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// isUseMsgPack is never read by this class; it travels unchanged to the Client method as
		/// its bool argument, and it defaults to false like every other wrapper here.
		/// </summary>
		public static Coroutine session_rotate(Dictionary<string, object> param, Action<WebApi.Decoder.Session.Rotate> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.session_rotate), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_status_list(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.StatusList> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_status_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_start_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.StartStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_start_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_get_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.GetStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_get_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_end_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.EndStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_end_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_continue(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.Continue> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_continue), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_supporter_list(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.SupporterList> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_supporter_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_start_stage_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.StartStageMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_start_stage_multi), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine quest_get_stage_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.GetStageMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_get_stage_multi), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// If the Client method replies with an object that is not a
		/// WebApi.Decoder.Quest.EndStageMulti, the cast in callerCore throws InvalidCastException
		/// and res is not called; a null reply is passed on as null.
		/// </summary>
		public static Coroutine quest_end_stage_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Quest.EndStageMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.quest_end_stage_multi), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine roomcode_pop_code(Dictionary<string, object> param, Action<WebApi.Decoder.Roomcode.PopCode> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.roomcode_pop_code), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine roomcode_push_code(Dictionary<string, object> param, Action<WebApi.Decoder.Roomcode.PushCode> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.roomcode_push_code), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine deck_modify(Dictionary<string, object> param, Action<WebApi.Decoder.Deck.Modify> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.deck_modify), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine tank_custom(Dictionary<string, object> param, Action<WebApi.Decoder.Tank.Custom> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.tank_custom), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_sell(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.Sell> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_sell), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_reinforce(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.Reinforce> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_reinforce), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_evolution(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.Evolution> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_evolution), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_communicate(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.Communicate> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_communicate), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_item_communicate(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.ItemCommunicate> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_item_communicate), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_modify_lock(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.ModifyLock> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_modify_lock), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine unit_change_main_unit(Dictionary<string, object> param, Action<WebApi.Decoder.Unit.ChangeMainUnit> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.unit_change_main_unit), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_get_list(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.GetList> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_get_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_search(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Search> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_search), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_request(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Request> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_request), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_accept(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Accept> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_accept), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_reject(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Reject> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_reject), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_cancel(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Cancel> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_cancel), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_dissolve(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.Dissolve> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_dissolve), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine friend_modify_lock(Dictionary<string, object> param, Action<WebApi.Decoder.Friend.ModifyLock> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.friend_modify_lock), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine shop_lottery(Dictionary<string, object> param, Action<WebApi.Decoder.Shop.Lottery> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.shop_lottery), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine shop_medal_exchange(Dictionary<string, object> param, Action<WebApi.Decoder.Shop.MedalExchange> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.shop_medal_exchange), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine shop_merchandise_buy(Dictionary<string, object> param, Action<WebApi.Decoder.Shop.MerchandiseBuy> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.shop_merchandise_buy), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine shop_shop_list(Dictionary<string, object> param, Action<WebApi.Decoder.Shop.ShopList> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.shop_shop_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine shop_purchase(Dictionary<string, object> param, Action<WebApi.Decoder.Shop.Purchase> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.shop_purchase), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine chat_send(Dictionary<string, object> param, Action<WebApi.Decoder.Chat.Send> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.chat_send), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine chat_list(Dictionary<string, object> param, Action<WebApi.Decoder.Chat.List> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.chat_list), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine home_mypage(Dictionary<string, object> param, Action<WebApi.Decoder.Home.Mypage> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.home_mypage), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine tutorial_modify_tutorial_state(Dictionary<string, object> param, Action<WebApi.Decoder.Tutorial.ModifyTutorialState> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.tutorial_modify_tutorial_state), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// Adding an endpoint follows the same shape as this one: a Client method with the
		/// dictionary, Responder and bool signature, a decoder type for the reply, and a wrapper
		/// that names both. The nested decoder namespace changes nothing about how the call is
		/// routed.
		/// </summary>
		public static Coroutine raid_ranking_get_ranking(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Ranking.GetRanking> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_ranking_get_ranking), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_top_info(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Top.Info> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_top_info), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_top_help_info(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Top.HelpInfo> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_top_help_info), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_top_encount(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Top.Encount> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_top_encount), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_top_escape(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Top.Escape> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_top_escape), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_start_single(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.StartSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_start_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_end_single(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.EndSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_end_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_start_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.StartMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_start_multi), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_get_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.GetMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_get_multi), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_end_multi(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.EndMulti> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_end_multi), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine raid_battle_help_request(Dictionary<string, object> param, Action<WebApi.Decoder.Raid.Battle.HelpRequest> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.raid_battle_help_request), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine venture_top(Dictionary<string, object> param, Action<WebApi.Decoder.Venture.Top> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.venture_top), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine venture_start_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Venture.StartStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.venture_start_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine venture_get_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Venture.GetStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.venture_get_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine venture_end_stage_single(Dictionary<string, object> param, Action<WebApi.Decoder.Venture.EndStageSingle> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.venture_end_stage_single), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine venture_continue(Dictionary<string, object> param, Action<WebApi.Decoder.Venture.Continue> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.venture_continue), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine server_maintenance_status(Dictionary<string, object> param, Action<WebApi.Decoder.Server.MaintenanceStatus> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.server_maintenance_status), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine server_ping(Dictionary<string, object> param, Action<WebApi.Decoder.Server.Ping> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.server_ping), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine server_status(Dictionary<string, object> param, Action<WebApi.Decoder.Server.Status> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.server_status), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// The decoder type sits directly in WebApi.Decoder rather than in a nested namespace,
		/// unlike every other wrapper here, but the request still goes through callerCore in the
		/// same way.
		/// </summary>
		public static Coroutine servers(Dictionary<string, object> param, Action<WebApi.Decoder.Servers> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.servers), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// The debug wrappers get no special handling in this class; they are queued, dispatched
		/// and cast exactly like the others.
		/// </summary>
		public static Coroutine debug_account_login_by_name(Dictionary<string, object> param, Action<WebApi.Decoder.Debug.Account.LoginByName> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.debug_account_login_by_name), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine debug_unit_add(Dictionary<string, object> param, Action<WebApi.Decoder.Debug.Unit.Add> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.debug_unit_add), param, res, useCoroutine, isUseMsgPack);
		}

		public static Coroutine debug_quest_open(Dictionary<string, object> param, Action<WebApi.Decoder.Debug.Quest.Open> res, MonoBehaviour useCoroutine = null, bool isUseMsgPack = false)
		{
			return Caller.callerCore((Client s) => new Action<Dictionary<string, object>, Client.Responder, bool>(s.debug_quest_open), param, res, useCoroutine, isUseMsgPack);
		}

		/// <summary>
		/// Shares one request action between two paths: with useCoroutine null it is handed
		/// straight to the queue, and otherwise it is handed over from inside a coroutine whose
		/// completion tracks the reply. In both paths the same three steps happen when the queue
		/// calls back: pick the Client method, call it, cast the reply to T. The class constraint
		/// on T lets the reply be cast from object to a reference type, so a null reply stays null.
		/// </summary>
		private static Coroutine callerCore<T>(Func<Client, Action<Dictionary<string, object>, Client.Responder, bool>> apiSelecter, Dictionary<string, object> param, Action<T> res, MonoBehaviour useCoroutine, bool isUseMsgPack) where T : class
		{
			Coroutine result;
			// No MonoBehaviour is available to run a coroutine on, so the request is queued
			// without any completion signal.
			if (useCoroutine == null)
			{
				// The object passed in is whatever RpcQueue supplies as sender; the cast to Client
				// throws InvalidCastException if it is any other type, before apiSelecter is
				// reached.
				ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
				{
					// apiSelecter returns the Client method bound to this sender; the anonymous
					// method becomes the Client.Responder argument, and isUseMsgPack is forwarded
					// unchanged.
					apiSelecter((Client)sender)(param, delegate(object reply)
					{
						// (T) is a checked reference cast: a reply of the decoder type passes
						// through, null passes through as null, and any other type throws
						// InvalidCastException before res runs. For user_gem_history, T is
						// WebApi.Decoder.User.GemHistory.
						res((T)reply);
					}, isUseMsgPack);
				});
				// Null tells the caller there is nothing to wait on; inside a Unity coroutine,
				// yield return on this null only pauses one frame, not until the reply arrives.
				result = null;
			}
			else
			{
				// Unity runs callerCroutine synchronously up to its first yield inside
				// StartCoroutine, and callerCroutine calls its argument before yielding, so the
				// request is already handed to RpcQueue.sequential before this handle is returned.
				result = useCoroutine.StartCoroutine(Caller.callerCroutine(delegate(Action callback)
				{
					// This is the same queued action as the other branch; the only difference is
					// that its responder also signals completion to the coroutine.
					ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
					{
						apiSelecter((Client)sender)(param, delegate(object reply)
						{
							// The reply is cast and handled first, so anything res stores is
							// already in place when the waiting caller resumes.
							res((T)reply);
							// This is the completion action from callerCroutine; calling it sets
							// the flag that ends the coroutine on its next step.
							callback();
						}, isUseMsgPack);
					});
				}));
			}
			// Null on the queue-only path; otherwise the running coroutine, which a caller can
			// yield on to wait for res to have run.
			return result;
		}

		/// <summary>
		/// Adapts a callback-style operation into an enumerator Unity can step: caller receives a
		/// completion action and starts the work, and the enumerator finishes once that action has
		/// been invoked at least once. Invoking it more than once only sets the same flag again.
		/// </summary>
		private static IEnumerator callerCroutine(Action<Action> caller)
		{
			// The completion lambda captures done, so both the lambda and the loop below use one
			// shared variable, and a write from the responder is seen on the next step.
			bool done = false;
			// If caller invokes the completion action synchronously, before returning, done is
			// already true. The loop is then skipped and the coroutine ends without yielding at
			// all.
			caller(delegate
			{
				// Only a flag changes here; no reply data reaches the coroutine, which is why
				// callerCore calls res before this action.
				done = true;
			});
			// Checked once per resume: if the completion action fires during some frame, the next
			// resume sees done as true and leaves the loop; until then the coroutine yields once
			// per frame.
			while (!done)
			{
				// yield return null suspends for one frame and there is no timeout. If Unity stops
				// the coroutine because the MonoBehaviour is destroyed or its GameObject
				// deactivated, the queued request and res are unaffected, since they do not run
				// inside the coroutine.
				yield return null;
			}
			// Ending the enumerator completes the Coroutine, which releases any caller that is
			// yielding on the handle returned by callerCore.
			yield break;
		}
	}
}
