// Stand-in for the game's server (the real one is not here): roles, outfits and vehicles.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class OwnedVehicle
    {
        public int Id;
        public int Lv;
    }

    public partial class Game
    {
        /// <summary>The role level cap (the client's RoleNatureUIManage.iLvMaxNum).</summary>
        public const int RoleMaxLv = 30;
        /// <summary>The vehicle level cap (CarUIManage refuses at 10).</summary>
        public const int VehicleMaxLv = 10;

        /// <summary>
        /// Outfits of a role type: tex = type * 100 + index. Index 0 is worn from the start; the
        /// others are unlocked with diamonds, silver or collected pieces of that role.
        /// </summary>
        public static readonly string[] OutfitConditions = { "", "emoney", "silver", "collect" };
        public static readonly int[] OutfitPrices = { 0, 30, 3000, 10 };

        /// <summary>A vehicle type: unlock price, stats at level 1 and their rise per level.</summary>
        public class VehicleType
        {
            public int Type;
            public string Name;
            public string SkillDesp;
            public bool Open;
            public int UnlockSilver, UnlockEmoney;
            public int Energy, EnergyUp, Min, MinUp, Max, MaxUp;
            public double Speed, SpeedUp, Lasttime, LasttimeUp;
        }

        /// <summary>The stat maxima the client draws against are in its TxtFiles/VehicleInfo.</summary>
        public static readonly VehicleType[] VehicleTypes =
        {
            new VehicleType { Type = 1, Name = "Tour Van", SkillDesp = "Takes one crash for you and sprints ahead.", Open = true, UnlockEmoney = 30,
                Energy = 50, EnergyUp = 5, Speed = 1.5, SpeedUp = 0.1, Lasttime = 5, LasttimeUp = 0.5, Min = 100, MinUp = 10, Max = 300, MaxUp = 20 },
            new VehicleType { Type = 2, Name = "Tour Bus", SkillDesp = "A long sprint that sweeps up the coins.", Open = true, UnlockSilver = 8000,
                Energy = 80, EnergyUp = 7, Speed = 2, SpeedUp = 0.2, Lasttime = 8, LasttimeUp = 0.7, Min = 150, MinUp = 15, Max = 400, MaxUp = 40 },
            new VehicleType { Type = 3, Name = "Stage Truck", SkillDesp = "Coming soon.",
                Energy = 120, Speed = 3, Lasttime = 12, Min = 200, Max = 600 },
        };

        private int m_nextVehicleId = 2001;

        /// <summary>Silver to raise a role from this level to the next.</summary>
        public static int RoleCost(int lv)
        {
            return 500 * lv;
        }

        /// <summary>A role's stats at a level (the client's LGRoleInfoData); the maxima are in TxtFiles/UpLockRoleNatureConfig.</summary>
        public static JsonObject RoleInfoJson(int type, int lv, bool locked)
        {
            return new JsonObject
            {
                ["type"] = type,
                ["lv"] = lv,
                ["lock"] = locked ? 1 : 0,
                ["cost"] = RoleCost(lv),
                ["hp"] = 100 + 10 * (lv - 1),
                ["silver_add"] = 2 * (lv - 1),
                ["score_add"] = lv - 1,
                ["skill_sec"] = 3 + (lv - 1) / 5,
                ["skill_cd"] = 20 - (lv - 1) / 3,
                ["revive_num"] = 1 + (lv - 1) / 10,
                ["revive_hp"] = 20 + 2 * (lv - 1),
            };
        }

        private static OwnedRole FindOwnedRole(Player p, int id, out int type)
        {
            foreach (KeyValuePair<int, OwnedRole> kv in p.Roles)
            {
                if (kv.Value.Id == id)
                {
                    type = kv.Key;
                    return kv.Value;
                }
            }
            type = 0;
            return null;
        }

        /// <summary>entity.roleHandler.getInfo {role_id}: an unlocked role by its id, a locked one by its type.</summary>
        private JsonObject RoleInfo(Player p, JsonObject body)
        {
            int id = GetInt(body, "role_id", -1);
            int type;
            OwnedRole owned = FindOwnedRole(p, id, out type);
            if (owned != null)
                return Ok(RoleInfoJson(type, owned.Lv, false));
            if (FindRoleType(id) == null)
                return Refuse(500, "There is no such role.");
            return Ok(RoleInfoJson(id, 1, !p.Roles.ContainsKey(id)));
        }

        /// <summary>entity.roleHandler.upgrade {role_id}: one level up for silver.</summary>
        private JsonObject RoleUpgrade(Player p, JsonObject body)
        {
            int type;
            OwnedRole owned = FindOwnedRole(p, GetInt(body, "role_id", -1), out type);
            if (owned == null)
                return Refuse(500, "This character is locked. Unlock it first!");
            if (owned.Lv >= RoleMaxLv)
                return Refuse(500, "This character is already at max level.");
            if (p.Silver < RoleCost(owned.Lv))
                return Refuse(500, "Not enough silver.");
            p.Silver -= RoleCost(owned.Lv);
            owned.Lv++;
            return Ok(RoleInfoJson(type, owned.Lv, false));
        }

        /// <summary>entity.roleHandler.unlock {type, pay}: pay 0 when its score condition is met, otherwise diamonds.</summary>
        private JsonObject RoleUnlock(Player p, JsonObject body)
        {
            RoleType def = FindRoleType(GetInt(body, "type", -1));
            if (def == null)
                return Refuse(500, "There is no such role.");
            if (p.Roles.ContainsKey(def.Type))
                return Refuse(500, "This character is already unlocked.");
            if (GetInt(body, "pay", 0) == 0)
            {
                if (p.Score < def.UnlockScore)
                    return Refuse(500, "Score " + def.UnlockScore + " in one run to unlock " + def.Name + ".");
            }
            else
            {
                if (p.Emoney < def.UnlockEmoney)
                    return Refuse(500, "Not enough diamonds.");
                p.Emoney -= def.UnlockEmoney;
            }
            UnlockRole(p, def.Type);
            return Ok(RoleJson(p, def));
        }

        // ---------------------------------------------------------------- outfits

        private static bool HasOutfit(OwnedRole owned, int tex)
        {
            return tex % 100 == 0 || (owned != null && owned.Outfits.Contains(tex));
        }

        /// <summary>entity.clothesHandler.getInfo {type}: the role type's outfits, condition_num 0 once unlocked.</summary>
        private JsonObject OutfitList(Player p, JsonObject body)
        {
            int type = GetInt(body, "type", -1);
            if (FindRoleType(type) == null)
                return Refuse(500, "There is no such role.");
            OwnedRole owned;
            p.Roles.TryGetValue(type, out owned);
            JsonArray list = new JsonArray();
            for (int i = 0; i < OutfitPrices.Length; i++)
            {
                int tex = type * 100 + i;
                string how = OutfitConditions[i] == "collect" ? "Collect " + OutfitPrices[i] + " pieces to unlock."
                    : OutfitConditions[i] == "" ? "" : "Unlock for " + OutfitPrices[i] + (OutfitConditions[i] == "silver" ? " silver." : " diamonds.");
                list.Add(new JsonObject
                {
                    ["tex"] = tex,
                    ["condition_type"] = OutfitConditions[i],
                    ["condition_dsrp"] = how,
                    ["condition_num"] = HasOutfit(owned, tex) ? 0 : OutfitPrices[i],
                    ["condition_num_now"] = owned != null ? Math.Min(owned.Pieces, OutfitPrices[i]) : 0,
                });
            }
            return Ok(list);
        }

        private static OwnedRole FindOutfitRole(Player p, JsonObject body, out int tex)
        {
            int type;
            OwnedRole owned = FindOwnedRole(p, GetInt(body, "role_id", -1), out type);
            tex = GetInt(body, "tex", -1);
            if (owned == null || tex / 100 != type || tex % 100 >= OutfitPrices.Length || tex < 0)
                return null;
            return owned;
        }

        /// <summary>entity.clothesHandler.select {role_id, tex}: wears an unlocked outfit.</summary>
        private JsonObject OutfitSelect(Player p, JsonObject body)
        {
            int tex;
            OwnedRole owned = FindOutfitRole(p, body, out tex);
            if (owned == null)
                return Refuse(500, "There is no such outfit.");
            if (!HasOutfit(owned, tex))
                return Refuse(500, "This outfit is locked.");
            owned.Tex = tex;
            return Ok(null);
        }

        /// <summary>entity.clothesHandler.unlock {role_id, tex, pay}: pay 0 with collected pieces, 1 with silver or diamonds.</summary>
        private JsonObject OutfitUnlock(Player p, JsonObject body)
        {
            int tex;
            OwnedRole owned = FindOutfitRole(p, body, out tex);
            if (owned == null)
                return Refuse(500, "There is no such outfit.");
            if (HasOutfit(owned, tex))
                return Refuse(500, "You already have this outfit.");
            string how = OutfitConditions[tex % 100];
            int price = OutfitPrices[tex % 100];
            if ((GetInt(body, "pay", -1) == 0) != (how == "collect"))
                return Refuse(500, "This outfit is not unlocked that way.");
            if (how == "collect")
            {
                if (owned.Pieces < price)
                    return Refuse(500, "Not enough pieces collected.");
                owned.Pieces -= price;
            }
            else if (how == "silver")
            {
                if (p.Silver < price)
                    return Refuse(500, "Not enough silver.");
                p.Silver -= price;
            }
            else
            {
                if (p.Emoney < price)
                    return Refuse(500, "Not enough diamonds.");
                p.Emoney -= price;
            }
            owned.Outfits.Add(tex);
            return Ok(null);
        }

        // ---------------------------------------------------------------- vehicles

        public static VehicleType FindVehicleType(int type)
        {
            return Array.Find(VehicleTypes, delegate(VehicleType v) { return v.Type == type; });
        }

        /// <summary>One vehicle (the client's LGCarInfo): prices, and stats at the player's level of it.</summary>
        public JsonObject VehicleJson(Player p, VehicleType def)
        {
            OwnedVehicle owned;
            p.Vehicles.TryGetValue(def.Type, out owned);
            int lv = owned != null ? owned.Lv : 1;
            return new JsonObject
            {
                ["id"] = owned != null ? owned.Id : 0,
                ["type"] = def.Type,
                ["lv"] = lv,
                ["lock"] = owned != null ? 0 : 1,
                ["cost_silver"] = def.UnlockSilver,
                ["cost_emoney"] = def.UnlockEmoney,
                ["silver"] = 1000 * lv,
                ["emoney"] = 0,
                ["energy"] = def.Energy + def.EnergyUp * (lv - 1),
                ["speed"] = Math.Round(def.Speed + def.SpeedUp * (lv - 1), 1),
                ["lasttime"] = Math.Round(def.Lasttime + def.LasttimeUp * (lv - 1), 1),
                ["min"] = def.Min + def.MinUp * (lv - 1),
                ["max"] = def.Max + def.MaxUp * (lv - 1),
                ["name"] = def.Name,
                ["skill_desp"] = def.SkillDesp,
            };
        }

        /// <summary>The vehicle in use for the login reply, empty when none.</summary>
        public JsonObject VehicleInUseJson(Player p)
        {
            VehicleType def = FindVehicleType(p.Vehicle);
            return def != null ? VehicleJson(p, def) : new JsonObject();
        }

        private VehicleType FindOwnedVehicle(Player p, JsonObject body, out OwnedVehicle owned)
        {
            int id = GetInt(body, "vehicle_id", -1);
            foreach (KeyValuePair<int, OwnedVehicle> kv in p.Vehicles)
            {
                if (kv.Value.Id == id)
                {
                    owned = kv.Value;
                    return FindVehicleType(kv.Key);
                }
            }
            owned = null;
            return null;
        }

        private JsonObject VehicleList(Player p)
        {
            JsonArray list = new JsonArray();
            foreach (VehicleType def in VehicleTypes)
                list.Add(VehicleJson(p, def));
            return Ok(list);
        }

        /// <summary>entity.vehicleHandler.upgrade {vehicle_id}: one level up for silver.</summary>
        private JsonObject VehicleUpgrade(Player p, JsonObject body)
        {
            OwnedVehicle owned;
            VehicleType def = FindOwnedVehicle(p, body, out owned);
            if (def == null)
                return Refuse(500, "This vehicle is locked.");
            if (owned.Lv >= VehicleMaxLv)
                return Refuse(500, "This vehicle is already at max level.");
            if (p.Silver < 1000 * owned.Lv)
                return Refuse(500, "Not enough silver.");
            p.Silver -= 1000 * owned.Lv;
            owned.Lv++;
            return Ok(VehicleJson(p, def));
        }

        /// <summary>entity.vehicleHandler.unlock {type, pay}: for its silver or diamond price.</summary>
        private JsonObject VehicleUnlock(Player p, JsonObject body)
        {
            VehicleType def = FindVehicleType(GetInt(body, "type", -1));
            if (def == null || !def.Open)
                return Refuse(500, "This vehicle is not available yet.");
            if (p.Vehicles.ContainsKey(def.Type))
                return Refuse(500, "You already have this vehicle.");
            if (p.Silver < def.UnlockSilver)
                return Refuse(500, "Not enough silver.");
            if (p.Emoney < def.UnlockEmoney)
                return Refuse(500, "Not enough diamonds.");
            p.Silver -= def.UnlockSilver;
            p.Emoney -= def.UnlockEmoney;
            p.Vehicles[def.Type] = new OwnedVehicle { Id = m_nextVehicleId++, Lv = 1 };
            return Ok(VehicleJson(p, def));
        }

        /// <summary>entity.vehicleHandler.select {vehicle_id}: the vehicle taken on runs.</summary>
        private JsonObject VehicleSelect(Player p, JsonObject body)
        {
            OwnedVehicle owned;
            VehicleType def = FindOwnedVehicle(p, body, out owned);
            if (def == null)
                return Refuse(500, "This vehicle is locked.");
            p.Vehicle = def.Type;
            return Ok(VehicleJson(p, def));
        }

        /// <summary>user.tutorialHandler.recordVehicle: the vehicle tutorial is done.</summary>
        private JsonObject RecordVehicle(Player p)
        {
            p.TutorialVehicle = 1;
            return Ok(TutorialJson(p));
        }
    }
}
