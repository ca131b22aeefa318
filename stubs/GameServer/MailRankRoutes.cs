// Stand-in for the game's server (the real one is not here): mail and leaderboard routes.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>The leaderboard list holds at most this many top rows.</summary>
        public const int RankTopRows = 20;

        /// <summary>
        /// Rank-reward tiers by points, lowest first (the client's TxtFiles/RankRewardConfig):
        /// the points needed, then a six-number reward list.
        /// </summary>
        public static readonly int[] RankRewardPoints = { 0, 100, 300, 600, 1000 };
        public static readonly int[][] RankRewards =
        {
            new[] { 0, 1000, 0, 0, 0, 0 },
            new[] { 0, 0, 10, 0, 0, 0 },
            new[] { 0, 5000, 0, 0, 0, 0 },
            new[] { 0, 0, 30, 0, 0, 0 },
            new[] { 0, 0, 50, 0, 0, 0 },
        };

        private static Mail FindMail(Player p, JsonObject body)
        {
            int id = GetInt(body, "mail_id", -1);
            return p.Mails.Find(delegate(Mail m) { return m.Id == id; });
        }

        /// <summary>mail.mailHandler.get {mail_id}: the mail's text and rewards; it is read from now on.</summary>
        private JsonObject GetMail(Player p, JsonObject body)
        {
            Mail mail = FindMail(p, body);
            if (mail == null)
                return Refuse(500, "There is no such mail.");
            mail.Read = true;
            return Ok(new JsonObject
            {
                ["id"] = mail.Id,
                ["title"] = mail.Title,
                ["content"] = mail.Content,
                ["rewards"] = IntArray(mail.Rewards),
            });
        }

        /// <summary>mail.mailHandler.reward {mail_id}: credits the mail's rewards, once.</summary>
        private JsonObject MailReward(Player p, JsonObject body)
        {
            Mail mail = FindMail(p, body);
            if (mail == null)
                return Refuse(500, "There is no such mail.");
            if (mail.Claimed || !HasRewards(mail.Rewards))
                return Refuse(500, "This mail has no reward to claim.");
            CreditRewards(p, mail.Rewards);
            mail.Claimed = true;
            mail.Read = true;
            return Ok(new JsonObject { ["reward"] = new JsonObject { ["rewards"] = IntArray(mail.Rewards) } });
        }

        private void CreditRewards(Player p, int[] r)
        {
            Credit(p, 100, r[0]);
            Credit(p, 201, r[1]);
            Credit(p, 301, r[2]);
            Credit(p, 101, r[3]);
            Credit(p, r[4], r[5]);
        }

        /// <summary>rank.rankHandler.setName {name}: the leaderboard name, refused when another player has it.</summary>
        private JsonObject SetRankName(Player p, JsonObject body)
        {
            string name = GetString(body, "name");
            if (string.IsNullOrEmpty(name))
                return Refuse(500, "A nickname is needed.");
            foreach (Player other in m_byDevId.Values)
            {
                if (other != p && other.RankName == name)
                    return Refuse(500, "That nickname is already taken.");
            }
            p.RankName = name;
            return Ok(RankJson(p));
        }

        /// <summary>rank.rankHandler.reward: credits every tier the points reach that is not claimed yet.</summary>
        private JsonObject RankReward(Player p)
        {
            int reached = 0;
            while (reached < RankRewardPoints.Length && p.RankPoint >= RankRewardPoints[reached])
                reached++;
            if (string.IsNullOrEmpty(p.RankName) || p.RankRewardsClaimed >= reached)
                return Refuse(500, "There is no rank reward to claim.");
            for (; p.RankRewardsClaimed < reached; p.RankRewardsClaimed++)
                CreditRewards(p, RankRewards[p.RankRewardsClaimed]);
            return Ok(PlayerJson(p));
        }
    }
}
