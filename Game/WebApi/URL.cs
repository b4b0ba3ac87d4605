/*
 * Holds the server API paths as string constants, each made of lowercase segments joined by '/'
 * with no leading or trailing slash, plus list_g, an array holding all 78 of them in declaration
 * order. Because they are const, their values are copied into the code that uses them at compile
 * time, so a changed value takes effect only where that code is rebuilt. A new constant appears in
 * list_g only if it is also added there. Position in list_g follows declaration order, so
 * inserting a path in the middle shifts the index of every path after it.
 */
namespace WebApi
{
	/// <summary>
	/// APIパス定義
	/// </summary>
	public static class URL
	{
		/// <summary>
		/// Account paths, list_g indexes 0 to 2, are the first entries of the array; an index in
		/// list_g equals the constant's position in this block.
		/// </summary>
		public const string ACCOUNT_CREATE             = "account/create";             //!< Account/create
		public const string ACCOUNT_LOGIN              = "account/login";              //!< Account/login
		public const string ACCOUNT_HANDOFF            = "account/handoff";            //!< Account/handoff
		/// <summary>
		/// User paths, list_g indexes 3 to 16; each sits under user/ followed by its action in
		/// snake_case, while the trailing comments give the same action in camelCase.
		/// </summary>
		public const string USER_GET_PROFILE           = "user/get_profile";           //!< User/getProfile
		public const string USER_RECOVER_AP            = "user/recover_ap";            //!< User/recoverAp
		public const string USER_EXTENSION_MAX_UNIT    = "user/extension_max_unit";    //!< User/extensionMaxUnit
		public const string USER_VALIDATE_INPUT        = "user/validate_input";        //!< User/validateInput
		public const string USER_MODIFY_NAME           = "user/modify_name";           //!< User/modifyName
		public const string USER_MODIFY_COMMENT        = "user/modify_comment";        //!< User/modifyComment
		public const string USER_GET_PRESENT_LIST      = "user/get_present_list";      //!< User/getPresentList
		public const string USER_RESOLVE_PRESENT       = "user/resolve_present";       //!< User/resolvePresent
		public const string USER_CREATE_HANDOFF_CODE   = "user/create_handoff_code";   //!< User/createHandoffCode
		public const string USER_REGISTER_INVITE_CODE  = "user/register_invite_code";  //!< User/registerInviteCode
		public const string USER_REGISTER_SERIAL_CODE  = "user/register_serial_code";  //!< User/registerSerialCode
		public const string USER_INVITEE_COUNT         = "user/invitee_count";         //!< User/inviteeCount
		public const string USER_SERIAL_CODE_HISTORY   = "user/serial_code_history";   //!< User/serialCodeHistory
		public const string USER_GEM_HISTORY           = "user/gem_history";           //!< User/gemHistory
		/// <summary>
		/// Index 17, the only path under session/, placed between the user and quest groups both
		/// here and in list_g.
		/// </summary>
		public const string SESSION_ROTATE             = "session/rotate";             //!< サーバー側の都合でセッション更新が行われたのでその通知
		/// <summary>
		/// Quest paths, indexes 18 to 26: single and multi stages each have start, get and end
		/// paths, while continue and supporter_list have no single or multi form.
		/// </summary>
		public const string QUEST_STATUS_LIST          = "quest/status_list";          //!< Quest/statusList
		public const string QUEST_START_STAGE_SINGLE   = "quest/start_stage_single";   //!< Quest/startStage
		public const string QUEST_GET_STAGE_SINGLE     = "quest/get_stage_single";     //!< Quest/getStage
		public const string QUEST_END_STAGE_SINGLE     = "quest/end_stage_single";     //!< Quest/endStage
		public const string QUEST_CONTINUE             = "quest/continue";             //!< Quest/continue
		public const string QUEST_SUPPORTER_LIST       = "quest/supporter_list";       //!< Quest/supporterList
		public const string QUEST_START_STAGE_MULTI    = "quest/start_stage_multi";    //!< Quest/startStage
		public const string QUEST_GET_STAGE_MULTI      = "quest/get_stage_multi";      //!< Quest/getStageMulti
		public const string QUEST_END_STAGE_MULTI      = "quest/end_stage_multi";      //!< Quest/endStageMulti
		/// <summary>
		/// Indexes 27 and 28, the two paths sharing the roomcode/ prefix.
		/// </summary>
		public const string ROOMCODE_POP_CODE          = "roomcode/pop_code";          //!< Roomcode/popCode
		public const string ROOMCODE_PUSH_CODE         = "roomcode/push_code";         //!< Roomcode/pushCode
		/// <summary>
		/// Indexes 29 and 30, each the only path under its first segment.
		/// </summary>
		public const string DECK_MODIFY                = "deck/modify";                //!< Deck/modify
		public const string TANK_CUSTOM                = "tank/custom";                //!< Tank/custom
		/// <summary>
		/// Unit paths, indexes 31 to 37; the values use snake_case where the trailing comments use
		/// camelCase, as in change_main_unit beside changeMainUnit.
		/// </summary>
		public const string UNIT_SELL                  = "unit/sell";                  //!< Unit/sell
		public const string UNIT_REINFORCE             = "unit/reinforce";             //!< Unit/reinforce
		public const string UNIT_EVOLUTION             = "unit/evolution";             //!< Unit/Evolution
		public const string UNIT_COMMUNICATE           = "unit/communicate";           //!< Unit/communicate
		public const string UNIT_ITEM_COMMUNICATE      = "unit/item_communicate";      //!< Unit/itemCommunicate
		public const string UNIT_MODIFY_LOCK           = "unit/modify_lock";           //!< Unit/modifyLock
		public const string UNIT_CHANGE_MAIN_UNIT      = "unit/change_main_unit";      //!< Unit/changeMainUnit
		/// <summary>
		/// Friend paths, indexes 38 to 45; modify_lock also appears under unit/, so only the first
		/// segment tells those two paths apart.
		/// </summary>
		public const string FRIEND_GET_LIST            = "friend/get_list";            //!< Friend/getList
		public const string FRIEND_SEARCH              = "friend/search";              //!< Friend/search
		public const string FRIEND_REQUEST             = "friend/request";             //!< Friend/request
		public const string FRIEND_ACCEPT              = "friend/accept";              //!< Friend/accept
		public const string FRIEND_REJECT              = "friend/reject";              //!< Friend/reject
		public const string FRIEND_CANCEL              = "friend/cancel";              //!< Friend/cancel
		public const string FRIEND_DISSOLVE            = "friend/dissolve";            //!< Friend/dissolve
		public const string FRIEND_MODIFY_LOCK         = "friend/modify_lock";         //!< Friend/modifyLock
		/// <summary>
		/// Shop paths, indexes 46 to 50; shop_list repeats the first segment, giving
		/// shop/shop_list.
		/// </summary>
		public const string SHOP_LOTTERY               = "shop/lottery";               //!< Shop/lottery
		public const string SHOP_MEDAL_EXCHANGE        = "shop/medal_exchange";        //!< Shop/medalExchange
		public const string SHOP_MERCHANDISE_BUY       = "shop/merchandise_buy";       //!< Shop/merchandiseBuy
		public const string SHOP_SHOP_LIST             = "shop/shop_list";             //!< Shop/shopList
		public const string SHOP_PURCHASE              = "shop/purchase";              //!< Shop/purchase
		/// <summary>
		/// Chat paths, indexes 51 and 52.
		/// </summary>
		public const string CHAT_SEND                  = "chat/send";                  //!< Chat/send
		public const string CHAT_LIST                  = "chat/list";                  //!< Chat/list
		/// <summary>
		/// Index 53, the only path under home/; the tutorial path below takes index 54.
		/// </summary>
		public const string HOME_MYPAGE                = "home/mypage";                //!< Home/mypage
		public const string TUTORIAL_MODIFY_TUTORIAL_STATE = "tutorial/modify_tutorial_state"; //!< Tutorial/modifyTutorialState
		/// <summary>
		/// Raid paths, indexes 55 to 65, take three segments, as the debug paths do: raid, then
		/// ranking, top or battle, then the action.
		/// </summary>
		public const string RAID_RANKING_GET_RANKING   = "raid/ranking/get_ranking";   //!< Raid/Ranking/getRanking
		public const string RAID_TOP_INFO              = "raid/top/info";              //!< Raid/Top/info
		public const string RAID_TOP_HELP_INFO         = "raid/top/help_info";         //!< Raid/Top/helpInfo
		public const string RAID_TOP_ENCOUNT           = "raid/top/encount";           //!< Raid/Top/encount
		public const string RAID_TOP_ESCAPE            = "raid/top/escape";            //!< Raid/Top/escape
		public const string RAID_BATTLE_START_SINGLE   = "raid/battle/start_single";   //!< Raid/Battle/startSingle
		public const string RAID_BATTLE_END_SINGLE     = "raid/battle/end_single";     //!< Raid/Battle/endSingle
		public const string RAID_BATTLE_START_MULTI    = "raid/battle/start_multi";    //!< Raid/Battle/startMulti
		public const string RAID_BATTLE_GET_MULTI      = "raid/battle/get_multi";      //!< Raid/Battle/getMulti
		public const string RAID_BATTLE_END_MULTI      = "raid/battle/end_multi";      //!< Raid/Battle/endMulti
		public const string RAID_BATTLE_HELP_REQUEST   = "raid/battle/help_request";   //!< Raid/Battle/helpRequest
		/// <summary>
		/// Venture paths, indexes 66 to 70, follow the same start, get and end stage pattern as
		/// single quest play, plus a continue path.
		/// </summary>
		public const string VENTURE_TOP                = "venture/top";                //!< Venture/top
		public const string VENTURE_START_STAGE_SINGLE = "venture/start_stage_single"; //!< Venture/startStageSingle
		public const string VENTURE_GET_STAGE_SINGLE   = "venture/get_stage_single";   //!< Venture/getStageSingle
		public const string VENTURE_END_STAGE_SINGLE   = "venture/end_stage_single";   //!< Venture/endStageSingle
		public const string VENTURE_CONTINUE           = "venture/continue";           //!< Venture/continue
		/// <summary>
		/// Server paths, indexes 71 to 73, all under server/.
		/// </summary>
		public const string SERVER_MAINTENANCE_STATUS  = "server/maintenance_status";  //!< Server/maintenanceStatus
		public const string SERVER_PING                = "server/ping";                //!< Server/ping
		public const string SERVER_STATUS              = "server/status";              //!< Server/status
		/// <summary>
		/// Index 74, the only path with a single segment and no slash.
		/// </summary>
		public const string SERVERS                    = "servers";                    //!< Servers
		/// <summary>
		/// Indexes 75 to 77 close list_g; these sit under debug/ yet are still in list_g, so any
		/// code walking list_g visits them as well.
		/// </summary>
		public const string DEBUG_ACCOUNT_LOGIN_BY_NAME = "debug/account/login_by_name"; //!< debug:Account/loginByName
		public const string DEBUG_UNIT_ADD             = "debug/unit/add";             //!< debug:Unit/add
		public const string DEBUG_QUEST_OPEN           = "debug/quest/open";           //!< Debug:Quest/open

		/// <summary>
		/// 全APIパスリスト
		/// </summary>
		public static readonly string[] list_g = new string[]{
			ACCOUNT_CREATE,
			ACCOUNT_LOGIN,
			ACCOUNT_HANDOFF,
			USER_GET_PROFILE,
			USER_RECOVER_AP,
			USER_EXTENSION_MAX_UNIT,
			USER_VALIDATE_INPUT,
			USER_MODIFY_NAME,
			USER_MODIFY_COMMENT,
			USER_GET_PRESENT_LIST,
			USER_RESOLVE_PRESENT,
			USER_CREATE_HANDOFF_CODE,
			USER_REGISTER_INVITE_CODE,
			USER_REGISTER_SERIAL_CODE,
			USER_INVITEE_COUNT,
			USER_SERIAL_CODE_HISTORY,
			USER_GEM_HISTORY,
			SESSION_ROTATE,
			QUEST_STATUS_LIST,
			QUEST_START_STAGE_SINGLE,
			QUEST_GET_STAGE_SINGLE,
			QUEST_END_STAGE_SINGLE,
			QUEST_CONTINUE,
			QUEST_SUPPORTER_LIST,
			QUEST_START_STAGE_MULTI,
			QUEST_GET_STAGE_MULTI,
			QUEST_END_STAGE_MULTI,
			ROOMCODE_POP_CODE,
			ROOMCODE_PUSH_CODE,
			DECK_MODIFY,
			TANK_CUSTOM,
			UNIT_SELL,
			UNIT_REINFORCE,
			UNIT_EVOLUTION,
			UNIT_COMMUNICATE,
			UNIT_ITEM_COMMUNICATE,
			UNIT_MODIFY_LOCK,
			UNIT_CHANGE_MAIN_UNIT,
			FRIEND_GET_LIST,
			FRIEND_SEARCH,
			FRIEND_REQUEST,
			FRIEND_ACCEPT,
			FRIEND_REJECT,
			FRIEND_CANCEL,
			FRIEND_DISSOLVE,
			FRIEND_MODIFY_LOCK,
			SHOP_LOTTERY,
			SHOP_MEDAL_EXCHANGE,
			SHOP_MERCHANDISE_BUY,
			SHOP_SHOP_LIST,
			SHOP_PURCHASE,
			CHAT_SEND,
			CHAT_LIST,
			HOME_MYPAGE,
			TUTORIAL_MODIFY_TUTORIAL_STATE,
			RAID_RANKING_GET_RANKING,
			RAID_TOP_INFO,
			RAID_TOP_HELP_INFO,
			RAID_TOP_ENCOUNT,
			RAID_TOP_ESCAPE,
			RAID_BATTLE_START_SINGLE,
			RAID_BATTLE_END_SINGLE,
			RAID_BATTLE_START_MULTI,
			RAID_BATTLE_GET_MULTI,
			RAID_BATTLE_END_MULTI,
			RAID_BATTLE_HELP_REQUEST,
			VENTURE_TOP,
			VENTURE_START_STAGE_SINGLE,
			VENTURE_GET_STAGE_SINGLE,
			VENTURE_END_STAGE_SINGLE,
			VENTURE_CONTINUE,
			SERVER_MAINTENANCE_STATUS,
			SERVER_PING,
			SERVER_STATUS,
			SERVERS,
			DEBUG_ACCOUNT_LOGIN_BY_NAME,
			DEBUG_UNIT_ADD,
			DEBUG_QUEST_OPEN,
		};
	}
}
