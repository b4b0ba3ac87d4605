/*
 * Turns a request name such as "user/get_profile" into a decoder object built around the given
 * input. The names and their factories sit in one static table that is filled once and shared by
 * every Generator instance. process looks the name up through getGenerateFunction and calls the
 * matching factory. When there is no entry, it hands the input back untouched. remove deletes
 * entries from that same shared table, so a removal changes what process returns for every
 * instance from then on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebApi.Decoder
{
	public class Generator : Base
	{
		/// <summary>
		/// Keys are whole, exact request names compared with the default string comparer, so
		/// "User/get_profile" would not match. This table is written only by the static constructor
		/// and remove, and read by getGenerateFunction.
		/// </summary>
		private static Dictionary<string, Base.GenerateFunction> decoderTypeTable_g;

        /// <summary>
        /// Runs once, before the first use of the type. Dictionary.Add throws on a repeated key, so
        /// a duplicated name here would make type initialization fail. The finished table is
        /// assigned to the field only after every entry has been added.
        /// </summary>
        static Generator()
		{
            var generate_table = new Dictionary<string, Base.GenerateFunction>();
			// Each lambda passes the input object i straight to a decoder constructor. For
			// example, "account/login" with input p yields new Account.Login(p), and process
			// returns that object in place of p.
			generate_table.Add("account/create", (i) => {return new Account.Create(i);});
			generate_table.Add("account/login", (i) => {return new Account.Login(i);});
			generate_table.Add("account/handoff", (i) => {return new Account.Handoff(i);});
			generate_table.Add("user/get_profile", (i) => {return new User.GetProfile(i);});
			generate_table.Add("user/recover_ap", (i) => {return new User.RecoverAp(i);});
			generate_table.Add("user/extension_max_unit", (i) => {return new User.ExtensionMaxUnit(i);});
			generate_table.Add("user/validate_input", (i) => {return new User.ValidateInput(i);});
			generate_table.Add("user/modify_name", (i) => {return new User.ModifyName(i);});
			generate_table.Add("user/modify_comment", (i) => {return new User.ModifyComment(i);});
			generate_table.Add("user/get_present_list", (i) => {return new User.GetPresentList(i);});
			generate_table.Add("user/resolve_present", (i) => {return new User.ResolvePresent(i);});
			generate_table.Add("user/create_handoff_code", (i) => {return new User.CreateHandoffCode(i);});
			generate_table.Add("user/register_invite_code", (i) => {return new User.RegisterInviteCode(i);});
			generate_table.Add("user/register_serial_code", (i) => {return new User.RegisterSerialCode(i);});
			generate_table.Add("user/invitee_count", (i) => {return new User.InviteeCount(i);});
			generate_table.Add("user/serial_code_history", (i) => {return new User.SerialCodeHistory(i);});
			generate_table.Add("user/gem_history", (i) => {return new User.GemHistory(i);});
			// Names have the form "group/action", and the group maps to a nested namespace or
			// class of decoders. Here "session" maps to Session.
			generate_table.Add("session/rotate", (i) => {return new Session.Rotate(i);});
			generate_table.Add("quest/status_list", (i) => {return new Quest.StatusList(i);});
			generate_table.Add("quest/start_stage_single", (i) => {return new Quest.StartStageSingle(i);});
			generate_table.Add("quest/get_stage_single", (i) => {return new Quest.GetStageSingle(i);});
			generate_table.Add("quest/end_stage_single", (i) => {return new Quest.EndStageSingle(i);});
			generate_table.Add("quest/continue", (i) => {return new Quest.Continue(i);});
			generate_table.Add("quest/supporter_list", (i) => {return new Quest.SupporterList(i);});
			generate_table.Add("quest/start_stage_multi", (i) => {return new Quest.StartStageMulti(i);});
			generate_table.Add("quest/get_stage_multi", (i) => {return new Quest.GetStageMulti(i);});
			generate_table.Add("quest/end_stage_multi", (i) => {return new Quest.EndStageMulti(i);});
			generate_table.Add("roomcode/pop_code", (i) => {return new Roomcode.PopCode(i);});
			generate_table.Add("roomcode/push_code", (i) => {return new Roomcode.PushCode(i);});
			generate_table.Add("deck/modify", (i) => {return new Deck.Modify(i);});
			generate_table.Add("tank/custom", (i) => {return new Tank.Custom(i);});
			generate_table.Add("unit/sell", (i) => {return new Unit.Sell(i);});
			generate_table.Add("unit/reinforce", (i) => {return new Unit.Reinforce(i);});
			generate_table.Add("unit/evolution", (i) => {return new Unit.Evolution(i);});
			generate_table.Add("unit/communicate", (i) => {return new Unit.Communicate(i);});
			generate_table.Add("unit/item_communicate", (i) => {return new Unit.ItemCommunicate(i);});
			generate_table.Add("unit/modify_lock", (i) => {return new Unit.ModifyLock(i);});
			generate_table.Add("unit/change_main_unit", (i) => {return new Unit.ChangeMainUnit(i);});
			generate_table.Add("friend/get_list", (i) => {return new Friend.GetList(i);});
			generate_table.Add("friend/search", (i) => {return new Friend.Search(i);});
			generate_table.Add("friend/request", (i) => {return new Friend.Request(i);});
			generate_table.Add("friend/accept", (i) => {return new Friend.Accept(i);});
			generate_table.Add("friend/reject", (i) => {return new Friend.Reject(i);});
			generate_table.Add("friend/cancel", (i) => {return new Friend.Cancel(i);});
			generate_table.Add("friend/dissolve", (i) => {return new Friend.Dissolve(i);});
			generate_table.Add("friend/modify_lock", (i) => {return new Friend.ModifyLock(i);});
			generate_table.Add("shop/lottery", (i) => {return new Shop.Lottery(i);});
			generate_table.Add("shop/medal_exchange", (i) => {return new Shop.MedalExchange(i);});
			generate_table.Add("shop/merchandise_buy", (i) => {return new Shop.MerchandiseBuy(i);});
			generate_table.Add("shop/shop_list", (i) => {return new Shop.ShopList(i);});
			generate_table.Add("shop/purchase", (i) => {return new Shop.Purchase(i);});
			generate_table.Add("chat/send", (i) => {return new Chat.Send(i);});
			generate_table.Add("chat/list", (i) => {return new Chat.List(i);});
			generate_table.Add("home/mypage", (i) => {return new Home.Mypage(i);});
			generate_table.Add("tutorial/modify_tutorial_state", (i) => {return new Tutorial.ModifyTutorialState(i);});
			// Three-segment names map to classes nested one level deeper, as with
			// Raid.Ranking.GetRanking. Lookup still matches the whole string and never splits on
			// slashes, so a partial name such as "raid/top" finds no entry.
			generate_table.Add("raid/ranking/get_ranking", (i) => {return new Raid.Ranking.GetRanking(i);});
			generate_table.Add("raid/top/info", (i) => {return new Raid.Top.Info(i);});
			generate_table.Add("raid/top/help_info", (i) => {return new Raid.Top.HelpInfo(i);});
			generate_table.Add("raid/top/encount", (i) => {return new Raid.Top.Encount(i);});
			generate_table.Add("raid/top/escape", (i) => {return new Raid.Top.Escape(i);});
			generate_table.Add("raid/battle/start_single", (i) => {return new Raid.Battle.StartSingle(i);});
			generate_table.Add("raid/battle/end_single", (i) => {return new Raid.Battle.EndSingle(i);});
			generate_table.Add("raid/battle/start_multi", (i) => {return new Raid.Battle.StartMulti(i);});
			generate_table.Add("raid/battle/get_multi", (i) => {return new Raid.Battle.GetMulti(i);});
			generate_table.Add("raid/battle/end_multi", (i) => {return new Raid.Battle.EndMulti(i);});
			generate_table.Add("raid/battle/help_request", (i) => {return new Raid.Battle.HelpRequest(i);});
			generate_table.Add("venture/top", (i) => {return new Venture.Top(i);});
			generate_table.Add("venture/start_stage_single", (i) => {return new Venture.StartStageSingle(i);});
			generate_table.Add("venture/get_stage_single", (i) => {return new Venture.GetStageSingle(i);});
			generate_table.Add("venture/end_stage_single", (i) => {return new Venture.EndStageSingle(i);});
			generate_table.Add("venture/continue", (i) => {return new Venture.Continue(i);});
			generate_table.Add("server/maintenance_status", (i) => {return new Server.MaintenanceStatus(i);});
			generate_table.Add("server/ping", (i) => {return new Server.Ping(i);});
			generate_table.Add("server/status", (i) => {return new Server.Status(i);});
			// This name has no slash, and its decoder class sits directly in this namespace rather
			// than under a group.
			generate_table.Add("servers", (i) => {return new Servers(i);});
			// The debug entries are added unconditionally in the same table as the others. They
			// resolve exactly like any other name.
			generate_table.Add("debug/account/login_by_name", (i) => {return new Debug.Account.LoginByName(i);});
			generate_table.Add("debug/unit/add", (i) => {return new Debug.Unit.Add(i);});
			generate_table.Add("debug/quest/open", (i) => {return new Debug.Quest.Open(i);});
			decoderTypeTable_g = generate_table;
		}

		/// <summary>
		/// TryGetValue sets ret_func to null when the key is absent, so unknown or removed names
		/// yield null rather than an exception. A null name would make the dictionary throw
		/// ArgumentNullException.
		/// </summary>
		protected override Base.GenerateFunction	getGenerateFunction(string	name)
		{
			Base.GenerateFunction ret_func = null;
			decoderTypeTable_g.TryGetValue(name, out ret_func);
			return ret_func;
		}
		/// <summary>
		/// The removal acts on the static table shared by all instances. Removing a name that is
		/// absent changes nothing, and the Boolean result is ignored. Afterwards, process treats
		/// the removed name as unknown.
		/// </summary>
		public override void	remove(string	name)
		{
			decoderTypeTable_g.Remove(name);
		}
		/// <summary>
		/// The result is typed object because it is either a freshly built decoder or the caller's
		/// original input.
		/// </summary>
		public object	process(string	name, object	param)
		{
			Base.GenerateFunction genFunction = getGenerateFunction(name);

            // This is the fall-through for names with no entry. For example, process("unknown", x)
            // returns x itself, so callers must cope with getting the raw input back.
            if (genFunction == null)
                return param;

            // The factory runs on every call, so each call produces a new decoder instance.
            return genFunction(param);
		}
	}

}
