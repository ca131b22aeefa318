// Stand-in for the game's server (the real one is not here): daily tasks, achievements and the exchange activity.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>
        /// A finished run moves the progress on: runs (task type 1, achievement "First run"), the
        /// best coins (type 2), distance (type 6) and score (type 9) of one run (the client's TaskState), the best score and the event
        /// tokens collected (the exchange activity). It earns a rank point per 100 score, the group being the thresholds
        /// reached (RankRewardPoints), and opens the stages whose score it reaches.
        /// </summary>
        public void RecordRun(Player p, int score, int coins, int distance, int tokens)
        {
            ResetDay(p);
            p.Runs++;
            p.Score = Math.Max(p.Score, score);
            p.Collected += tokens;
            p.RankPoint += score / 100;
            p.RankFloor = Array.FindLastIndex(RankRewardPoints, n => p.RankPoint >= n) + 1;
            foreach (StageDef s in StageDefs)
            {
                if (score >= s.Score)
                    p.Stages.Add(s.Id);
            }
            foreach (TaskDef def in AllTasks)
            {
                int now;
                p.TaskProgress.TryGetValue(def.Id, out now);
                if (def.Type == 1) p.TaskProgress[def.Id] = now + 1;
                else if (def.Type == 2) p.TaskProgress[def.Id] = Math.Max(now, coins);
                else if (def.Type == 6) p.TaskProgress[def.Id] = Math.Max(now, distance);
                else if (def.Type == 9) p.TaskProgress[def.Id] = Math.Max(now, score);
            }
        }

        /// <summary>A shop purchase or upgrade that went through moves task type 10 and "First purchase" on.</summary>
        private JsonObject CountPurchase(Player p, JsonObject reply)
        {
            if ((int)reply["code"] != 200)
                return reply;
            ResetDay(p);
            p.Purchases++;
            foreach (TaskDef def in AllTasks)
            {
                int now;
                p.TaskProgress.TryGetValue(def.Id, out now);
                if (def.Type == 10) p.TaskProgress[def.Id] = now + 1;
            }
            return reply;
        }

        /// <summary>task.taskHandler.reward {task_id}: credits a finished day's task, once.</summary>
        private JsonObject TaskReward(Player p, JsonObject body)
        {
            ResetDay(p);
            int id = GetInt(body, "task_id", -1);
            TaskDef def = Array.Find(AllTasks, delegate(TaskDef t) { return t.Id == id; });
            if (def == null)
                return Refuse(500, "There is no such task.");
            if (p.TasksClaimed.Contains(id))
                return Refuse(500, "This task's reward is already claimed.");
            int now;
            p.TaskProgress.TryGetValue(id, out now);
            if (now < def.Aim)
                return Refuse(500, "This task is not done yet.");
            p.TasksClaimed.Add(id);
            CreditRewards(p, def.Rewards);
            return Ok(PlayerJson(p));
        }

        /// <summary>An achievement's progress: runs, the best score, shop purchases.</summary>
        private static int AchieveNow(Player p, AchieveDef def)
        {
            return def.Id == 1 ? p.Runs : def.Id == 2 ? p.Score : p.Purchases;
        }

        /// <summary>achieve.achieveHandler.reward {task_id}: credits a reached achievement, once.</summary>
        private JsonObject AchieveReward(Player p, JsonObject body)
        {
            int id = GetInt(body, "task_id", -1);
            AchieveDef def = Array.Find(Achievements, delegate(AchieveDef a) { return a.Id == id; });
            if (def == null)
                return Refuse(500, "There is no such achievement.");
            if (p.AchievesClaimed.Contains(id))
                return Refuse(500, "This achievement's reward is already claimed.");
            if (AchieveNow(p, def) < def.Aim)
                return Refuse(500, "This achievement is not reached yet.");
            p.AchievesClaimed.Add(id);
            CreditRewards(p, def.Rewards);
            return Ok(PlayerJson(p));
        }

        /// <summary>entity.exchangeHandler.reward: takes the next exchange step once enough tokens are collected.</summary>
        private JsonObject ExchangeReward(Player p)
        {
            if (p.ExchangeStep >= ExchangeSteps.Length)
                return Refuse(500, "Every exchange reward is already claimed.");
            ExchangeStep step = ExchangeSteps[p.ExchangeStep];
            if (p.Collected < step.Num)
                return Refuse(500, "Collect " + (step.Num - p.Collected) + " more tokens for the next reward.");
            p.ExchangeStep++;
            CreditRewards(p, step.Rewards);
            return Ok(PlayerJson(p));
        }

        /// <summary>user.tutorialHandler.recordActivity: the exchange activity's guided step is done.</summary>
        private JsonObject RecordActivity(Player p)
        {
            p.TutorialActivity = 1;
            return Ok(TutorialJson(p));
        }
    }
}
