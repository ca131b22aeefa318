// Stand-in for the game's server (the real one is not here): the players' state and the routes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The game's rules as the client's screens imply them, kept small. Every reply is computed
    /// from the request and the player's state. Success: "code" 200 and "msg" = SuccessText (the
    /// client's language text 100024); refusal: another code, a readable reason and an empty "result".
    /// Reward lists hold six numbers: [0] exp (id 100), [1] silver (id 201), [2] diamonds (id 301),
    /// [3] energy (id 101), [4] an item id, [5] that item's count.
    /// </summary>
    public partial class Game
    {
        /// <summary>The client's language text 100024, the success text.</summary>
        public const string SuccessText = "Success";

        public const int StartSilver = 5000;
        public const int StartEmoney = 50;
        public const int MaxAction = 10;                // energy cap
        public const int ActionRecoverySeconds = 600;   // one energy point per 10 minutes
        public const int StartPlayerId = 10001;

        /// <summary>A playable character type and how it is described and unlocked.</summary>
        public class RoleType
        {
            public int Type;
            public string Name;
            public string SkillName;
            public string SkillDesp;
            public int UnlockEmoney;        // diamonds to unlock
            public int UnlockScore;         // a best score that unlocks it for free
        }

        public static readonly RoleType[] RoleTypes =
        {
            new RoleType { Type = 1, Name = "Rocky", SkillName = "Power Chord", SkillDesp = "Sprints ahead for a few seconds, smashing what is in the way.", UnlockEmoney = 60, UnlockScore = 10000 },
            new RoleType { Type = 5, Name = "Melody", SkillName = "High Note", SkillDesp = "Doubles the coins picked up for a few seconds.", UnlockEmoney = 60, UnlockScore = 20000 },
            new RoleType { Type = 6, Name = "Bass", SkillName = "Deep Groove", SkillDesp = "Pulls nearby coins in for a few seconds.", UnlockEmoney = 60, UnlockScore = 30000 },
        };

        /// <summary>Sign-in reward by day 1..7: item id (201 silver, 301 diamonds) and amount.</summary>
        public static readonly int[,] SignInRewards =
        {
            { 201, 1000 }, { 301, 5 }, { 201, 2000 }, { 301, 10 }, { 201, 3000 }, { 301, 15 }, { 301, 20 },
        };

        public class TaskDef { public int Id; public int Type; public int Aim; public string Title; public int[] Rewards; }

        public static readonly TaskDef[] DayTasks =
        {
            new TaskDef { Id = 1, Type = 1, Aim = 3, Title = "Finish 3 runs", Rewards = new[] { 0, 500, 0, 0, 0, 0 } },
            new TaskDef { Id = 2, Type = 2, Aim = 500, Title = "Collect 500 coins in one run", Rewards = new[] { 0, 1000, 0, 0, 0, 0 } },
            new TaskDef { Id = 3, Type = 6, Aim = 2000, Title = "Run 2000 m in one run", Rewards = new[] { 0, 0, 5, 0, 0, 0 } },
            new TaskDef { Id = 4, Type = 10, Aim = 1, Title = "Buy or upgrade something in the shop", Rewards = new[] { 0, 300, 0, 0, 0, 0 } },
            new TaskDef { Id = 5, Type = 1, Aim = 5, Title = "Finish 5 runs", Rewards = new[] { 0, 0, 3, 0, 0, 0 } },
        };

        public class AchieveDef { public int Id; public string Name; public int Aim; public int[] Rewards; }

        public static readonly AchieveDef[] Achievements =
        {
            new AchieveDef { Id = 1, Name = "First run", Aim = 1, Rewards = new[] { 0, 0, 10, 0, 0, 0 } },
            new AchieveDef { Id = 2, Name = "High scorer", Aim = 10000, Rewards = new[] { 0, 2000, 0, 0, 0, 0 } },
            new AchieveDef { Id = 3, Name = "First purchase", Aim = 1, Rewards = new[] { 0, 0, 10, 0, 0, 0 } },
        };

        public class ExchangeStep { public int Step; public int Num; public int[] Rewards; }

        public const int ExchangeTotal = 100;

        public static readonly ExchangeStep[] ExchangeSteps =
        {
            new ExchangeStep { Step = 1, Num = 1, Rewards = new[] { 0, 0, 0, 5, 0, 0 } },
            new ExchangeStep { Step = 2, Num = 20, Rewards = new[] { 0, 20000, 0, 0, 0, 0 } },
            new ExchangeStep { Step = 3, Num = 40, Rewards = new[] { 0, 0, 20, 0, 0, 0 } },
            new ExchangeStep { Step = 4, Num = 70, Rewards = new[] { 0, 0, 0, 0, 401, 3 } },
            new ExchangeStep { Step = 5, Num = 100, Rewards = new[] { 0, 50000, 0, 0, 0, 0 } },
        };

        public static readonly int[] Stages = { 1, 2, 3 };

        private readonly object m_lock = new object();
        private readonly Dictionary<string, Player> m_byDevId = new Dictionary<string, Player>();
        private int m_nextPlayerId = StartPlayerId;
        private int m_nextRoleId = 1001;   // apart from the role types, which getInfo also takes

        /// <summary>The time the server goes by (tests may replace it).</summary>
        public Func<DateTime> Now = delegate() { return DateTime.Now; };

        /// <summary>Routes the server refuses, as a busy server would (tests may fill it).</summary>
        public readonly HashSet<string> Refused = new HashSet<string>();

        public Player FindPlayer(string devId)
        {
            lock (m_lock)
            {
                Player p;
                m_byDevId.TryGetValue(devId, out p);
                return p;
            }
        }

        /// <summary>Answers one request. The body may be null.</summary>
        public JsonObject Handle(Session session, string route, JsonObject body)
        {
            lock (m_lock)
            {
                if (route == "connector.entryHandler.entry")
                    return Entry(session, body);
                JsonObject lottery = LotteryRoute(route, body);
                if (lottery != null)
                    return lottery;
                if (session.Player == null)
                    return Refuse(500, "Not logged in: enter the game first.");
                if (Refused.Contains(route))
                    return Refuse(500, "The server is busy, try again later.");
                Player p = session.Player;
                RefreshAction(p);
                JsonObject stage = StageRoute(p, route, body);
                if (stage != null)
                    return stage;
                switch (route)
                {
                    case "user.playerHandler.getInfo": return Ok(new JsonObject { ["player"] = PlayerJson(p) });
                    case "fight.fightHandler.end": return FightEnd(p, body);
                    case "user.tutorialHandler.getStep": return Ok(TutorialJson(p));
                    case "user.tutorialHandler.finish": return FinishTutorial(p);
                    case "user.tutorialHandler.avoid": return AvoidTutorial(p);
                    case "entity.roleHandler.setDefault": return SetDefaultRole(p, body);
                    case "entity.roleHandler.getList": return Ok(RolesJson(p));
                    case "mail.mailHandler.getList": return Ok(MailListJson(p));
                    case "task.taskHandler.getDayList": return Ok(TaskJson(p));
                    case "achieve.achieveHandler.getList": return Ok(AchieveJson(p));
                    case "entity.exchangeHandler.getInfo": return Ok(ExchangeJson(p));
                    case "task.taskHandler.reward": return TaskReward(p, body);
                    case "achieve.achieveHandler.reward": return AchieveReward(p, body);
                    case "entity.exchangeHandler.reward": return ExchangeReward(p);
                    case "user.tutorialHandler.recordActivity": return RecordActivity(p);
                    case "shop.shopHandler.getList": return Ok(ShopJson(p));
                    case "shop.shopHandler.buy": return CountPurchase(p, ShopBuy(p, body));
                    case "user.playerHandler.rechargeGift": return Ok(RechargeGiftJson());
                    case "mail.mailHandler.get": return GetMail(p, body);
                    case "mail.mailHandler.reward": return MailReward(p, body);
                    case "rank.rankHandler.getList": return Ok(RankJson(p));
                    case "rank.rankHandler.setName": return SetRankName(p, body);
                    case "rank.rankHandler.reward": return RankReward(p);
                    case "entity.roleHandler.getInfo": return RoleInfo(p, body);
                    case "entity.roleHandler.upgrade": return RoleUpgrade(p, body);
                    case "entity.roleHandler.unlock": return RoleUnlock(p, body);
                    case "entity.clothesHandler.getInfo": return OutfitList(p, body);
                    case "entity.clothesHandler.select": return OutfitSelect(p, body);
                    case "entity.clothesHandler.unlock": return OutfitUnlock(p, body);
                    case "entity.vehicleHandler.getList": return VehicleList(p);
                    case "entity.vehicleHandler.upgrade": return VehicleUpgrade(p, body);
                    case "entity.vehicleHandler.unlock": return VehicleUnlock(p, body);
                    case "entity.vehicleHandler.select": return VehicleSelect(p, body);
                    case "user.tutorialHandler.recordVehicle": return RecordVehicle(p);
                    case "user.playerHandler.payIOS": return Refuse(500, "Payment is not available: nothing was charged.");
                }
                return Refuse(500, "Unknown route: " + route);
            }
        }

        // ---------------------------------------------------------------- replies

        public static JsonObject Ok(JsonNode result)
        {
            JsonObject reply = new JsonObject { ["code"] = 200, ["msg"] = SuccessText };
            if (result != null)
                reply["result"] = result;
            return reply;
        }

        public static JsonObject Refuse(int code, string reason)
        {
            return new JsonObject { ["code"] = code, ["msg"] = reason, ["result"] = new JsonObject() };
        }

        private static string GetString(JsonObject body, string key)
        {
            if (body == null || body[key] == null)
                return null;
            JsonValue value = body[key] as JsonValue;
            string s;
            if (value != null && value.TryGetValue(out s))
                return s;
            return body[key].ToJsonString();
        }

        private static int GetInt(JsonObject body, string key, int fallback)
        {
            if (body == null)
                return fallback;
            JsonValue value = body[key] as JsonValue;
            if (value == null)
                return fallback;
            int i;
            if (value.TryGetValue(out i))
                return i;
            string s;
            if (value.TryGetValue(out s) && int.TryParse(s, out i))
                return i;
            return fallback;
        }

        private int Timestamp(DateTime time)
        {
            return (int)new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        private static JsonArray IntArray(int[] values)
        {
            JsonArray array = new JsonArray();
            foreach (int v in values)
                array.Add(v);
            return array;
        }

        // ---------------------------------------------------------------- routes

        /// <summary>
        /// connector.entryHandler.entry {dev_id}: finds or makes the player, binds the connection,
        /// signs in the day's sign-in and answers the whole state.
        /// </summary>
        private JsonObject Entry(Session session, JsonObject body)
        {
            string devId = GetString(body, "dev_id");
            if (string.IsNullOrEmpty(devId))
                return Refuse(500, "No device id.");
            Player p;
            if (!m_byDevId.TryGetValue(devId, out p))
            {
                p = new Player(m_nextPlayerId++, devId, Now());
                m_byDevId[devId] = p;
            }
            session.Player = p;
            RefreshAction(p);
            int signNum = SignIn(p);

            JsonObject result = new JsonObject
            {
                ["player"] = PlayerJson(p),
                ["roles"] = RolesJson(p),
                ["sign"] = new JsonObject { ["num"] = signNum },
                ["action"] = p.Action >= MaxAction ? 0 : Timestamp(p.ActionNext),
                ["task"] = TaskJson(p),
                ["rank"] = RankJson(p),
                ["vehicle"] = VehicleInUseJson(p),
                ["copy"] = StagesJson(),
                ["user"] = new JsonObject { ["id"] = p.Id, ["dev_id"] = p.DevId },
            };
            return Ok(result);
        }

        /// <summary>
        /// The day's sign-in: the first entry of a new day moves to the next day of the 7-day
        /// round and credits its reward. Answers that day (1..7), or 0 when already signed today.
        /// </summary>
        private int SignIn(Player p)
        {
            DateTime today = Now().Date;
            if (p.LastSignDate == today)
                return 0;
            p.LastSignDate = today;
            p.SignDay = p.SignDay % 7 + 1;
            int id = SignInRewards[p.SignDay - 1, 0];
            int amount = SignInRewards[p.SignDay - 1, 1];
            Credit(p, id, amount);
            return p.SignDay;
        }

        private void Credit(Player p, int id, int amount)
        {
            if (id == 100) p.Exp += amount;
            else if (id == 201) p.Silver += amount;
            else if (id == 301) p.Emoney += amount;
            else if (id == 101) p.Action += amount;
            else if (id > 0)
            {
                int have;
                p.Items.TryGetValue(id, out have);
                p.Items[id] = have + amount;
            }
        }

        /// <summary>Energy comes back one point per ActionRecoverySeconds up to MaxAction.</summary>
        private void RefreshAction(Player p)
        {
            DateTime now = Now();
            if (p.Action >= MaxAction)
            {
                p.ActionNext = now.AddSeconds(ActionRecoverySeconds);
                return;
            }
            while (p.Action < MaxAction && now >= p.ActionNext)
            {
                p.Action++;
                p.ActionNext = p.ActionNext.AddSeconds(ActionRecoverySeconds);
            }
        }

        /// <summary>user.tutorialHandler.finish: the tutorial moves one step on.</summary>
        private JsonObject FinishTutorial(Player p)
        {
            p.TutorialStep++;
            return Ok(TutorialJson(p));
        }

        /// <summary>
        /// entity.roleHandler.setDefault {type}: makes that role the default. The first pick of a
        /// player with no role yet unlocks it; a locked role is refused otherwise.
        /// </summary>
        private JsonObject SetDefaultRole(Player p, JsonObject body)
        {
            int type = GetInt(body, "type", -1);
            RoleType def = FindRoleType(type);
            if (def == null)
                return Refuse(500, "There is no role of type " + type + ".");
            if (!p.Roles.ContainsKey(type))
            {
                if (p.Roles.Count > 0)
                    return Refuse(500, "This role is locked.");
                UnlockRole(p, type);
            }
            p.DefaultRole = type;
            return Ok(RoleJson(p, def));
        }

        private void UnlockRole(Player p, int type)
        {
            p.Roles[type] = new OwnedRole { Id = m_nextRoleId++, Lv = 1, Tex = type * 100 };
        }

        public static RoleType FindRoleType(int type)
        {
            foreach (RoleType def in RoleTypes)
            {
                if (def.Type == type)
                    return def;
            }
            return null;
        }

        // ---------------------------------------------------------------- state as JSON

        public JsonObject PlayerJson(Player p)
        {
            return new JsonObject
            {
                ["id"] = p.Id,
                ["lv"] = p.Lv,
                ["exp"] = p.Exp,
                ["silver"] = p.Silver,
                ["emoney"] = p.Emoney,
                ["action"] = p.Action,
                ["score"] = p.Score,
                ["gift"] = p.Gift,
            };
        }

        public JsonObject TutorialJson(Player p)
        {
            return new JsonObject
            {
                ["step"] = p.TutorialStep,
                ["activity"] = p.TutorialActivity,
                ["vehicle"] = p.TutorialVehicle,
            };
        }

        /// <summary>One role: the type's description, and the player's level and outfit once unlocked.</summary>
        public JsonObject RoleJson(Player p, RoleType def)
        {
            OwnedRole owned;
            bool unlocked = p.Roles.TryGetValue(def.Type, out owned);
            return new JsonObject
            {
                ["id"] = unlocked ? owned.Id : 0,
                ["type"] = def.Type,
                ["lv"] = unlocked ? owned.Lv : 1,
                ["tex"] = unlocked ? owned.Tex : def.Type * 100,
                ["lock"] = unlocked ? 0 : 1,
                ["emoney"] = def.UnlockEmoney,
                ["silver"] = RoleCost(unlocked ? owned.Lv : 1),
                ["name"] = def.Name,
                ["skill_name"] = def.SkillName,
                ["skill_desp"] = def.SkillDesp,
                ["condition_type"] = "score",
                ["condition_dsrp"] = "Score " + def.UnlockScore + " in one run to unlock " + def.Name + ".",
                ["condition_num"] = def.UnlockScore,
                ["condition_num_now"] = Math.Min(p.Score, def.UnlockScore),
                ["condition_num2"] = 0,
                ["condition_num_now2"] = 0,
            };
        }

        public JsonArray RolesJson(Player p)
        {
            JsonArray roles = new JsonArray();
            foreach (RoleType def in RoleTypes)
                roles.Add(RoleJson(p, def));
            return roles;
        }

        public JsonArray MailListJson(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (Mail mail in p.Mails)
            {
                list.Add(new JsonObject
                {
                    ["id"] = mail.Id,
                    ["title"] = mail.Title,
                    ["read"] = mail.Read ? 1 : 0,
                    ["reward"] = HasRewards(mail.Rewards) && !mail.Claimed ? 1 : 0,
                    ["deltime"] = Timestamp(mail.DelTime),
                });
            }
            return list;
        }

        private static bool HasRewards(int[] rewards)
        {
            foreach (int r in rewards)
            {
                if (r > 0)
                    return true;
            }
            return false;
        }

        /// <summary>The day's tasks not yet claimed: progress since the day began, and how many were claimed.</summary>
        public JsonObject TaskJson(Player p)
        {
            ResetDay(p);
            JsonArray list = new JsonArray();
            foreach (TaskDef def in Tasks(p))
            {
                if (p.TasksClaimed.Contains(def.Id))
                    continue;
                int now;
                p.TaskProgress.TryGetValue(def.Id, out now);
                list.Add(new JsonObject
                {
                    ["id"] = def.Id,
                    ["type"] = def.Type,
                    ["obj"] = 0,
                    ["aim"] = def.Aim,
                    ["now"] = Math.Min(now, def.Aim),
                    ["title"] = def.Title,
                    ["rewards"] = IntArray(def.Rewards),
                });
            }
            return new JsonObject { ["finish_count"] = p.TasksClaimed.Count, ["list"] = list };
        }

        private void ResetDay(Player p)
        {
            DateTime today = Now().Date;
            if (p.TaskDate == today)
                return;
            p.TaskDate = today;
            p.TaskProgress.Clear();
            p.TasksClaimed.Clear();
        }

        public JsonArray AchieveJson(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (AchieveDef def in Achievements)
            {
                if (p.AchievesClaimed.Contains(def.Id))
                    continue;
                int now = AchieveNow(p, def);
                list.Add(new JsonObject
                {
                    ["id"] = def.Id,
                    ["name"] = def.Name,
                    ["aim"] = def.Aim,
                    ["now"] = Math.Min(now, def.Aim),
                    ["rewards"] = IntArray(def.Rewards),
                });
            }
            return list;
        }

        public JsonObject ExchangeJson(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (ExchangeStep step in ExchangeSteps)
                list.Add(new JsonObject { ["step"] = step.Step, ["num"] = step.Num, ["rewards"] = IntArray(step.Rewards) });
            return new JsonObject
            {
                ["num"] = Math.Min(p.Collected, ExchangeTotal),
                ["total"] = ExchangeTotal,
                ["step"] = p.ExchangeStep,
                ["list"] = list,
            };
        }

        /// <summary>
        /// The leaderboard: "global" is the place by best score among all players; "inited" is 1
        /// once the player has a leaderboard name, and only then come "mine" and "list".
        /// </summary>
        public JsonObject RankJson(Player p)
        {
            int place = 1;
            foreach (Player other in m_byDevId.Values)
            {
                if (other != p && other.Score > p.Score)
                    place++;
            }
            JsonObject rank = new JsonObject
            {
                ["global"] = place,
                ["inited"] = string.IsNullOrEmpty(p.RankName) ? 0 : 1,
            };
            if (!string.IsNullOrEmpty(p.RankName))
            {
                List<Player> named = new List<Player>();
                foreach (Player other in m_byDevId.Values)
                {
                    if (!string.IsNullOrEmpty(other.RankName))
                        named.Add(other);
                }
                named.Sort(delegate(Player a, Player b) { return b.Score.CompareTo(a.Score); });
                JsonArray list = new JsonArray();
                for (int i = 0; i < named.Count; i++)
                {
                    JsonObject row = new JsonObject { ["rank"] = i + 1, ["score"] = named[i].Score, ["name"] = named[i].RankName };
                    if (i < RankTopRows)
                        list.Add(row);
                    if (named[i] == p)
                    {
                        rank["mine"] = new JsonObject
                        {
                            ["rank"] = i + 1,
                            ["score"] = p.Score,
                            ["name"] = p.RankName,
                            ["floor"] = p.RankFloor,
                            ["point"] = p.RankPoint,
                        };
                    }
                }
                rank["list"] = list;
            }
            return rank;
        }

        public JsonArray StagesJson()
        {
            JsonArray list = new JsonArray();
            foreach (int id in Stages)
                list.Add(new JsonObject { ["id"] = id });
            return list;
        }
    }
}
