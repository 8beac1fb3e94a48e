/*
 * Checks the gray and blue golem buttons on level 8. Each test saves a board with the golem's mana
 * preset just short of full, plays a match that fills it, and pauses so that state is saved. It
 * then resumes the saved game and presses the button. The second run reads ItemsConsumed before
 * and after the strike, so only what the blow removed is counted.
 */
using System;
using System.IO;
using System.Linq;
using GameModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The golems on level 8: their mana fills from gray and blue gems, and a full golem strikes.
    /// </summary>
    public class GolemTests
    {
        private const string Resume = "wait 1; click ButtonPlay; click ButtonSelectChapter 1; click 8; wait 2; ";

        /// <summary>
        /// Unlocks levels up to 10 and saves a level 8 board with 22 swaps. The mana is set on the
        /// returned game data before the database is saved, so the resumed game starts with it.
        /// </summary>
        private static string Fill(GameRun game, int grayMana, int blueMana, string script)
        {
            Database database = GameRun.Player(10);
            GameData saved = GameRun.Board(database, "L008", 22, GameRun.Rows());
            saved.GrayMana = grayMana;
            saved.BlueMana = blueMana;
            game.Save(database);
            return game.Play(Resume + script);
        }

        [Fact]
        public void FullGrayGolemStrikesANineCellSquareWithoutMana()
        {
            using (var game = new GameRun())
            {
                // W W W in row 2 fills the gray golem from 77; the button does nothing before that.
                string fill = Fill(game, 77, 0, "click ButtonGrayGolem; wait 1.5; drag 5 2 5 3; wait 3; show; click ButtonPause");
                // Read between the two runs so that the difference below counts only the strike.
                int consumed = game.Load().Player.CurrentGame.ItemsConsumed;
                string strike = game.Play(Resume + "click ButtonGrayGolem; show; wait 1.5; click ButtonPause");
                GameData saved = game.Load().Player.CurrentGame;

                Assert.DoesNotContain("[sound] Blast", fill);
                // Three gray gems lift 77 to the full 80, which lights the highlight under the
                // button.
                Assert.Contains("ButtonGrayGolem\n      GrayGolemHighlight\n      LabelGrayMana \"80\"", fill);
                Assert.Contains("ButtonGrayGolem\n      LabelGrayMana \"0\"", strike);
                Assert.Contains("[sound] Blast", strike);
                // A nine-cell square cut by the board's edge keeps as few as four cells, two by
                // two in a corner, hence the range.
                Assert.InRange(saved.ItemsConsumed - consumed, 4, 9);
                Assert.Equal(0, saved.GrayMana);
            }
        }

        [Fact]
        public void FullBlueGolemStrikesARowAndAColumnWithoutMana()
        {
            using (var game = new GameRun())
            {
                // B B B in row 0 fills the blue golem from 97.
                string fill = Fill(game, 0, 97, "drag 3 0 3 1; wait 3; show; click ButtonPause");
                int consumed = game.Load().Player.CurrentGame.ItemsConsumed;
                string strike = game.Play(Resume + "click ButtonBlueGolem; show; wait 1.5; click ButtonPause");
                GameData saved = game.Load().Player.CurrentGame;

                // 97 plus three blue gems gives the full 100.
                Assert.Contains("ButtonBlueGolem\n      BlueGolemHighlight\n      LabelBlueMana \"100\"", fill);
                Assert.Contains("ButtonBlueGolem\n      LabelBlueMana \"0\"", strike);
                Assert.Contains("[sound] Line", strike);
                // A row and a column of the 8 by 8 board share one cell: 8 + 8 − 1 = 15.
                Assert.Equal(15, saved.ItemsConsumed - consumed);
                Assert.Equal(0, saved.BlueMana);
            }
        }
    }
}
