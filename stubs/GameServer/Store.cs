// The stand-in for the game's server (a game's server can't be had here): its in-memory store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace GameServer
{
    /// <summary>One player. Reply trees are built from these fields by Routes.</summary>
    public sealed class Account
    {
        public long LoginId, UserId, InviteCode, Level = 1, Exp, TutorialState, MainUnitUid, ActiveDeckId = 1;
        public long Ap = 100, Gold = 10000, GemF = 100, GemP, Medal, Fp, MaxUnit = 100;
        public long RaidPoint, MaxDamage, RaidWins, InvitedBy, Invitees, SessionExpire, LoginAt;
        public string PassCode, Name, NameTextId = "", Comment = "", CommentTextId = "", PlayerId, Session = "";
        public Raid Raid;
        /// <summary>unit uid -> CommonUnitType tree.</summary>
        public readonly Dictionary<long, Dictionary<string, object>> Units = new Dictionary<long, Dictionary<string, object>>();
        /// <summary>Deck id ("1", "2" ...) -> CommonDeckType tree; mission id -> CommonQuestStatusType tree; item id -> count.</summary>
        public readonly Dictionary<string, object> Decks = new Dictionary<string, object>(), Quests = new Dictionary<string, object>(), Items = new Dictionary<string, object>();
        /// <summary>present id -> CommonPresentType tree.</summary>
        public readonly Dictionary<long, Dictionary<string, object>> Presents = new Dictionary<long, Dictionary<string, object>>();
        /// <summary>other user id -> 1 request sent, 2 request received, 3 friends.</summary>
        public readonly Dictionary<long, int> Friends = new Dictionary<long, int>();
        public readonly HashSet<long> Locked = new HashSet<long>();
        /// <summary>CommonSerialCodeHistoryType, CommonGemHistoryType and CommonRaidbossLogType trees, oldest first.</summary>
        public readonly List<Dictionary<string, object>> Serials = new List<Dictionary<string, object>>(), Gems = new List<Dictionary<string, object>>(), RaidLogs = new List<Dictionary<string, object>>();
    }

    /// <summary>A raid boss found by its owner; others see it once the owner asks for help.</summary>
    public sealed class Raid
    {
        public long OwnerId, Level, Hp, LimitTime;
        public string MissionId;
        public bool HelpRequested;
    }

    /// <summary>
    /// Accounts, sessions and codes. Every public member locks Sync, as the server does around a
    /// whole request, so tests may read and change it while the server runs.
    /// </summary>
    public sealed class Store
    {
        public readonly object Sync = new object();
        /// <summary>
        /// The game's NG word table (Ng_Word.json, copied beside the stand-in): category (1 every text, 2 names only) and word.
        /// Text containing a word that applies (case-insensitive) is refused by user/validate_input, modify_name and modify_comment.
        /// </summary>
        public readonly List<(long Category, string Text)> NgWords = JsonDocument.Parse(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Ng_Word.json"))).RootElement
            .GetProperty("Ng_Word").EnumerateObject().Select(w => (w.Value.GetProperty("category").GetInt64(), w.Value.GetProperty("text").GetString())).ToList();
        /// <summary>A present of a tank part the player already holds becomes items: part id -> (item id, count per part).</summary>
        public readonly Dictionary<string, (string Id, long Num)> PartsConversions = new Dictionary<string, (string Id, long Num)> { ["parts_001"] = ("item_001", 3) };
        public long AssetVersion = 1, RaidId = 2, RankingState = 1, EncountCost = 100, FriendMax = 30, ApMax = 100;
        public string RaidMission = "raid_001";
        /// <summary>When the store was made; the raid schedules are laid out around it.</summary>
        public readonly long Started = Now;
        /// <summary>Serial code -> reward (item id, count); each user may use a code once.</summary>
        public readonly Dictionary<string, (string Id, long Num)> SerialCodes = new Dictionary<string, (string Id, long Num)>
        {
            ["SERIAL1"] = ("gem", 100), ["SERIAL2"] = ("gold", 5000), ["SERIAL3"] = ("soldier01_001_01", 1), ["SERIAL4"] = ("item_001", 2),
        };
        readonly Dictionary<long, Account> users = new Dictionary<long, Account>();
        readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        /// <summary>Hand-off code -> (account, expiry).</summary>
        readonly Dictionary<string, (Account A, long Until)> handoffs = new Dictionary<string, (Account A, long Until)>();
        long lastUser, lastUnit, lastPresent;

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>Shows unix seconds as the game does, in Japan time.</summary>
        public static string Text(long unix) => DateTimeOffset.FromUnixTimeSeconds(unix).ToOffset(TimeSpan.FromHours(9)).ToString("yyyy/MM/dd HH:mm:ss");

        public static string Random(int n, string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789")
        {
            var c = new char[n];
            for (int i = 0; i < n; i++)
            {
                c[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
            }
            return new string(c);
        }

        /// <summary>Builds a reply map from key/value pairs; ints become longs.</summary>
        public static Dictionary<string, object> D(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2)
            {
                d[(string)kv[i]] = kv[i + 1] is int n ? (long)n : kv[i + 1];
            }
            return d;
        }

        public List<Account> Accounts
        {
            get { lock (Sync) return users.Values.ToList(); }
        }

        public Account ByLoginId(long loginId)
        {
            lock (Sync) return users.Values.FirstOrDefault(a => a.LoginId == loginId);
        }

        public Account ByUserId(long userId)
        {
            lock (Sync) return users.TryGetValue(userId, out var a) ? a : null;
        }

        public Account ByName(string name)
        {
            lock (Sync) return users.Values.FirstOrDefault(a => a.Name == name);
        }

        /// <summary>A new account with a tank and a unit in each of decks 1 and 2, a tank part, and welcome presents (one more of that part among them).</summary>
        public Account Create(string name = null)
        {
            lock (Sync)
            {
                long id = ++lastUser;
                var a = new Account
                {
                    UserId = id, LoginId = 10000000 + id * 7919, PassCode = Random(16),
                    Name = name ?? "Player" + id, PlayerId = (100000000 + id * 48271 % 900000000).ToString(), InviteCode = 700000 + id, LoginAt = Now,
                };
                users[id] = a;
                a.MainUnitUid = (long)AddUnit(a, "soldier01_001_01")["unit_id"];
                a.Decks["1"] = D("deck_id", 1, "name", "Deck 1", "tank_id", "", "tank_base", "tank_01", "tank_armor", "", "tank_option", "",
                    "unit_ids", D("0", a.MainUnitUid));
                a.Decks["2"] = D("deck_id", 2, "name", "Deck 2", "tank_id", "", "tank_base", "tank_02", "tank_armor", "", "tank_option", "",
                    "unit_ids", D("0", AddUnit(a, "soldier_02")["unit_id"]));
                AddPresent(a, "gem", 50, "Welcome");
                a.Items["parts_001"] = 1L;
                AddPresent(a, "parts_001", 1, "Welcome");
                return a;
            }
        }

        /// <summary>Starts a new session for the account (ending its last one) and returns its id.</summary>
        public string Login(Account a)
        {
            lock (Sync)
            {
                sessions.Remove(a.Session);
                a.Session = Random(32, "0123456789abcdef");
                a.LoginAt = Now;
                a.SessionExpire = a.LoginAt + 86400;
                sessions[a.Session] = a;
                return a.Session;
            }
        }

        /// <summary>The account of a live session, or null; a use extends the session by a day.</summary>
        public Account BySession(string session)
        {
            lock (Sync)
            {
                if (string.IsNullOrEmpty(session) || !sessions.TryGetValue(session, out var a) || a.SessionExpire < Now)
                {
                    return null;
                }
                a.SessionExpire = Now + 86400;
                return a;
            }
        }

        public string NewHandoff(Account a, long until)
        {
            lock (Sync)
            {
                string code = Random(10);
                handoffs[code] = (a, until);
                return code;
            }
        }

        /// <summary>The account a live hand-off code leads to (the code is used up), or null; a given player id must match.</summary>
        public Account UseHandoff(string code, string playerId)
        {
            lock (Sync)
            {
                if (code == null || !handoffs.TryGetValue(code, out var h) || h.Until < Now || (playerId != null && playerId != h.A.PlayerId))
                {
                    return null;
                }
                handoffs.Remove(code);
                return h.A;
            }
        }

        public Dictionary<string, object> AddUnit(Account a, string master)
        {
            lock (Sync)
            {
                long uid = ++lastUnit;
                var u = D("unit_id", uid, "master_unit_id", master, "level", 1, "exp", 0, "max_level", 40, "hp", 100, "atk", 10,
                    "aspd", 1, "flee", 0, "normal_def", 0, "skill_def", 0, "tank_def", 0, "bonus_param", D(), "skill_id", "",
                    "skill_level", 1, "skill_cost", 0, "love_rank", 0, "affection_point", 0, "affection_time", 0, "locked", 0,
                    "is_new", 1, "immortal", false);
                a.Units[uid] = u;
                return u;
            }
        }

        public void AddPresent(Account a, string itemId, long num, string message)
        {
            lock (Sync)
            {
                long id = ++lastPresent;
                a.Presents[id] = D("id", id, "user_id", a.UserId, "sender_user_id", 0, "item_id", itemId, "num", num, "level", 1,
                    "skill_level", 1, "message_id", "", "message", message, "created_at", Text(Now));
            }
        }

        /// <summary>
        /// Gives an item: "gem", "gold", "ap", "fp", "medal" go to resources, ids starting with
        /// "soldier" are units (added to units when given), anything else is an item count.
        /// </summary>
        public void Give(Account a, string id, long num, Dictionary<string, object> units = null)
        {
            lock (Sync)
            {
                switch (id)
                {
                    case "gem": GemChange(a, num); break;
                    case "gold": a.Gold += num; break;
                    case "ap": a.Ap += num; break;
                    case "fp": a.Fp += num; break;
                    case "medal": a.Medal += num; break;
                    default:
                        if (id.StartsWith("soldier"))
                        {
                            for (long i = 0; i < num; i++)
                            {
                                var u = AddUnit(a, id);
                                if (units != null)
                                {
                                    units[u["unit_id"].ToString()] = u;
                                }
                            }
                        }
                        else
                        {
                            a.Items[id] = (a.Items.TryGetValue(id, out var n) ? (long)n : 0) + num;
                        }
                        break;
                }
            }
        }

        /// <summary>Adds free gems (delta &gt; 0) or spends free then paid ones; false when too few. Writes the history.</summary>
        public bool GemChange(Account a, long delta)
        {
            lock (Sync)
            {
                if (delta < 0 && a.GemF + a.GemP < -delta)
                {
                    return false;
                }
                long free = Math.Min(a.GemF, Math.Max(0, -delta));
                a.GemF += delta > 0 ? delta : -free;
                a.GemP -= delta < 0 ? -delta - free : 0;
                a.Gems.Add(D("state", delta >= 0 ? 0 : 1, "num", Math.Abs(delta), "time", Text(Now)));
                return true;
            }
        }

        /// <summary>Drops the raid when its time is up; true when the account has a live raid.</summary>
        public bool RaidAlive(Account a)
        {
            lock (Sync)
            {
                if (a.Raid != null && a.Raid.LimitTime < Now)
                {
                    a.Raid = null;
                }
                return a.Raid != null;
            }
        }
    }
}
