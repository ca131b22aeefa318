// Stand-in for the game's server (the real one is not here): the new player's guided tour.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Game
    {
        /// <summary>The tour's step once it is over or skipped (the client's NewGuideMaxKey).</summary>
        public const int TourLastStep = 20;

        /// <summary>
        /// The tour's own tasks, listed before the day's while the tour is at its task steps (2-13):
        /// the first run finishes the first three (claimed at steps 2-4), the boost item bought at
        /// step 10 and the third run the other two (claimed at steps 12 and 13).
        /// </summary>
        public static readonly TaskDef[] TourTasks =
        {
            new TaskDef { Id = 21, Type = 1, Aim = 1, Title = "Finish your first run", Rewards = new[] { 0, 200, 0, 0, 0, 0 } },
            new TaskDef { Id = 22, Type = 9, Aim = 100, Title = "Score 100 in one run", Rewards = new[] { 0, 200, 0, 0, 0, 0 } },
            new TaskDef { Id = 23, Type = 6, Aim = 100, Title = "Run 100 m in one run", Rewards = new[] { 0, 0, 2, 0, 0, 0 } },
            new TaskDef { Id = 24, Type = 10, Aim = 1, Title = "Buy a boost item", Rewards = new[] { 0, 300, 0, 0, 0, 0 } },
            new TaskDef { Id = 25, Type = 1, Aim = 3, Title = "Finish 3 runs", Rewards = new[] { 0, 0, 3, 0, 0, 0 } },
        };

        static TaskDef[] AllTasks { get { return TourTasks.Concat(DayTasks).ToArray(); } }

        /// <summary>The tasks the player's list shows.</summary>
        static TaskDef[] Tasks(Player p)
        {
            return p.TutorialStep >= 2 && p.TutorialStep <= 13 ? AllTasks : DayTasks;
        }

        /// <summary>user.tutorialHandler.avoid: the tour is skipped, its step goes to the last.</summary>
        private JsonObject AvoidTutorial(Player p)
        {
            p.TutorialStep = Math.Max(p.TutorialStep, TourLastStep);
            return Ok(TutorialJson(p));
        }
    }
}
