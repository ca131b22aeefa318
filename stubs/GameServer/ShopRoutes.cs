// Stand-in for the game's server (the real one is not here): the shop and the premium gift bag.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>A pack sold for silver or diamonds: it credits Amount of GiveId (101 energy, 201 silver).</summary>
        public class Pack { public int Id; public string Name; public string Dsrp; public int CostSilver; public int CostEmoney; public int GiveId; public int Amount; }

        /// <summary>Energy packs (the shop's "actions").</summary>
        public static readonly Pack[] ActionPacks =
        {
            new Pack { Id = 101, Name = "Energy", Dsrp = "1 energy.", CostEmoney = 5, GiveId = 101, Amount = 1 },
            new Pack { Id = 102, Name = "Energy Pack", Dsrp = "5 energy.", CostEmoney = 20, GiveId = 101, Amount = 5 },
            new Pack { Id = 103, Name = "Energy Crate", Dsrp = "10 energy.", CostSilver = 3000, GiveId = 101, Amount = 10 },
        };

        /// <summary>Silver packs; the client sends 201-203 to phone billing, the others are bought with diamonds.</summary>
        public static readonly Pack[] SilverPacks =
        {
            new Pack { Id = 201, Name = "Silver", Dsrp = "2000 silver.", CostEmoney = 20, GiveId = 201, Amount = 2000 },
            new Pack { Id = 202, Name = "Silver Pile", Dsrp = "6500 silver.", CostEmoney = 60, GiveId = 201, Amount = 6500 },
            new Pack { Id = 203, Name = "Silver Chest", Dsrp = "20000 silver.", CostEmoney = 180, GiveId = 201, Amount = 20000 },
            new Pack { Id = 204, Name = "Silver Sack", Dsrp = "10000 silver.", CostEmoney = 10, GiveId = 201, Amount = 10000 },
            new Pack { Id = 205, Name = "Silver Vault", Dsrp = "50000 silver.", CostEmoney = 45, GiveId = 201, Amount = 50000 },
        };

        /// <summary>Props upgraded in the shop, from level 1 to PropMaxLv, each level costing PropLvCost x level in silver.</summary>
        public static readonly int[] Props = { 401, 402, 403, 406 };
        public static readonly string[] PropNames = { "Magnet", "Sprint", "Double Score", "Shield" };
        public const int PropMaxLv = 10;
        public const int PropLvCost = 500;

        /// <summary>The premium gift bag: [top-up, bonus diamonds] and its rewards (see the reward lists above, then id/count pairs).</summary>
        public static readonly int[] GiftAdditions = { 6, 60 };
        public static readonly int[] GiftRewards = { 500, 20000, 60, 5, 401, 3, 406, 2 };

        public int PropLevel(Player p, int id)
        {
            int lv;
            return p.PropLv.TryGetValue(id, out lv) ? lv : 1;
        }

        private static JsonObject PackJson(Pack pack)
        {
            return new JsonObject { ["id"] = pack.Id, ["name"] = pack.Name, ["dsrp"] = pack.Dsrp, ["cost_silver"] = pack.CostSilver, ["cost_emoney"] = pack.CostEmoney };
        }

        /// <summary>shop.shopHandler.getList: the packs, and the props with the player's levels and next upgrade price.</summary>
        public JsonObject ShopJson(Player p)
        {
            JsonArray actions = new JsonArray(), silvers = new JsonArray(), props = new JsonArray();
            foreach (Pack pack in ActionPacks)
                actions.Add(PackJson(pack));
            foreach (Pack pack in SilverPacks)
                silvers.Add(PackJson(pack));
            for (int i = 0; i < Props.Length; i++)
            {
                int lv = PropLevel(p, Props[i]);
                props.Add(new JsonObject
                {
                    ["id"] = Props[i], ["name"] = PropNames[i], ["dsrp"] = PropNames[i] + " lasts longer with each level.",
                    ["lv"] = lv, ["cost_silver"] = PropLvCost * lv, ["cost_emoney"] = 0,
                });
            }
            return new JsonObject { ["actions"] = actions, ["silvers"] = silvers, ["props"] = props };
        }

        /// <summary>
        /// shop.shopHandler.buy {good_id, pay_type (0 silver, 1 diamonds), prop_lv, prewar}: a pack takes its
        /// price and credits its amount; a prop at level prop_lv goes up one level for silver; with prewar 1
        /// a pre-run item is bought (StageRoutes).
        /// </summary>
        private JsonObject ShopBuy(Player p, JsonObject body)
        {
            int id = GetInt(body, "good_id", 0);
            int payType = GetInt(body, "pay_type", -1);
            foreach (Pack pack in ActionPacks)
                if (pack.Id == id) return BuyPack(p, pack, payType);
            foreach (Pack pack in SilverPacks)
                if (pack.Id == id) return BuyPack(p, pack, payType);
            if (GetInt(body, "prewar", 0) != 0)
                return PrewarBuy(p, id, payType);
            int index = System.Array.IndexOf(Props, id);
            if (index < 0)
                return Refuse(500, "There is no good " + id + " in the shop.");
            int lv = PropLevel(p, id);
            if (GetInt(body, "prop_lv", -1) != lv)
                return Refuse(500, "The level has changed: open the shop again.");
            if (lv >= PropMaxLv)
                return Refuse(500, PropNames[index] + " is already at max level.");
            if (payType != 0 || p.Silver < PropLvCost * lv)
                return Refuse(500, "Not enough silver.");
            p.Silver -= PropLvCost * lv;
            p.PropLv[id] = lv + 1;
            return Ok(new JsonObject { ["player"] = PlayerJson(p) });
        }

        private JsonObject BuyPack(Player p, Pack pack, int payType)
        {
            if (payType == 0 && pack.CostSilver > 0)
            {
                if (p.Silver < pack.CostSilver)
                    return Refuse(500, "Not enough silver.");
                p.Silver -= pack.CostSilver;
            }
            else if (payType == 1 && pack.CostEmoney > 0)
            {
                if (p.Emoney < pack.CostEmoney)
                    return Refuse(500, "Not enough diamonds.");
                p.Emoney -= pack.CostEmoney;
            }
            else
                return Refuse(500, pack.Name + " is not sold for that currency.");
            Credit(p, pack.GiveId, pack.Amount);
            return Ok(new JsonObject { ["player"] = PlayerJson(p) });
        }

        /// <summary>user.playerHandler.rechargeGift: what the premium gift bag holds (it is bought through billing only).</summary>
        public JsonObject RechargeGiftJson()
        {
            return new JsonObject { ["additions"] = IntArray(GiftAdditions), ["rewards"] = IntArray(GiftRewards) };
        }
    }
}
