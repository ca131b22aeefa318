// Stand-in for the game's server (the real one is not here): the lucky draw, its tasks and the activation codes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>Draws a player has each day, before lottery tasks add more.</summary>
        public const int LotteryDraws = 4;
        /// <summary>Silver for a piece the player has already.</summary>
        public const int DuplicateChipSilver = 100;
        /// <summary>The share task (type 24): sharing once a day gives one more draw.</summary>
        public const int ShareTaskId = 1;

        /// <summary>Activation codes and their rewards (see the reward lists above); each player may use a code once.</summary>
        public static readonly Dictionary<string, int[]> GiftCodes = new Dictionary<string, int[]>
        {
            ["WELCOME2T1Y"] = new[] { 0, 1000, 10, 0, 0, 0 },
        };

        /// <summary>The lucky draw is open (tests may close it).</summary>
        public bool LotteryEnabled = true;
        /// <summary>Picks the pieces (tests may seed it).</summary>
        public Random LotteryRandom = new Random();

        /// <summary>
        /// The lucky-draw and activation-code routes, by the player id the client sends ("uid"),
        /// as the client may send them before it enters; null for any other route.
        /// </summary>
        private JsonObject LotteryRoute(string route, JsonObject body)
        {
            if (route != "user.userHandler.getLotteryInfo" && route != "user.userHandler.lottery" && route != "user.userHandler.getChips"
                && route != "user.userHandler.finishLotteryTask" && route != "user.userHandler.giftCode")
                return null;
            Player p = null;
            int uid = GetInt(body, "uid", 0);
            foreach (Player each in m_byDevId.Values)
            {
                if (each.Id == uid)
                    p = each;
            }
            if (route == "user.userHandler.getLotteryInfo")
                return GetLotteryInfo(p);
            if (p == null)
                return Refuse(500, "Unknown player: enter the game first.");
            ResetLotteryDay(p);
            switch (route)
            {
                case "user.userHandler.lottery": return Lottery(p);
                case "user.userHandler.getChips": return Ok(ChipsJson(p, null));
                case "user.userHandler.finishLotteryTask": return FinishLotteryTask(p, body);
                default: return GiftCode(p, body);
            }
        }

        /// <summary>user.userHandler.getLotteryInfo {uid}: "enable" 1 for a known player while the draw is open, and the day's open lottery tasks.</summary>
        private JsonObject GetLotteryInfo(Player p)
        {
            JsonArray list = new JsonArray();
            if (p != null)
            {
                ResetLotteryDay(p);
                if (!p.ShareClaimed)
                    list.Add(new JsonObject { ["id"] = ShareTaskId, ["type"] = 24, ["now"] = 1, ["aim"] = 1 });
            }
            return Ok(new JsonObject { ["enable"] = p != null && LotteryEnabled ? 1 : 0, ["list"] = list });
        }

        /// <summary>user.userHandler.lottery {uid}: spends one of the day's draws for a random piece of a random puzzle.</summary>
        private JsonObject Lottery(Player p)
        {
            if (!LotteryEnabled)
                return Refuse(500, "The lucky draw is closed.");
            if (DrawsLeft(p) <= 0)
                return Refuse(500, "No draws left today.");
            p.LotteryUsed++;
            int group = LotteryRandom.Next(1, 8), chip = LotteryRandom.Next(1, 10);
            if (p.Chips[group - 1].Contains(chip))
                Credit(p, 201, DuplicateChipSilver);
            else
                p.Chips[group - 1].Add(chip);
            return Ok(ChipsJson(p, new JsonObject { ["group"] = group, ["chip"] = chip }));
        }

        /// <summary>user.userHandler.finishLotteryTask {uid, task_id}: the day's share task gives one more draw, once.</summary>
        private JsonObject FinishLotteryTask(Player p, JsonObject body)
        {
            if (GetInt(body, "task_id", 0) != ShareTaskId)
                return Refuse(500, "No such lottery task.");
            if (p.ShareClaimed)
                return Refuse(500, "This task is already done today.");
            p.ShareClaimed = true;
            p.LotteryBonus++;
            return Ok(ChipsJson(p, null));
        }

        /// <summary>user.userHandler.giftCode {code, uid, from}: a known code not used yet credits its reward.</summary>
        private JsonObject GiftCode(Player p, JsonObject body)
        {
            string code = GetString(body, "code") ?? "";
            int[] rewards;
            if (!GiftCodes.TryGetValue(code, out rewards))
                return Refuse(500, "Unknown activation code.");
            if (!p.GiftCodesUsed.Add(code))
                return Refuse(500, "This code has already been used.");
            Credit(p, 100, rewards[0]);
            Credit(p, 201, rewards[1]);
            Credit(p, 301, rewards[2]);
            Credit(p, 101, rewards[3]);
            Credit(p, rewards[4], rewards[5]);
            return Ok(new JsonObject { ["player"] = PlayerJson(p) });
        }

        /// <summary>"num": draws left today; "chips": the piece just won, or every puzzle's pieces as list1s..list7s.</summary>
        private JsonObject ChipsJson(Player p, JsonObject won)
        {
            JsonObject chips = won ?? new JsonObject();
            if (won == null)
            {
                for (int i = 0; i < p.Chips.Length; i++)
                    chips["list" + (i + 1) + "s"] = IntArray(p.Chips[i].ToArray());
            }
            return new JsonObject { ["num"] = DrawsLeft(p), ["chips"] = chips };
        }

        private int DrawsLeft(Player p)
        {
            return LotteryDraws + p.LotteryBonus - p.LotteryUsed;
        }

        private void ResetLotteryDay(Player p)
        {
            DateTime today = Now().Date;
            if (p.LotteryDate == today)
                return;
            p.LotteryDate = today;
            p.LotteryUsed = 0;
            p.LotteryBonus = 0;
            p.ShareClaimed = false;
        }
    }
}
