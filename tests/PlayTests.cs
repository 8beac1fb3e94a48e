/*
 * Plays level scenarios end to end. Each test writes a player and a saved board into the database,
 * runs a script that resumes that board from the level map, and checks the printed screens, sounds
 * and logs, or the database loaded afterwards. Boards come from GameRun.Rows with cell changes
 * written as "x,y=" followed by prop letters, a colour letter and an optional effect sign. Several
 * tests run more scripts in the same GameRun, and each run sees what the previous one saved.
 */
using System;
using System.IO;
using System.Linq;
using GameModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Playing a level: boards are saved games of level 8 (no tutorial, power gems allowed) that the
    /// player resumes from the level map, then plays with taps and drags.
    /// </summary>
    public class PlayTests
    {
        private const string Resume = "wait 1; click ButtonPlay; click ButtonSelectChapter 1; click 8; wait 2; ";

        /// <summary>
        /// Read once for all tests of the class. Each level has a header line starting with "level
        /// " and its id, followed by one text row per board row.
        /// </summary>
        private static readonly string[] Levels = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.txt"));

        /// <summary>
        /// A negative swapsLeft means the level's own swap limit. level picks both the chapter and
        /// the level button the resume script clicks.
        /// </summary>
        private static string Play(GameRun game, string[] rows, string script, int swapsLeft = -1, int levelUnlocked = 10, int level = 8, bool nextSaved = false)
        {
            Database database = GameRun.Player(levelUnlocked);
            string levelId = "L" + level.ToString("000");
            // The swap limit is the fourth space-separated field of the level's header line. First
            // throws if the level has no header.
            int swapLimit = int.Parse(Levels.First(l => l.StartsWith("level " + levelId + " ")).Split(' ')[3]);
            GameRun.Board(database, levelId, swapsLeft < 0 ? swapLimit : swapsLeft, rows);
            if (nextSaved)
            {
                // The next level resumes the same board, so starting it saves nothing.
                GameRun.Board(database, "L" + (level + 1).ToString("000"), swapLimit, rows);
            }
            game.Save(database);
            // Chapters hold thirty levels: level 8 gives (8 − 1) / 30 + 1 = 1 and level 201 gives
            // 200 / 30 + 1 = 7. "click 8" becomes a click on the level's own number.
            return game.Play(Resume.Replace("Chapter 1", "Chapter " + ((level - 1) / 30 + 1)).Replace("click 8", "click " + level) + script);
        }

        /// <summary>
        /// Cuts the output at the first echo of the command, so assertions see only what followed
        /// it. A command that never ran makes IndexOf return −1, and Substring then throws.
        /// </summary>
        private static string After(string output, string command)
        {
            return output.Substring(output.IndexOf("> " + command));
        }

        [Fact]
        public void LevelStartsWithItsPropsAndAFullBoardWithoutMatches()
        {
            using (var game = new GameRun())
            {
                game.Save(GameRun.Player(10));
                string output = game.Play("wait 1; click ButtonPlay; click ButtonSelectChapter 1; click 8; wait 3; show");

                // Plus one skips the header line to the first board row of level 8.
                int first = Array.FindIndex(Levels, l => l.StartsWith("level L008 ")) + 1;
                for (int y = 0; y < 8; y++)
                {
                    for (int x = 0; x < 8; x++)
                    {
                        string cell = GameRun.Cell(output, x, y);
                        // A '.' in the layout means no prop and shows as a blank. B, L, S and X
                        // show as lowercase b, l, s and x in the cell's first character.
                        Assert.Equal(Levels[first + y][x] == '.' ? ' ' : "blsx"["BLSX".IndexOf(Levels[first + y][x])], cell[0]);
                        Assert.Contains(cell[1], "RGBYPW");
                        // No three equal colours may end at this cell across or down, so a fresh
                        // board holds no ready match.
                        Assert.False(x >= 2 && GameRun.Cell(output, x - 1, y)[1] == cell[1] && GameRun.Cell(output, x - 2, y)[1] == cell[1]);
                        Assert.False(y >= 2 && GameRun.Cell(output, x, y - 1)[1] == cell[1] && GameRun.Cell(output, x, y - 2)[1] == cell[1]);
                    }
                }
            }
        }

        [Fact]
        public void SwapThatMatchesSpendsAMoveAndRefillsOthersSlideBackAndLocksHold()
        {
            using (var game = new GameRun())
            {
                // (2,0)-(2,1) makes G G G in row 1; (3,7)-(4,7) matches nothing; (5,5) would match with
                // (5,4) but is locked.
                string[] rows = GameRun.Rows("5,5=lG");
                // The locked drag, the drag with no match and the matching tap pair run in one
                // script, so the moves bar can be read at each show.
                string output = Play(game, rows, "show; drag 5 5 5 4; drag 3 7 4 7; wait 1; show; tap 2 0; tap 2 1; wait 2; show");

                // The text before the matching taps holds the first two shows, where neither drag
                // may have moved a gem.
                string before = output.Substring(0, output.IndexOf("> tap 2 0"));
                Assert.Equal("lG ", GameRun.Cell(before, 5, 5));
                Assert.Equal(" R ", GameRun.Cell(before, 5, 4));
                Assert.Equal(" B ", GameRun.Cell(before, 3, 7));
                Assert.Equal(" Y ", GameRun.Cell(before, 4, 7));
                // Both drags echo together and one Swap sound follows them. So the drag on the
                // locked gem played nothing.
                Assert.Contains("> drag 5 5 5 4\n> drag 3 7 4 7\n[sound] Swap\n", output);
                // Each bar value is the first four characters after the label, such as "1.00".
                // Values 0 and 1 come from the shows before the match, value 2 from the one after
                // it.
                string[] bars = output.Split("ProgressBarMoves bar ").Skip(1).Select(b => b.Substring(0, 4)).ToArray();
                Assert.Equal(bars[0], bars[1]);
                // One move spent out of level 8's 22: 21 / 22 ≈ 0.9545, which compared at two
                // decimals is 0.95.
                Assert.Equal(21f / 22f, float.Parse(bars[2]), 2);
                Assert.Contains("[sound] Gem", After(output, "tap 2 1"));
                Assert.Equal(" R ", GameRun.Cell(output, 0, 1));
                Assert.Equal(" R ", GameRun.Cell(output, 1, 1));
                Assert.Equal(" B ", GameRun.Cell(output, 2, 1));
            }
        }

        [Theory]
        [InlineData("3,0=R 2,1=R 2,0=P", "2 0 2 1", 2, 0, '-')]
        [InlineData("0,2=Y 0,5=Y 1,4=Y", "1 4 0 4", 0, 4, '|')]
        [InlineData("4,2=R 4,3=R 6,4=R 4,4=W 3,4=R", "3 4 4 4", 4, 4, '#')]
        [InlineData("2,0=P 3,0=R 4,0=R 2,1=R", "2 0 2 1", 2, 0, '@')]
        public void LongerMatchesMakeTheirEffectOnTheSwappedGem(string changes, string swap, int x, int y, char effect)
        {
            using (var game = new GameRun())
            {
                // The changes string is split into single cell changes. The third character of the
                // swapped gem's cell names the effect the longer match left there.
                string output = Play(game, GameRun.Rows(changes.Split(' ')), "drag " + swap + "; wait 0.5; show");

                Assert.Equal(effect, GameRun.Cell(output, x, y)[2]);
            }
        }

        [Fact]
        public void MatchedEffectBlastsItsLineAndPropsGoTheirOwnWay()
        {
            using (var game = new GameRun())
            {
                // Row 1 matches G G G on a block under a skull, a lock and a spider: block, lock and
                // spider go, the skull stays.
                string plain = Play(game, GameRun.Rows("0,1=bsG", "1,1=lG", "2,1=xB"), "tap 2 0; tap 2 1; wait 4; show");
                // The same match with a row effect on (0,1) blasts the whole row, skull and all.
                string blast = Play(game, GameRun.Rows("0,1=G-", "6,1=sP"), "tap 2 0; tap 2 1; wait 2; show");
                // With both lines on (0,1), its column goes too.
                string cross = Play(game, GameRun.Rows("0,1=G+", "0,6=sR"), "tap 2 0; tap 2 1; wait 2; show");

                // Each of the three runs saves a fresh player and board, so no run sees another's
                // board.
                Assert.Contains("[sound] Ice Wipe", plain);
                Assert.Contains("[sound] Lock Wipe", plain);
                Assert.Contains("[sound] Spider", plain);
                // The skull on (0,1) stays, while the lock on (1,1) and the spider on (2,1) are
                // gone.
                Assert.Equal('s', GameRun.Cell(plain, 0, 1)[0]);
                Assert.Equal(' ', GameRun.Cell(plain, 1, 1)[0]);
                Assert.Equal(' ', GameRun.Cell(plain, 2, 1)[0]);
                Assert.Contains("[sound] Line", blast);
                Assert.Contains("[sound] Skull Wipe", blast);
                Assert.Equal(' ', GameRun.Cell(blast, 6, 1)[0]);
                // Splitting on the sound gives one piece more than there are Line sounds after the
                // taps. At least two sounds mean both the row and the column were blasted.
                Assert.True(After(cross, "tap 2 1").Split("[sound] Line").Length - 1 >= 2);
                Assert.Equal(' ', GameRun.Cell(cross, 0, 6)[0]);
            }
        }

        [Fact]
        public void HyperColorSwapClearsTheOtherColour()
        {
            using (var game = new GameRun())
            {
                Play(game, GameRun.Rows("3,3=P@"), "drag 3 3 3 2; wait 1; click ButtonPause");

                GameData saved = game.Load().Player.CurrentGame;
                // CollectedItems is read by index. The single swap must have collected at least
                // ten of index 4 and at least one of index 5.
                Assert.True(saved.CollectedItems[4] >= 10);
                Assert.True(saved.CollectedItems[5] >= 1);
            }
        }

        [Fact]
        public void GrayAndBlueGemsFillTheirManaLabels()
        {
            using (var game = new GameRun())
            {
                // On the default board these are the same two drags the golem tests use to fill
                // blue and gray mana.
                string output = Play(game, GameRun.Rows(), "drag 3 0 3 1; wait 1; drag 5 2 5 3; wait 1; show");

                // Refills may match more of them.
                Assert.InRange(int.Parse(output.Split("LabelGrayMana \"")[1].Split('"')[0]), 3, 80);
                // Splitting on the label and then on the quote yields the number between the
                // quotes. Three gems is the least, and 80 and 100 are the full gray and blue
                // values.
                Assert.InRange(int.Parse(output.Split("LabelBlueMana \"")[1].Split('"')[0]), 3, 100);
            }
        }

        [Fact]
        public void BoardWithoutMovesIsShuffled()
        {
            using (var game = new GameRun())
            {
                // The colour (x + 2y) mod 6 never repeats next to itself: across, x steps by one,
                // and down, each row shifts by two. Row 0 reads R G B Y P W R G and row 1 reads B
                // Y P W R G B Y.
                string[] rows = Enumerable.Range(0, 8).Select(y => string.Join(" ", Enumerable.Range(0, 8).Select(x => "RGBYPW"[(x + 2 * y) % 6]))).ToArray();
                // The "b" added to the last row is not a colour, so it is removed again before the
                // boards are compared.
                rows[7] += "b";
                string output = Play(game, rows, "wait 2; show");

                // Reads the 64 colour letters row by row, with cell i at x = i % 8 and y = i / 8.
                string shown = string.Concat(Enumerable.Range(0, 64).Select(i => GameRun.Cell(output, i % 8, i / 8)[1]));
                Assert.NotEqual(string.Concat(rows).Replace(" ", string.Empty).Replace("b", string.Empty), shown);
                // A '.' would mean a cell without a gem.
                Assert.DoesNotContain('.', shown);
            }
        }

        [Fact]
        public void HintShowsAfterTenIdleSecondsOnlyWhenHintsAreOn()
        {
            using (var game = new GameRun())
            {
                string on = Play(game, GameRun.Rows(), "wait 5; show; wait 7; show");
                // Substring(7) drops the leading "wait 1;" of Resume, because this script has
                // already waited before switching hints off.
                string off = game.Play("wait 1; click ButtonHints; " + Resume.Substring(7) + "wait 12; show");

                // Before the 7-second wait, five idle seconds have passed and no hint shows. After
                // it, twelve have passed.
                Assert.DoesNotContain("hint ", on.Substring(0, on.IndexOf("> wait 7")));
                Assert.Contains("hint ", After(on, "wait 7"));
                // A third run shows the off setting kept in the save.
                Assert.Contains("LabelHints \"HINTS OFF\"", game.Play("wait 1; show"));
                Assert.DoesNotContain("hint ", off);
            }
        }

        [Fact]
        public void ClearingEveryPropWinsWithStarsAndTheNextLevel()
        {
            using (var game = new GameRun())
            {
                // The taps on (2,0) and (2,1) match row 1 through (0,1), which carries the block.
                string[] rows = GameRun.Rows("7,7=P", "0,1=bG");
                // Level 8 is played with only level 7 unlocked, so after the win the map shows 9
                // open and 10 still locked.
                string win = Play(game, rows, "tap 2 0; tap 2 1; wait 2; show; wait 3; show; click ButtonWinContinue; wait 1", levelUnlocked: 7);
                string map = game.Play("wait 1; click ButtonPlay; click ButtonSelectChapter 1; show");
                string restart = Play(game, rows, "tap 2 0; tap 2 1; wait 5; click ButtonWinRestart; wait 1");
                string quit = Play(game, rows, "tap 2 0; tap 2 1; wait 5; click ButtonWinQuit; wait 1; show");
                // Level 201 sits in chapter 7. With the next board saved too, Continue resumes it
                // and shows the rating request. The disable button on that request records the
                // vote as refused for level 201.
                string rate = Play(game, rows, "tap 2 0; tap 2 1; wait 5; click ButtonWinContinue; wait 1; show; click ButtonBegRateDisable; quit", levelUnlocked: 200, level: 201, nextSaved: true);
                PlayerData voted = game.Load().Player;

                Assert.Contains("LabelOverlayVictory", After(win, "wait 2"));
                Assert.Contains("PanelWin", After(win, "wait 3"));
                Assert.Contains("[sound] Win Star", win);
                Assert.Contains("[android] InterstitialAd.show()", win);
                Assert.Contains("[analytics] Start Level=L009", win);
                Assert.Contains("ButtonLevel \"8\" (star 1) (star 2) (star 3)\n      ButtonLevel \"9\"\n      ButtonLevel \"10\" (lock)", map);
                Assert.Contains("[analytics] Start Level=L008", After(restart, "click ButtonWinRestart"));
                Assert.Contains("MainMenu\n  Panel\n", After(quit, "show"));
                Assert.Contains("PanelBegRate", After(rate, "show"));
                Assert.True(voted.DisabledVote);
                Assert.False(voted.CastedVote);
                Assert.Equal(201, voted.LevelVote);
            }
        }

        [Fact]
        public void OutOfMovesLosesWithItsReasonAndCountsIt()
        {
            using (var game = new GameRun())
            {
                // With one swap left, the matching taps spend it and the game is lost for lack of
                // moves.
                string lose = Play(game, GameRun.Rows(), "tap 2 0; tap 2 1; wait 3; show", swapsLeft: 1);
                // Read before the restart and quit runs, because each of them saves a fresh
                // player.
                int losses = game.Load().Player.LoseCounter["L008"];
                string restart = Play(game, GameRun.Rows(), "tap 2 0; tap 2 1; wait 3; click ButtonLoseRestart; wait 1", swapsLeft: 1);
                string quit = Play(game, GameRun.Rows(), "tap 2 0; tap 2 1; wait 3; click ButtonLoseQuit; wait 1; show", swapsLeft: 1);

                Assert.Contains("PanelLose\n    LabelLoseReason \"Out of moves!\"", lose);
                Assert.Contains("[analytics] Lose Level=L008", lose);
                Assert.Equal(1, losses);
                Assert.Contains("[analytics] Start Level=L008", After(restart, "click ButtonLoseRestart"));
                Assert.Contains("MainMenu\n  Panel\n", After(quit, "show"));
            }
        }

        [Fact]
        public void GameSavesAndResumesAndRestartsAfterConfirming()
        {
            using (var game = new GameRun())
            {
                string first = Play(game, GameRun.Rows(), "tap 2 0; tap 2 1; wait 16; show; quit");
                int swapsSaved = game.Load().Player.SavedGames["L008"].SwapLimit;
                // Shows the resumed board, then goes pause, resume, pause, restart, no, restart
                // again and yes.
                string second = game.Play(Resume + "show; click ButtonPause; show; click ButtonPauseResume; show; click ButtonPause; click ButtonPauseRestart; show; " +
                    "click ButtonRestartNo; show; click ButtonPauseRestart; click ButtonRestartYes; wait 2; show");

                // The 22 swaps less the one spent leave 21.
                Assert.Equal(21, swapsSaved);
                // The 300 characters from the last board printed before quitting must equal the
                // first board printed on resume.
                string board = first.Substring(first.LastIndexOf("board:"), 300);
                Assert.Equal(board, second.Substring(second.IndexOf("board:"), 300));
                Assert.Contains("PanelPause", After(second, "click ButtonPause"));
                Assert.Contains("PanelGame", After(second, "click ButtonPauseResume"));
                Assert.Contains("PanelRestart", After(second, "click ButtonPauseRestart"));
                Assert.Contains("PanelPause", After(second, "click ButtonRestartNo"));
                Assert.Contains("[analytics] Start Level=L008", After(second, "click ButtonRestartYes"));
                // Restarting refills the moves bar to 1.00.
                Assert.Contains("ProgressBarMoves bar 1.00", After(second, "click ButtonRestartYes"));
            }
        }

        [Fact]
        public void BackKeyDoesWhatEachScreenSays()
        {
            using (var game = new GameRun())
            {
                // Escape opens the pause panel. Escape on the restart confirmation returns to
                // pause, and escape on pause leaves for the main menu.
                string play = Play(game, GameRun.Rows(), "key escape; show; click ButtonPauseRestart; key escape; show; key escape; wait 0.1; show");
                string win = Play(game, GameRun.Rows("7,7=P", "0,1=bG"), "tap 2 0; tap 2 1; wait 5; key escape; wait 0.1; show");
                string lose = Play(game, GameRun.Rows(), "tap 2 0; tap 2 1; wait 3; key escape; wait 0.1; show", swapsLeft: 1);

                // Piece 0 is the text before the first show, so pieces 1 to 3 are the three shows
                // in order.
                string[] screens = play.Split("== screen");
                Assert.Contains("PanelPause", screens[1]);
                Assert.Contains("PanelPause", screens[2]);
                Assert.Contains("MainMenu\n  Panel\n", screens[3]);
                Assert.Contains("MainMenu\n  Panel\n", After(win, "key escape"));
                Assert.Contains("MainMenu\n  Panel\n", After(lose, "key escape"));
            }
        }
    }
}
