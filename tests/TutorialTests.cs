/*
 * Plays the tutorials of levels 1 to 6 through scripted input and checks the printed screens,
 * sounds and saved progress. Play prepares the save before each run. Level 1 keeps the fresh save.
 * A later level loads the player save for the level before it and strips every tutorial from that
 * level onward, so the level's own tutorials start over. Each test splits the output at its drag,
 * tap or click commands, so each part holds what the screen showed before or after that step.
 */
using System;
using System.Linq;
using GameModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tutorials of levels 1 to 6, played as a new player would: a fresh save, or one with only the
    /// earlier levels unlocked and their tutorials done. Levels 1 to 4 draw their boards from the
    /// tutorial seeds, so the gems named here are always there.
    /// </summary>
    public class TutorialTests
    {
        /// <summary>
        /// Every run opens with this prefix, which walks from the main menu into the chosen level
        /// before the test's own commands; the first test uses it again to reopen the same level.
        /// </summary>
        private const string Start = "wait 1; click ButtonPlay; click ButtonChapterPlay; click ButtonLevelPlay; ";

        /// <summary>
        /// Row n-1 lists the tutorials that level n introduces, in the order they show; Play relies
        /// on that row order.
        /// </summary>
        private static readonly TutorialType[][] Tutorials =
        {
            new[] { TutorialType.Swap, TutorialType.Block }, new[] { TutorialType.Lock, TutorialType.LockVictory },
            new[] { TutorialType.Spider, TutorialType.SpiderVictory }, new[] { TutorialType.PowerUp, TutorialType.Skull },
            new[] { TutorialType.GrayGolem }, new[] { TutorialType.BlueGolem }
        };

        private static string Play(GameRun game, int level, string script)
        {
            if (level > 1)
            {
                Database database = GameRun.Player(level - 1);
                // Skip(level - 1) keeps this level's row and all later ones. For level 3 that
                // takes Spider, SpiderVictory and the four after them out of the completed set,
                // while Swap, Block, Lock and LockVictory stay done.
                foreach (TutorialType tutorial in Tutorials.Skip(level - 1).SelectMany(t => t))
                {
                    database.Player.CompletedTutorials.Remove(tutorial);
                }
                // The edited save is written before the run so the game starts from it.
                game.Save(database);
            }
            return game.Play(Start + script);
        }

        private static string Label(string text)
        {
            return "TutorialRoot \"" + text + "\"";
        }

        [Theory]
        [InlineData(1, "2 4 2 5", "Swap two neighbouring gems to line up three of a kind.", "A match on a block breaks it. Break every block to win.", true, TutorialType.Swap)]
        [InlineData(2, "3 4 3 5", "A locked gem can't move. Match it to open the lock.", "Open every lock to win the level.", false, TutorialType.Lock)]
        public void OnlyTheShownSwapIsTakenWithoutHintsThenTheNextShowsAndItStaysDone(int level, string other, string text, string next, bool nextMarked, TutorialType done)
        {
            using (var game = new GameRun())
            {
                // The other swap is refused, matching or not; on level 2 it starts next to the shown one.
                // The shown cell stays marked, so a tap on its neighbour makes the shown swap.
                string output = Play(game, level, "wait 3; show; drag " + other + "; wait 12; show; tap 2 3; wait 2; show; click ButtonPause");
                // Reopens the level on the same game, after the first run ended on the pause
                // button, to check that the finished tutorial is not shown again.
                string again = game.Play(Start + "wait 2; show");

                // Part 0 is before the drag, part 1 lies between the drag and the tap, and part 2
                // is after the tap.
                string[] parts = output.Split(new[] { "> drag ", "> tap " }, StringSplitOptions.None);
                // The dragged pair is given as four numbers: the first cell's two coordinates,
                // then the second cell's.
                int[] cells = other.Split(' ').Select(int.Parse).ToArray();
                // Both dragged cells print the same before and after the drag, so the refused swap
                // left the board unchanged.
                Assert.Equal(GameRun.Cell(parts[0], cells[0], cells[1]), GameRun.Cell(parts[1], cells[0], cells[1]));
                Assert.Equal(GameRun.Cell(parts[0], cells[2], cells[3]), GameRun.Cell(parts[1], cells[2], cells[3]));
                Assert.DoesNotContain("[sound] Swap", parts[1]);
                // The bar stays at 1.00 after the refused drag and shows 0.95 only after the shown
                // swap.
                Assert.Contains("bar 1.00", parts[1]);
                Assert.Contains(Label(text), parts[1]);
                Assert.Contains("selection 3,3", parts[0]);
                Assert.Contains("selection 3,3", parts[1]);
                Assert.DoesNotContain("hint ", parts[1]);
                Assert.Contains("[sound] Gem", parts[2]);
                Assert.Contains("bar 0.95", parts[2]);
                Assert.Contains(Label(next), parts[2]);
                if (nextMarked)
                {
                    // On level 2 the swap's match drops the lock's gem, and its mark with it.
                    Assert.Contains("selection 5,2", parts[2]);
                }
                // The finished tutorial is recorded in the save the run leaves behind.
                Assert.True(game.Load().Player.CompletedTutorials.ContainsKey(done));
                Assert.Contains(Label(next), again);
                Assert.DoesNotContain(text, again);
            }
        }

        [Fact]
        public void SpiderTutorialGivesWayToItsVictoryAfterASwap()
        {
            using (var game = new GameRun())
            {
                string output = Play(game, 3, "wait 3; show; drag 3 0 4 0; wait 2; show");

                string[] parts = output.Split("> drag ");
                Assert.Contains(Label("A match on a spider makes it explode."), parts[0]);
                Assert.Contains(Label("Blow up every spider to win the level."), parts[1]);
            }
        }

        [Fact]
        public void PowerTutorialSwapMakesALineOfFourAndItsRowEffectThenTheSkullTutorialShows()
        {
            using (var game = new GameRun())
            {
                // Cell 3,4 is already marked, so tapping 3,3 swaps the two cells.
                string output = Play(game, 4, "wait 3; show; tap 3 3; wait 1; show");

                Assert.Contains(Label("Line up four gems to make a power gem."), output.Split("> tap ")[0]);
                Assert.Contains("selection 3,4", output.Split("> tap ")[0]);
                // After the swap, cell 3,3 prints as " P-".
                Assert.Equal(" P-", GameRun.Cell(output, 3, 3));
                Assert.Contains(Label("Only power gems and golems break skulls."), output.Split("> tap ")[1]);
            }
        }

        [Theory]
        [InlineData(5, "Gray", "80", TutorialType.GrayGolem)]
        [InlineData(6, "Blue", "100", TutorialType.BlueGolem)]
        public void GolemTutorialRefusesSwapsUntilItsFullGolemIsUsed(int level, string golem, string mana, TutorialType done)
        {
            using (var game = new GameRun())
            {
                // The drag comes before the golem is clicked, while the tutorial still refuses
                // swaps.
                string output = Play(game, level, "wait 3; drag 0 0 1 0; wait 1; show; click Button" + golem + "Golem; wait 1; show; click ButtonPause");

                string[] parts = output.Split("> click Button" + golem + "Golem");
                Assert.Contains(golem + "GolemTutorial", parts[0]);
                Assert.Contains(golem + "GolemHighlight", parts[0]);
                // The mana label shows the value given for that golem: 80 for gray and 100 for
                // blue.
                Assert.Contains("Label" + golem + "Mana \"" + mana + "\"", parts[0]);
                Assert.DoesNotContain("[sound] Swap", parts[0]);
                // Once the golem is clicked, its tutorial is gone from the next screen.
                Assert.DoesNotContain("GolemTutorial", parts[1]);
                Assert.True(game.Load().Player.CompletedTutorials.ContainsKey(done));
            }
        }
    }
}
