// The stand-in for the game's server (a game's server can't be had here): the routes, in the shapes the game's decoders read.
using System;
using System.Collections.Generic;
using System.Linq;
using static GameServer.Store;

namespace GameServer
{
    /// <summary>
    /// Route -> handler returning the "result" tree. A route of WebApi.URL that is not listed
    /// answers -8 and no result. Error codes (error_code, with result_code 0): -1 not found, -2
    /// wrong pass code, -3 refused text, -4 too few resources, -5 banned, -6 already done or
    /// not allowed in this state, -7 purchase not paid, -8 unknown route.
    /// </summary>
    static class Routes
    {
        static readonly string[] LeaderKeys = { "master_unit_id", "level", "max_level", "hp", "atk", "skill_id", "skill_level", "skill_cost" };

        public static readonly Dictionary<string, Func<Call, object>> Table = new Dictionary<string, Func<Call, object>>
        {
            ["servers"] = c => D("server", D("1", Host(c, "local", ""), "2", Host(c, "local-alt", "/alt"))),
            ["server/maintenance_status"] = c => D("state", c.Server.Maintenance ? 1 : 0, "end_at", c.Server.Maintenance ? Text(Now + 3600) : "",
                "version", c.Server.Version, "asset_version", c.Store.AssetVersion, "web_version", 1, "review_mode", 0),
            ["server/ping"] = c => "pong",
            ["account/create"] = c =>
            {
                var a = c.Store.Create();
                return D("login_id", a.LoginId, "pass_code", a.PassCode, "user_id", a.UserId, "tutorial_state", a.TutorialState, "asset_version", c.Store.AssetVersion);
            },
            ["account/login"] = c => LogIn(c, c.Store.ByLoginId(c.Num("login_id")), c.Str("pass_code") ?? ""),
            ["debug/account/login_by_name"] = c => string.IsNullOrEmpty(c.Str("name")) ? c.Fail(-1) : LogIn(c, c.Store.ByName(c.Str("name")) ?? c.Store.Create(c.Str("name")), null),
            ["account/handoff"] = c =>
            {
                var a = c.Store.UseHandoff(c.Str("serial_code"), c.Str("player_id"));
                if (a == null)
                {
                    return c.Fail(-1, D("state", 0));
                }
                a.PassCode = Random(16);
                return D("state", 1, "login_id", a.LoginId, "pass_code", a.PassCode, "user_id", a.UserId, "name", a.Name, "level", a.Level);
            },
            ["session/rotate"] = c =>
            {
                c.Store.Login(c.A);
                return D();
            },
            ["tutorial/modify_tutorial_state"] = c => D("tutorial_state", c.A.TutorialState = c.Num("tutorial_state", c.A.TutorialState)),

            ["user/get_profile"] = c => D("units", Units(c.A.Units.Values), "tanks", D(), "decks", c.A.Decks, "items", c.A.Items,
                "active_deck_id", c.A.ActiveDeckId, "profile", Profile(c.A), "resources", Res(c.A), "max_resources", MaxRes(c),
                "quest_list", c.A.Quests, "unit_collections", D(), "unit_collection_list", c.A.Units.Values.GroupBy(u => (string)u["master_unit_id"])
                    .ToDictionary(g => g.Key, g => (object)g.Max(u => (long)u["love_rank"])), "review_mode", 0, "account_type", 0),
            ["user/modify_name"] = c => Modify(c, c.Str("name"), 2, (a, s, t) => { a.Name = s; a.NameTextId = t; }),
            ["user/modify_comment"] = c => Modify(c, c.Str("comment"), 1, (a, s, t) => { a.Comment = s; a.CommentTextId = t; }),
            ["user/validate_input"] = c => D("success", Ng(c, c.Str("word") ?? "", c.Num("type")) ? c.Fail(-3, false) : true),
            ["user/get_present_list"] = c => D("num", c.A.Presents.Count, "presents", c.A.Presents.ToDictionary(x => x.Key.ToString(), x => (object)x.Value)),
            ["user/resolve_present"] = ResolvePresent,
            ["user/create_handoff_code"] = c =>
            {
                long until = Now + 7 * 86400;
                return D("serial_code", c.Store.NewHandoff(c.A, until), "expired_at", Text(until));
            },
            ["user/register_invite_code"] = c =>
            {
                var a = c.A;
                long code = c.Num("invite_code");
                var inviter = c.Store.Accounts.FirstOrDefault(x => x.InviteCode == code && x != a);
                if (a.InvitedBy != 0 || inviter == null)
                {
                    return c.Fail(inviter == null ? -1 : -6, D("state", inviter == null ? 0 : 2, "resources", Res(a), "units", D()));
                }
                a.InvitedBy = inviter.UserId;
                inviter.Invitees++;
                c.Store.Give(a, "gem", 50);
                c.Store.AddPresent(inviter, "gem", 50, "Invitation reward");
                return D("state", 1, "resources", Res(a), "units", D());
            },
            ["user/invitee_count"] = c => D("count", c.A.Invitees),
            ["user/register_serial_code"] = c =>
            {
                string code = (c.Str("serial_code") ?? "").Trim().ToUpperInvariant();
                if (!c.Store.SerialCodes.TryGetValue(code, out var r))
                {
                    return c.Fail(-1, D("state", 0, "reward", D()));
                }
                if (c.A.Serials.Any(h => (string)h["serial_code"] == code))
                {
                    return c.Fail(-6, D("state", 2, "reward", D()));
                }
                c.Store.Give(c.A, r.Id, r.Num);
                c.A.Serials.Add(D("time", Text(Now), "serial_code", code, "message", r.Id + " x" + r.Num));
                return D("state", 1, "reward", D("0", D("id", r.Id, "num", r.Num)));
            },
            ["user/serial_code_history"] = c => Call.Map(c.A.Serials),
            ["user/gem_history"] = c => Call.Map(c.A.Gems),
            ["user/recover_ap"] = c =>
            {
                if (c.A.Ap >= c.Store.ApMax || !c.Store.GemChange(c.A, -1))
                {
                    c.Error = c.A.Ap >= c.Store.ApMax ? -6 : -4;
                }
                else
                {
                    c.A.Ap = c.Store.ApMax;
                }
                return D("resources", Res(c.A));
            },
            ["user/extension_max_unit"] = c =>
            {
                if (c.Store.GemChange(c.A, -1))
                {
                    c.A.MaxUnit += 5;
                }
                else
                {
                    c.Error = -4;
                }
                return D("resources", Res(c.A), "max_resources", MaxRes(c));
            },

            ["friend/get_list"] = c => Others(c, c.A.Friends.Keys.Select(c.Store.ByUserId)),
            ["friend/search"] = c =>
            {
                string code = (c.Str("code") ?? "").Trim();
                return Others(c, c.Store.Accounts.Where(x => x != c.A && (x.PlayerId == code || x.UserId.ToString() == code)));
            },
            ["friend/request"] = c => Friend(c, "request"),
            ["friend/accept"] = c => Friend(c, "accept"),
            ["friend/reject"] = c => Friend(c, "reject"),
            ["friend/cancel"] = c => Friend(c, "cancel"),
            ["friend/dissolve"] = c => Friend(c, "dissolve"),
            ["friend/modify_lock"] = c => Friend(c, "modify_lock"),

            ["home/mypage"] = c =>
            {
                int asks = c.A.Friends.Values.Count(v => v == 2);
                return D("presents", c.A.Presents.Count, "has_quest", false, "has_party_event", false, "party_event", null,
                    "has_friend_request", asks > 0, "notice_gacha_id", 0, "friend_request_count", asks, "login_bonus", null,
                    "resources", Res(c.A), "support_count", 0, "support_fp", 0, "support_gold", 0,
                    "raid_schedule", Schedule(c, c.Store.RaidId, c.Store.Started - 86400, c.Store.Started + 14 * 86400),
                    "old_raid_schedule", Schedule(c, c.Store.RaidId - 1, c.Store.Started - 15 * 86400, c.Store.Started - 8 * 86400),
                    "raid_help_count", Helps(c).Count, "venture_schedule", null, "maintenance_notify", "", "web_version", 1);
            },
            ["deck/modify"] = DeckModify,
            ["shop/purchase"] = c => c.Fail(-7, D("state", 0, "resources", Res(c.A))),

            ["raid/top/info"] = TopInfo,
            ["raid/top/help_info"] = c => D("help_requests", Helps(c)),
            ["raid/top/encount"] = c =>
            {
                var a = c.A;
                if (c.Store.RaidAlive(a) || a.Gold < c.Store.EncountCost)
                {
                    c.Error = a.Raid != null ? -6 : -4;
                }
                else
                {
                    a.Gold -= c.Store.EncountCost;
                    long lv = a.RaidWins + 1;
                    a.Raid = new Raid { OwnerId = a.UserId, MissionId = c.Store.RaidMission, Level = lv, Hp = 1000 * lv, LimitTime = Now + 7200 };
                }
                return D("state", c.Error == 0 ? 1 : 0, "resources", Res(a), "enemy", Enemy(a.Raid));
            },
            ["raid/top/escape"] = c =>
            {
                c.Error = c.Store.RaidAlive(c.A) ? 0 : -1;
                c.A.Raid = null;
                return D("state", c.Error == 0 ? 1 : 0, "encount_cost", c.Store.EncountCost);
            },
            ["raid/battle/help_request"] = c =>
            {
                if (c.Store.RaidAlive(c.A))
                {
                    c.A.Raid.HelpRequested = true;
                }
                return D("state", c.A.Raid != null ? 1 : c.Fail(-1, 0));
            },
            ["raid/battle/start_single"] = RaidStart,
            ["raid/battle/start_multi"] = RaidStart,
            ["raid/battle/get_multi"] = c => D("deck_id", c.Num("deck_id", c.A.ActiveDeckId), "game_id", "raid-" + c.Num("target_user_id", c.A.UserId),
                "enemy", Enemy(Target(c)?.Raid), "entry_index", 0, "users", D()),
            ["raid/battle/end_single"] = RaidEnd,
            ["raid/battle/end_multi"] = RaidEnd,
            ["raid/ranking/get_ranking"] = c =>
            {
                long lo = c.Num("low", 1), hi = c.Num("high", 10);
                var ranked = Ranked(c);
                var rows = new Dictionary<string, object>();
                for (long r = Math.Max(1, Math.Min(lo, hi)); r <= Math.Min(Math.Max(lo, hi), ranked.Count); r++)
                {
                    var x = ranked[(int)r - 1];
                    var u = Leader(x);
                    rows[r.ToString()] = D("rank", r, "user_id", x.UserId, "name", x.Name, "level", x.Level, "leader_unit", u?["master_unit_id"] ?? "",
                        "unit_max_level", u?["max_level"] ?? 0L, "score", x.RaidPoint);
                }
                return D("raid_id", c.Num("raid_id", c.Store.RaidId), "ranking", rows, "total", ranked.Count, "state", c.Store.RankingState);
            },

            ["debug/unit/add"] = c =>
            {
                var units = D();
                foreach (var m in c.List("unit_ids"))
                {
                    var u = c.Store.AddUnit(c.A, Convert.ToString(m));
                    units[u["unit_id"].ToString()] = u;
                }
                return D("units", units);
            },
            ["debug/quest/open"] = c =>
            {
                var q = D();
                foreach (string m in c.List("mission_ids").Select(Convert.ToString))
                {
                    q[m] = c.A.Quests[m] = D("score", 0, "open_status", 1, "slot_flags", 0, "play_count", 0, "clear_count", 0);
                }
                return D("update_quest_list", q);
            },
        };

        static Dictionary<string, object> Host(Call c, string env, string path)
        {
            string host = "127.0.0.1:" + c.Server.Port;
            return D("env", env, "web", host + path, "asset", host + "/asset", "back", host + "/back", "web_protocol", "http://",
                "asset_protocol", "http://", "back_protocol", "http://", "dev", "127.0.0.1", "multi", "local");
        }

        static object LogIn(Call c, Account a, string pass)
        {
            bool banned = a != null && (c.Server.Banned.Contains(a.LoginId.ToString()) || c.Server.Banned.Contains(a.Name));
            if (a == null || (pass != null && pass != a.PassCode) || banned)
            {
                return c.Fail(a == null ? -1 : banned ? -5 : -2);
            }
            c.Store.Login(a);
            c.A = a;
            return D("user_id", a.UserId, "tutorial_state", a.TutorialState, "asset_version", c.Store.AssetVersion);
        }

        static Dictionary<string, object> Profile(Account a) => D("user_id", a.UserId, "name", a.Name, "name_text_id", a.NameTextId,
            "level", a.Level, "exp", a.Exp, "tutorial_state", a.TutorialState, "invite_code", a.InviteCode, "player_id", a.PlayerId,
            "main_unit_uid", a.MainUnitUid, "comment", a.Comment, "comment_text_id", a.CommentTextId);

        static Dictionary<string, object> Res(Account a) => D("ap", a.Ap, "ap_time", 0, "gold", a.Gold, "gem_f", a.GemF, "gem_p", a.GemP,
            "medal", a.Medal, "fp", a.Fp, "monthly_payment", 0);

        static Dictionary<string, object> MaxRes(Call c) => D("ap", c.Store.ApMax, "gold", 99999999, "gem_f", 99999999, "gem_p", 99999999,
            "deck", 10, "unit", c.A.MaxUnit);

        static Dictionary<string, object> Units(IEnumerable<Dictionary<string, object>> units) => units.ToDictionary(u => u["unit_id"].ToString(), u => (object)u);

        static Dictionary<string, object> Leader(Account a) => a.Units.TryGetValue(a.MainUnitUid, out var u) ? u : a.Units.Values.FirstOrDefault();

        /// <summary>Whether the text holds an NG word of a category the check type takes (type 1 texts: category 1; type 2 names: 1 and 2).</summary>
        static bool Ng(Call c, string s, long type) => c.Store.NgWords.Any(w => (w.Category == 1 || w.Category == type) && s.Contains(w.Text, StringComparison.OrdinalIgnoreCase));

        static object Modify(Call c, string text, long type, Action<Account, string, string> set)
        {
            bool ok = !string.IsNullOrEmpty(text) && !Ng(c, text, type);
            if (ok)
            {
                string id = c.Str("text_id");
                set(c.A, text, string.IsNullOrEmpty(id) ? "t" + Random(8) : id);
            }
            else
            {
                c.Error = -3;
            }
            return D("success", ok, "profile", Profile(c.A));
        }

        static object ResolvePresent(Call c)
        {
            var a = c.A;
            var ids = c.P.ContainsKey("present_ids") ? c.List("present_ids").Select(Call.Long).ToList() : a.Presents.Keys.ToList();
            var done = new List<object>();
            var failed = new List<object>();
            var conversions = new List<object>();
            var units = D();
            foreach (long id in ids)
            {
                if (a.Presents.Remove(id, out var p))
                {
                    string item = (string)p["item_id"];
                    long num = (long)p["num"];
                    if (c.Store.PartsConversions.TryGetValue(item, out var to) && a.Items.ContainsKey(item))
                    {
                        c.Store.Give(a, to.Id, to.Num * num);
                        conversions.Add(D("before_id", item, "before_num", num, "after_ids", D("0", to.Id), "after_nums", D("0", to.Num)));
                    }
                    else
                    {
                        c.Store.Give(a, item, num, units);
                    }
                    done.Add(id);
                }
                else
                {
                    failed.Add(id);
                }
            }
            if (done.Count == 0 && failed.Count > 0)
            {
                c.Error = -1;
            }
            return D("succeed_ids", Call.Map(done, 0), "failed_ids", Call.Map(failed, 0), "items", a.Items, "units", units, "tanks", D(),
                "conversions", Call.Map(conversions, 0), "resources", Res(a));
        }

        /// <summary>Another player as the viewer sees it (CommonOtherProfileType); state is the viewer's friend state.</summary>
        static Dictionary<string, object> Other(Account viewer, Account b)
        {
            var u = Leader(b);
            var lu = D();
            foreach (var k in u == null ? new string[0] : LeaderKeys)
            {
                lu[k] = u[k];
            }
            return D("user_id", b.UserId, "name", b.Name, "level", b.Level, "state", viewer.Friends.TryGetValue(b.UserId, out var r) ? r : 0,
                "fp", b.Fp, "gold", b.Gold, "locked", viewer.Locked.Contains(b.UserId) ? 1 : 0, "leader_unit", lu,
                "leader_tank", D("master_tank_id", "", "level", 1), "comment", b.Comment, "login_at", Text(b.LoginAt));
        }

        static object Others(Call c, IEnumerable<Account> list) => D("friends", list.Where(x => x != null).ToDictionary(x => x.UserId.ToString(), x => (object)Other(c.A, x)));

        /// <summary>
        /// Answers state (FriendInfoHandler's FRIEND_RESULT_STATE): 0 error, 1 success, 2 own
        /// friend list full, 3 the other's list full, 4 the other has already asked you.
        /// Friend states kept per account: 1 request sent, 2 request received, 3 friends.
        /// </summary>
        static object Friend(Call c, string op)
        {
            var a = c.A;
            long t = c.Num("target_user_id");
            var b = t == a.UserId ? null : c.Store.ByUserId(t);
            int rel = a.Friends.TryGetValue(t, out var r) ? r : 0, state = 0;
            bool full = b != null && (Full(c, a) || Full(c, b));
            if (b == null)
            {
                c.Error = -1;
            }
            else if (op == "request")
            {
                state = rel == 2 ? 4 : rel != 0 ? c.Fail(-6, 0) : full ? c.Fail(-6, Full(c, a) ? 2 : 3) : Link(a, b, 1, 2);
            }
            else if (op == "accept")
            {
                state = rel != 2 ? c.Fail(-1, 0) : full ? c.Fail(-6, Full(c, a) ? 2 : 3) : Link(a, b, 3, 3);
            }
            else if (op == "modify_lock")
            {
                state = rel != 3 ? c.Fail(-1, 0) : 1;
                if (state == 1 && !a.Locked.Remove(t))
                {
                    a.Locked.Add(t);
                }
            }
            else
            {
                int need = op == "reject" ? 2 : op == "cancel" ? 1 : 3;
                state = rel != need ? c.Fail(-1, 0) : op == "dissolve" && a.Locked.Contains(t) ? c.Fail(-6, 0) : Link(a, b, 0, 0);
            }
            var res = D("target_user_id", t, "state", state);
            if (op == "accept" || op == "modify_lock")
            {
                res["profile"] = b == null ? null : Other(a, b);
            }
            return res;
        }

        static bool Full(Call c, Account x) => x.Friends.Values.Count(v => v == 3) >= c.Store.FriendMax;

        /// <summary>Sets both sides' friend states; 0 removes the link (and any lock). Returns 1 (success).</summary>
        static int Link(Account a, Account b, int ab, int ba)
        {
            foreach (var (x, y, s) in new[] { (a, b, ab), (b, a, ba) })
            {
                if (s == 0)
                {
                    x.Friends.Remove(y.UserId);
                    x.Locked.Remove(y.UserId);
                }
                else
                {
                    x.Friends[y.UserId] = s;
                }
            }
            return 1;
        }

        /// <summary>Takes "decks" (a map or list of CommonDeckType trees with deck_id and unit_ids) and optional "active_deck_id"; answers all decks and their units.</summary>
        static object DeckModify(Call c)
        {
            var a = c.A;
            var given = c.List("decks").OfType<Dictionary<string, object>>().ToList();
            bool bad = given.Any(d => Call.Seq(d.GetValueOrDefault("unit_ids")).Any(u => !a.Units.ContainsKey(Call.Long(u))));
            foreach (var d in bad ? new List<Dictionary<string, object>>() : given)
            {
                long id = Call.Long(d.GetValueOrDefault("deck_id") ?? 1L);
                var old = a.Decks.GetValueOrDefault(id.ToString()) as Dictionary<string, object> ?? D();
                var deck = D("deck_id", id, "unit_ids", d.ContainsKey("unit_ids")
                    ? Call.Map(Call.Seq(d["unit_ids"]).Select(u => (object)Call.Long(u)), 0) : old.GetValueOrDefault("unit_ids") ?? D());
                foreach (var k in new[] { "name", "tank_id", "tank_base", "tank_armor", "tank_option" })
                {
                    deck[k] = d.GetValueOrDefault(k) as string ?? old.GetValueOrDefault(k) as string ?? "";
                }
                a.Decks[id.ToString()] = deck;
            }
            if (bad)
            {
                c.Error = -1;
            }
            else if (c.P.ContainsKey("active_deck_id"))
            {
                a.ActiveDeckId = c.Num("active_deck_id");
            }
            var used = a.Decks.Values.SelectMany(d => Call.Seq(((Dictionary<string, object>)d)["unit_ids"])).Select(Call.Long).Distinct();
            return D("decks", a.Decks, "units", Units(used.Where(a.Units.ContainsKey).Select(u => a.Units[u])));
        }

        static Dictionary<string, object> Schedule(Call c, long id, long start, long end) => D("raid_id", id, "ranking_reward", "RaidRewardRanking", "point_reward", "RaidRewardContribute",
            "event_script", "", "start_at", start, "end_at", end, "notify_at", start, "missions", D("0", c.Store.RaidMission));

        static Dictionary<string, object> Enemy(Raid r) => r == null ? null : D("mission_id", r.MissionId, "enemy_level", r.Level, "hp", r.Hp, "limit_time", r.LimitTime);

        /// <summary>Live raids of other players who asked for help (CommonRaidbossHelpType); state is the viewer's friend state (3 friends).</summary>
        static Dictionary<string, object> Helps(Call c) => c.Store.Accounts.Where(x => x != c.A && c.Store.RaidAlive(x) && x.Raid.HelpRequested)
            .ToDictionary(x => x.UserId.ToString(), x => (object)D("user_id", x.UserId, "name", x.Name,
                "state", c.A.Friends.TryGetValue(x.UserId, out var r) ? r : 0, "enemy", Enemy(x.Raid)));

        static List<Account> Ranked(Call c) => c.Store.Accounts.Where(x => x.RaidPoint > 0).OrderByDescending(x => x.RaidPoint).ThenBy(x => x.UserId).ToList();

        /// <summary>CommonRaidTopInfoType: state 1 while the caller has a live raid, else 0.</summary>
        static object TopInfo(Call c)
        {
            var a = c.A;
            bool alive = c.Store.RaidAlive(a);
            return D("state", alive ? 1 : 0, "enemy", Enemy(a.Raid),
                "enemy_results", a.RaidWins == 0 ? D() : D("1", D("mission_id", c.Store.RaidMission, "enemy_level", a.RaidWins, "win_count", a.RaidWins)),
                "raid_point", a.RaidPoint, "rank", Ranked(c).IndexOf(a) + 1, "max_damage", a.MaxDamage, "encount_cost", c.Store.EncountCost,
                "help_requests", Helps(c), "logs", Call.Map(a.RaidLogs));
        }

        /// <summary>The raid owner named by "target_user_id" (default the caller) when the caller may fight that raid.</summary>
        static Account Target(Call c)
        {
            var o = c.Store.ByUserId(c.Num("target_user_id", c.A.UserId));
            return o != null && c.Store.RaidAlive(o) && (o == c.A || o.Raid.HelpRequested) ? o : null;
        }

        static object RaidStart(Call c)
        {
            var o = Target(c);
            return D("state", o == null ? c.Fail(-1, 0) : 1, "deck_id", c.Num("deck_id", c.A.ActiveDeckId), "game_id", o == null ? "" : "raid-" + o.UserId,
                "enemy", Enemy(o?.Raid), "resources", Res(c.A));
        }

        /// <summary>Takes "damage"; answers CommonRaidResultType with state 1 (boss still up) or 2 (beaten).</summary>
        static object RaidEnd(Call c)
        {
            var a = c.A;
            var o = Target(c);
            if (o == null)
            {
                return c.Fail(-1);
            }
            var r = o.Raid;
            long dmg = Math.Clamp(c.Num("damage"), 0, r.Hp), bonus = 0, gold = 0;
            r.Hp -= dmg;
            bool beat = r.Hp == 0;
            if (beat)
            {
                bonus = 100 * r.Level;
                gold = 100 * r.Level;
                o.RaidWins++;
                o.Raid = null;
            }
            a.RaidPoint += dmg + bonus;
            a.MaxDamage = Math.Max(a.MaxDamage, dmg);
            a.Gold += gold;
            o.RaidLogs.Add(D("user_id", a.UserId, "name", a.Name, "mission_id", r.MissionId, "enemy_level", r.Level, "state", beat ? 2 : 1,
                "damage", dmg, "message", a.Name + (beat ? " beat the boss" : " dealt " + dmg + " damage"), "time", Now));
            return D("state", beat ? 2 : 1, "enemy", Enemy(r), "rewards", D(), "conversions", D(), "gold", gold, "exp", 0, "unit_exp", 0,
                "fp", 0, "damage", dmg, "now_raid_point", a.RaidPoint, "mvp_bonus", 0, "beat_bonus", bonus, "result_raid_point", dmg + bonus,
                "count", 1, "resources", Res(a), "max_resources", MaxRes(c), "profile", Profile(a), "units", D(), "items", a.Items, "tanks", D(),
                "mvp_user_id", a.UserId, "info", TopInfo(c));
        }
    }
}
