/*
 * Drives the game from launch through GameRun scripts and checks the printed screens and logs. It
 * covers the loading panel and the menu language picked from the device locale, and settings kept
 * across a second run in the same GameRun. It also covers the rate button, the chapter and level
 * maps built from a saved player, and ad loading.
 */
using System.Text.RegularExpressions;
using GameModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start and the menus, played through the example as a player would.
    /// </summary>
    public class StartAndMenuTests
    {
        /// <summary>
        /// The "xx" row shows an unknown language falling back to English. A bare "de" with no
        /// region still picks German.
        /// </summary>
        [Theory]
        [InlineData("ru_RU.UTF-8", "Russian", "ПОДСКАЗКИ ВКЛ")]
        [InlineData("es_ES.UTF-8", "Spanish", "PISTAS SÍ")]
        [InlineData("pt_BR.UTF-8", "Portuguese", "DICAS SIM")]
        [InlineData("it_IT.UTF-8", "Italian", "SUGGERIMENTI SÌ")]
        [InlineData("de", "German", "TIPPS AN")]
        [InlineData("fr_FR.UTF-8", "French", "INDICES OUI")]
        [InlineData("xx", "English", "HINTS ON")]
        public void StartsThroughLoadingToTheMainMenuInTheDeviceLanguage(string language, string expected, string hints)
        {
            using (var game = new GameRun())
            {
                // The second argument is the device language. The show at 0.05 seconds comes
                // before the main menu, and the later show comes after it.
                string output = game.Play("wait 0.05; show; wait 1; show", language);

                Assert.Contains("PanelLoading", output);
                Assert.Contains("== screen (" + expected + ") ==\nMainMenu\n  Panel\n    ButtonPlay", output);
                Assert.Contains("LabelHints \"" + hints + "\"", output);
            }
        }

        [Fact]
        public void SettingsButtonsFlipTheirSettingAndSurviveARestart()
        {
            using (var game = new GameRun())
            {
                // Every setting is flipped once before Play. The second run only starts and shows,
                // so what it prints comes from the save.
                string first = game.Play("wait 1; click ButtonSound; click ButtonMusic; click ButtonHints; click ButtonAds; click ButtonPlay; show");
                string second = game.Play("wait 1; show");

                Assert.Contains("[music] start Music", first);
                Assert.Contains("> click ButtonMusic\n[music] stop Music", first);
                // With sound off, no sound line follows the Play click.
                Assert.DoesNotMatch(new Regex("click ButtonPlay\n\\[sound\\]"), first);
                foreach (string shown in new[] { "[ButtonSoundOff]", "[ButtonMusicOff]", "LabelHints \"HINTS OFF\"", "LabelAds \"ADS -\"" })
                {
                    Assert.Contains(shown, second);
                }
                // Music stays off on the next start.
                Assert.DoesNotContain("[music] start", second);
            }
        }

        [Fact]
        public void RateOpensTheStorePageAndStopsTheRatingRequest()
        {
            using (var game = new GameRun())
            {
                string output = game.Play("wait 1; click ButtonRate");

                Assert.Contains("[url] market://details?id=", output);
                // The one click opens the page and sets both vote flags.
                Assert.True(game.Load().Player.DisabledVote);
                Assert.True(game.Load().Player.CastedVote);
            }
        }

        [Fact]
        public void MapsShowChaptersAndLevelsFromTheSaveAndBackReturns()
        {
            using (var game = new GameRun())
            {
                // Level 31 is the first of chapter 2, so chapter 1 is fully open, chapter 2 is
                // started and chapter 3 is locked.
                Database database = GameRun.Player(31);
                database.Player.LevelStars["L001"] = 3;
                database.Player.LevelStars["L002"] = 1;
                game.Save(database);

                string output = game.Play("wait 1; click ButtonPlay; show; click ButtonSelectChapter 1; show; key escape; click ButtonChapterBack; key escape");

                Assert.Contains("ButtonSelectChapter 1 (completed)\n    ButtonSelectChapter 2\n    ButtonSelectChapter 3 (lock)", output);
                // Nine chapter buttons on the chapter map and thirty level buttons on chapter 1's
                // map.
                Assert.Equal(9, Regex.Matches(output, "\n    ButtonSelectChapter \\d").Count);
                Assert.Equal(30, Regex.Matches(output, "      ButtonLevel ").Count);
                Assert.Contains("ButtonLevel \"1\" (star 1) (star 2) (star 3)\n      ButtonLevel \"2\" (star 1)\n      ButtonLevel \"3\"\n", output);
                // The escape on the level map prints nothing of its own. After the back button's
                // sound, the last escape quits the app.
                Assert.Contains("> key escape\n> click ButtonChapterBack\n[sound] Button\n> key escape\n[app] quit", output);
            }
        }

        [Fact]
        public void AdsLoadThroughTheDeviceStandIn()
        {
            using (var game = new GameRun())
            {
                string output = game.Play("wait 1; click ButtonAds; wait 31");

                Assert.Contains("[android] InterstitialAd.loadAd(", output);
                // Two loads that each release six handles give twelve Dispose lines.
                Assert.Contains("[android] AdView.loadAd(", output);
                // Both loads release every Java handle they take: the builder, its four answers and the request.
                Assert.Equal(12, Regex.Matches(output, "\\] (AdRequest\\$Builder|addTestDevice\\(\\)|build\\(\\))\\.Dispose\\(\\)").Count);
            }
        }
    }
}
