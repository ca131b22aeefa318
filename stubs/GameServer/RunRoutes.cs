// Stand-in for the game's server (the real one is not here): the end of a run.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>EXP a level needs: the client's language table at 101001 + level (50 * lv * (lv + 1)).</summary>
        public static int ExpForLevel(int lv)
        {
            return 50 * lv * (lv + 1);
        }

        /// <summary>The client's secret: md5(md5("LG" + silver * 5 + meter + time + score + timestamp)), lower-case hex.</summary>
        public static string RunSecret(int silver, int meter, int time, int score, int timestamp)
        {
            return Md5(Md5("LG" + silver * 5 + meter + time + score + timestamp));
        }

        private static string Md5(string s)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLower();
        }

        /// <summary>
        /// fight.fightHandler.end {silver, meter, time, score, timestamp, secret, exchange, ...}: a run
        /// whose secret checks out credits its silver and EXP (score / 90, more by level), raises the
        /// level while the EXP covers it, and moves the day's tasks on (RecordRun).
        /// </summary>
        private JsonObject FightEnd(Player p, JsonObject body)
        {
            int silver = GetInt(body, "silver", 0), meter = GetInt(body, "meter", 0), time = GetInt(body, "time", 0), score = GetInt(body, "score", 0);
            if (RunSecret(silver, meter, time, score, GetInt(body, "timestamp", 0)) != GetString(body, "secret"))
                return Refuse(500, "The run's record does not check out.");
            int exp = (int)(score / 90.0f * (1 + p.Lv / 100));
            bool levelup = false;
            p.Silver += silver;
            p.Exp += exp;
            while (p.Exp >= ExpForLevel(p.Lv))
            {
                p.Exp -= ExpForLevel(p.Lv);
                p.Lv++;
                levelup = true;
            }
            RecordRun(p, score, silver, meter, GetInt(body, "exchange", 0));
            return Ok(new JsonObject { ["silver"] = silver, ["exp"] = exp, ["exp_now"] = p.Exp, ["levelup"] = levelup ? 1 : 0 });
        }
    }
}
