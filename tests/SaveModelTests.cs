/*
 * Round-trips the save model through GameModelSerializer with protobuf-net streams and compares
 * field by field what comes back. NewDatabase fills a player with values in each kind of
 * collection, plus one game stored both as the current game and among the saved games. Other tests
 * cover the user list, score rows, a message the serializer must refuse, the upgrade of an old
 * file, score ordering and stats counting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameModel;
using ProtoBuf;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The save model through the hand-written serializer, as the game calls it.
    /// </summary>
    public class SaveModelTests
    {
        private static readonly GameModelSerializer Serializer = new GameModelSerializer();

        /// <summary>
        /// Writes the value and rewinds so reading starts at the first byte. It then reads a new
        /// object of type T, with null as the existing instance to merge into.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, value);
                stream.Position = 0;
                return (T)Serializer.Deserialize(stream, null, typeof(T));
            }
        }

        private static Database NewDatabase()
        {
            // Called before Player is read, as for a loaded file.
            var database = new Database("player.data", "Player");
            database.UpdateAfterDeserialization();
            var player = database.Player;
            player.LevelUnlocked = 12;
            player.LevelStars["L001"] = 3;
            player.Boosters[BoosterType.BothLines] = 4;
            player.ActivatedBoosters[BoosterType.Shuffle] = true;
            player.CompletedTutorials[TutorialType.Moves] = true;
            player.CompletedTutorials[TutorialType.Swap] = true;
            // Compared below by Ticks only, so the Kind set here is not part of the check.
            player.CoinCollectionTime["daily"] = new DateTime(2026, 12, 18, 10, 30, 0, DateTimeKind.Utc);
            player.TimeRemaining["L001"] = 12.5;
            player.PlayTimeSeconds = 321.25;
            player.SoundOn = false;
            player.LevelVote = 200;

            var game = player.NewGame("L002", 25, 0f);
            game.FieldIndex = 1;
            game.GrayMana = 40;
            game.CollectedItems[3] = 17;
            game.EffectCount[EffectType.HyperColor] = 2;
            // The cells cover a combined Block | Lock flag value and a negative group id.
            game.Cells = new[]
            {
                new SerializedCell { GroupId = 1, EffectType = EffectType.Vertical, PropType = PropType.Block | PropType.Lock },
                new SerializedCell { GroupId = 6, EffectType = EffectType.HyperColor, PropType = PropType.Spider },
                new SerializedCell { GroupId = -1, EffectType = EffectType.None, PropType = PropType.Skull },
            };
            player.CurrentGame = game;
            // The same object sits in both places. After loading, both copies are checked against
            // it.
            player.SavedGames[game.LevelId] = game;
            return database;
        }

        private static void AssertSameDatabase(Database expected, Database actual)
        {
            Assert.Equal(expected.VersionCode, actual.VersionCode);
            Assert.Equal(expected.FileName, actual.FileName);
            Assert.Equal(expected.InterstitialEnabled, actual.InterstitialEnabled);
            PlayerData e = expected.Player, a = actual.Player;
            Assert.Equal(e.GameIdCycle, a.GameIdCycle);
            Assert.Equal(e.LevelUnlocked, a.LevelUnlocked);
            Assert.Equal(e.LevelStars, a.LevelStars);
            Assert.Equal(e.Boosters, a.Boosters);
            Assert.Equal(e.ActivatedBoosters, a.ActivatedBoosters);
            Assert.Equal(e.CompletedTutorials, a.CompletedTutorials);
            Assert.Equal(e.CoinCollectionTime["daily"].Ticks, a.CoinCollectionTime["daily"].Ticks);
            Assert.Equal(e.TimeRemaining, a.TimeRemaining);
            Assert.Equal(e.PlayTimeSeconds, a.PlayTimeSeconds);
            Assert.Equal(e.HintsOn, a.HintsOn);
            Assert.Equal(e.SoundOn, a.SoundOn);
            Assert.Equal(e.LevelVote, a.LevelVote);
            foreach (GameData game in new[] { a.CurrentGame, a.SavedGames["L002"] })
            {
                Assert.Equal(e.CurrentGame.LevelId, game.LevelId);
                Assert.Equal(e.CurrentGame.SwapLimit, game.SwapLimit);
                Assert.Equal(e.CurrentGame.FieldIndex, game.FieldIndex);
                Assert.Equal(e.CurrentGame.GrayMana, game.GrayMana);
                Assert.Equal(e.CurrentGame.CollectedItems, game.CollectedItems);
                Assert.Equal(e.CurrentGame.EffectCount, game.EffectCount);
                Assert.Equal(e.CurrentGame.Cells, game.Cells);
            }
        }

        [Fact]
        public void DatabaseComesBackEqualFromSaveAndClone()
        {
            Database database = NewDatabase();

            AssertSameDatabase(database, RoundTrip(database));
            // DeepClone goes through the same serializer, so both paths must keep every field.
            AssertSameDatabase(database, (Database)Serializer.DeepClone(database));
        }

        [Fact]
        public void UserModelAndScoresComeBackEqual()
        {
            var users = new UserModel(true);
            users.UpdateAfterDeserialization();
            // The new name is added and selected in one step. After loading, the selection is
            // checked by its Name.
            users.UserNames.Add(users.SelectedDatabase = new UserName("second.data", "Second"));
            var scores = new ScoreData();
            scores.Rows.Add(new ScoreRow { GameVersionCode = 1, GameId = 7, Score = 1200, Date = new DateTime(2026, 1, 2) });

            UserModel loaded = RoundTrip(users);
            ScoreData loadedScores = RoundTrip(scores);

            // player.data is already in the list before second.data is added, and the order must
            // survive the round trip.
            Assert.Equal(new[] { "player.data", "second.data" }, loaded.UserNames.ConvertAll(u => u.FileName));
            Assert.Equal("Second", loaded.SelectedDatabase.Name);
            ScoreRow row = Assert.Single(loadedScores.Rows);
            Assert.Equal(7, row.GameId);
            Assert.Equal(1200, row.Score);
            Assert.Equal(new DateTime(2026, 1, 2), row.Date);
        }

        [Fact]
        public void CellWithUnknownEffectIsRefusedOnLoad()
        {
            var stream = new MemoryStream();
            // Writes by hand a message holding only field 200 as a varint of 3. Closing the writer
            // before rewinding puts the bytes into the stream.
            var writer = ProtoWriter.Create(stream, Serializer, null);
            ProtoWriter.WriteFieldHeader(200, WireType.Variant, writer);
            ProtoWriter.WriteInt32(3, writer);
            writer.Close();
            stream.Position = 0;

            Assert.Throws<ProtoException>(() => Serializer.Deserialize(stream, null, typeof(SerializedCell)));
        }

        [Fact]
        public void UpdateAfterDeserializationUpgradesOldFiles()
        {
            // A version 1 database with nothing else set, and a UserModel from the parameterless
            // constructor, are loaded as an old file would be.
            var old = new Database { VersionCode = 1 };
            var users = new UserModel();

            old.UpdateAfterDeserialization();
            users.UpdateAfterDeserialization();

            Assert.NotNull(old.Player);
            Assert.True(old.Player.HintsOn);
            Assert.True(old.InterstitialEnabled);
            Assert.Equal(Database.DatabaseVersionCode, old.VersionCode);
            Assert.Equal("player.data", Assert.Single(users.UserNames).FileName);
            Assert.Same(users.UserNames[0], users.SelectedDatabase);
        }

        [Fact]
        public void RowComparerPutsNewerVersionsThenHigherScoresFirst()
        {
            var rows = new List<ScoreRow>
            {
                new ScoreRow { GameVersionCode = 1, Score = 900 },
                new ScoreRow { GameVersionCode = 2, Score = 100 },
                new ScoreRow { GameVersionCode = 1, Score = 1000 },
            };

            // Sorts by higher GameVersionCode first, then by higher Score. So version 2 with 100
            // leads, followed by 1000 and 900 from version 1.
            rows.Sort(ScoreRow.RowComparer);

            Assert.Equal(new long[] { 100, 1000, 900 }, rows.ConvertAll(r => r.Score));
        }

        [Fact]
        public void UpdateStatsCountsWinsAndEachKindOfLoss()
        {
            var player = new PlayerData(true);
            player.CurrentGame = player.NewGame("L005", 20, 0f);

            // The arguments, as the assertions read them, are won, money, time left, stars, lost
            // on time and blocks. That gives two wins, stars 3 + 2 = 5, time 2.5 + 1 = 3.5, and
            // money 5 + 1 + 2 = 8, which counts on a loss too. Of the two losses, one is on time
            // and one on moves, and the moves loss adds 4 blocks.
            player.UpdateStats(true, 5, 2.5f, 3, false, 0);
            player.UpdateStats(true, 1, 1f, 2, false, 0);
            player.UpdateStats(false, 0, 0f, 0, true, 0);
            player.UpdateStats(false, 2, 0f, 0, false, 4);

            Assert.Equal(2, player.WinCounter["L005"]);
            Assert.Equal(5, player.StarsCollected["L005"]);
            Assert.Equal(3.5, player.TimeRemaining["L005"]);
            Assert.Equal(8, player.MoneyCollected["L005"]);
            Assert.Equal(2, player.LoseCounter["L005"]);
            Assert.Equal(1, player.LoseTimeCounter["L005"]);
            Assert.Equal(1, player.LoseMovesCounter["L005"]);
            Assert.Equal(4, player.LoseBlocksCounter["L005"]);
        }
    }
}
