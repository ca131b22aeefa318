// Stand-in for the game's server (the real one is not here): one player's state, kept in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class OwnedRole
    {
        public int Id;
        public int Lv;
        public int Tex;     // outfit worn
        public List<int> Outfits = new List<int>();    // outfits unlocked besides the first
        public int Pieces;  // collected pieces of this role, spent on outfits
    }

    public class Mail
    {
        public int Id;
        public string Title;
        public string Content;
        public bool Read;
        public bool Claimed;
        public DateTime DelTime;
        public int[] Rewards;   // six numbers, as Game describes
    }

    /// <summary>A player, found by the device id the client enters with.</summary>
    public class Player
    {
        public int Id;
        public string DevId;
        public int Lv = 1;
        public int Exp;
        public int Silver = Game.StartSilver;
        public int Emoney = Game.StartEmoney;
        public int Action = Game.MaxAction;
        public DateTime ActionNext;
        public int Score;           // best score
        public int Runs;            // runs finished
        public int Purchases;       // shop purchases and upgrades made
        public int Gift;            // 1: first-charge gift taken

        public Dictionary<int, OwnedRole> Roles = new Dictionary<int, OwnedRole>();   // by type
        public int DefaultRole;     // 0: none yet
        public Dictionary<int, OwnedVehicle> Vehicles = new Dictionary<int, OwnedVehicle>();   // by type
        public int Vehicle;         // vehicle type in use, 0: none
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public Dictionary<int, int> PropLv = new Dictionary<int, int>();  // shop prop id -> level, 1 until upgraded
        public HashSet<int> Stages = new HashSet<int> { 1 };    // stages unlocked

        public int TutorialStep;
        public int TutorialActivity;
        public int TutorialVehicle;

        public int SignDay;         // last signed day of the 7-day round, 0: never
        public DateTime LastSignDate;

        public DateTime TaskDate;
        public Dictionary<int, int> TaskProgress = new Dictionary<int, int>();
        public HashSet<int> TasksClaimed = new HashSet<int>();
        public HashSet<int> AchievesClaimed = new HashSet<int>();

        public int Collected;       // collect-activity items
        public int ExchangeStep;    // exchange steps taken

        public string RankName;     // leaderboard name, null until set
        public int RankFloor = 1;
        public int RankPoint;
        public int RankRewardsClaimed;  // rank-reward tiers already claimed, from the lowest

        public List<Mail> Mails = new List<Mail>();

        public DateTime LotteryDate;    // the day the draws below count for
        public int LotteryUsed;         // draws spent that day
        public int LotteryBonus;        // draws won by lottery tasks that day
        public bool ShareClaimed;       // the share task claimed that day
        public List<int>[] Chips = { new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>() };   // puzzle pieces 1..9 of puzzles 1..7
        public HashSet<string> GiftCodesUsed = new HashSet<string>();

        /// <summary>A new player: no role yet, full energy, a welcome mail with a reward.</summary>
        public Player(int id, string devId, DateTime now)
        {
            Id = id;
            DevId = devId;
            ActionNext = now.AddSeconds(Game.ActionRecoverySeconds);
            Mails.Add(new Mail
            {
                Id = 1,
                Title = "Welcome to the band!",
                Content = "Thanks for joining. Here is a little something to start your tour.",
                DelTime = now.AddDays(7),
                Rewards = new[] { 0, 2000, 20, 0, 0, 0 },
            });
        }
    }
}
