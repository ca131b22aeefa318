// Stand-in for the game's server (the real one is not here): stages, pre-run items and the start of a run.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>A stage: stage 1 is open from the start, the others open by a run's score or for silver.</summary>
        public class StageDef { public int Id; public int Score; public int Silver; }

        public static readonly StageDef[] StageDefs =
        {
            new StageDef { Id = 1 },
            new StageDef { Id = 2, Score = 5000, Silver = 3000 },
            new StageDef { Id = 3, Score = 20000, Silver = 8000 },
        };

        /// <summary>Pre-run items (ids 414-416 are used one each at the start of a run; 417 is a random bonus taken at once).</summary>
        public static readonly Pack[] PrewarItems =
        {
            new Pack { Id = 414, Name = "Head Start", Dsrp = "Start the run with a sprint.", CostSilver = 300 },
            new Pack { Id = 415, Name = "Final Dash", Dsrp = "One last sprint when the run ends.", CostSilver = 300 },
            new Pack { Id = 416, Name = "Extra Heart", Dsrp = "Start the run with more HP.", CostSilver = 200 },
            new Pack { Id = 417, Name = "Mystery Box", Dsrp = "A random bonus for the next run.", CostSilver = 500 },
        };

        public const int ChestOdds = 20;    // one in n
        public const int BeerOdds = 10;

        private JsonObject StageRoute(Player p, string route, JsonObject body)
        {
            switch (route)
            {
                case "fight.copyHandler.getList": return Ok(StageListJson(p));
                case "fight.copyHandler.unlock": return StageUnlock(p, body);
                case "shop.shopHandler.getPrewarList": return Ok(PrewarListJson(p));
                case "fight.fightHandler.start": return FightStart(p, body);
                case "plan.planHandler.actionEnd": return Ok(new JsonObject { ["next"] = NextActionTime(p), ["act_now"] = p.Action });
            }
            return null;
        }

        /// <summary>The time the next energy point comes (rounded up to the second), 0 when energy is full.</summary>
        private int NextActionTime(Player p)
        {
            return p.Action >= MaxAction ? 0 : (int)Math.Ceiling(new DateTimeOffset(p.ActionNext).ToUnixTimeMilliseconds() / 1000.0);
        }

        /// <summary>fight.copyHandler.getList: every stage; a locked one with its condition and silver price.</summary>
        public JsonArray StageListJson(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (StageDef s in StageDefs)
            {
                bool open = p.Stages.Contains(s.Id);
                list.Add(new JsonObject
                {
                    ["id"] = s.Id,
                    ["condition_dsrp"] = open ? "" : "Score " + s.Score + " in one run, or unlock it now.",
                    ["condition_num"] = open ? 0 : s.Score,
                    ["condition_now"] = open ? 0 : Math.Min(p.Score, s.Score),
                    ["silver"] = open ? 0 : s.Silver,
                });
            }
            return list;
        }

        /// <summary>fight.copyHandler.unlock {stage, pay}: opens a locked stage for its silver price.</summary>
        private JsonObject StageUnlock(Player p, JsonObject body)
        {
            StageDef s = Array.Find(StageDefs, d => d.Id == GetInt(body, "stage", -1));
            if (s == null)
                return Refuse(500, "There is no such stage.");
            if (p.Stages.Contains(s.Id))
                return Refuse(500, "This stage is already unlocked.");
            if (p.Silver < s.Silver)
                return Refuse(500, "Not enough silver.");
            p.Silver -= s.Silver;
            p.Stages.Add(s.Id);
            return Ok(new JsonObject { ["player"] = PlayerJson(p) });
        }

        /// <summary>shop.shopHandler.getPrewarList: the pre-run items with the count the player has.</summary>
        public JsonArray PrewarListJson(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (Pack item in PrewarItems)
            {
                int num;
                p.Items.TryGetValue(item.Id, out num);
                list.Add(new JsonObject { ["id"] = item.Id, ["name"] = item.Name, ["dsrp"] = item.Dsrp, ["lv"] = 1, ["cost_silver"] = item.CostSilver, ["num"] = num });
            }
            return list;
        }

        /// <summary>shop.shopHandler.buy with prewar 1: one pre-run item for silver (the random bonus is not kept).</summary>
        private JsonObject PrewarBuy(Player p, int id, int payType)
        {
            Pack item = Array.Find(PrewarItems, i => i.Id == id);
            if (item == null)
                return Refuse(500, "There is no pre-run item " + id + ".");
            if (payType != 0 || p.Silver < item.CostSilver)
                return Refuse(500, "Not enough silver.");
            p.Silver -= item.CostSilver;
            if (id != 417)
                Credit(p, id, 1);
            return Ok(new JsonObject { ["player"] = PlayerJson(p) });
        }

        /// <summary>
        /// fight.fightHandler.start {role_id, copy_id, prop_list {item id: count}}: spends one energy
        /// (code 2005 when there is none) and the items, and answers the role's stats for the run,
        /// the odds, and when the next energy point and full energy come.
        /// </summary>
        private JsonObject FightStart(Player p, JsonObject body)
        {
            int type;
            OwnedRole role = FindOwnedRole(p, GetInt(body, "role_id", -1), out type);
            if (role == null)
                return Refuse(500, "This character is locked. Unlock it first!");
            if (!p.Stages.Contains(GetInt(body, "copy_id", -1)))
                return Refuse(500, "This stage is locked.");
            if (p.Action <= 0)
                return Refuse(2005, "Not enough energy.");
            JsonObject props = body == null ? null : body["prop_list"] as JsonObject;
            Dictionary<int, int> use = new Dictionary<int, int>();
            foreach (KeyValuePair<string, JsonNode> kv in props ?? new JsonObject())
            {
                int id = int.Parse(kv.Key), num = GetInt(props, kv.Key, 0), have;
                p.Items.TryGetValue(id, out have);
                if (num <= 0 || have < num)
                    return Refuse(500, "You do not have that item.");
                use[id] = num;
            }
            foreach (KeyValuePair<int, int> kv in use)
                p.Items[kv.Key] -= kv.Value;
            p.Action--;
            JsonObject result = RoleInfoJson(type, role.Lv, false);
            result["config"] = new JsonObject { ["chest"] = ChestOdds, ["beer"] = BeerOdds };
            result["action_next"] = NextActionTime(p);
            result["action_final"] = NextActionTime(p) == 0 ? 0 : NextActionTime(p) + (MaxAction - p.Action - 1) * ActionRecoverySeconds;
            return Ok(result);
        }
    }
}
