using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameModel;

namespace Tests
{
    /// <summary>
    /// Starts the example, the game's host, on a save folder of its own and plays a script on it as a
    /// player would; the text it prints is the result. Saves can be written before and read after.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        private static readonly GameModelSerializer Serializer = new GameModelSerializer();

        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            Directory.CreateDirectory(this.SaveFolder);
        }

        public string Play(string script, string language = "en_US.UTF-8")
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["MATCH3_SAVE_DIR"] = this.SaveFolder;
            start.Environment["LANG"] = language;
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(script.Replace("; ", "\n"));
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public Database Load()
        {
            using (FileStream stream = File.OpenRead(Path.Combine(this.SaveFolder, "player.data")))
            {
                return (Database)Serializer.Deserialize(stream, null, typeof(Database));
            }
        }

        public void Save(Database database)
        {
            using (FileStream stream = File.Create(Path.Combine(this.SaveFolder, "player.data")))
            {
                Serializer.Serialize(stream, database);
            }
        }

        /// <summary>
        /// A player who has finished the tutorials and unlocked levels up to the given number.
        /// </summary>
        public static Database Player(int levelUnlocked)
        {
            var database = new Database("player.data", "Player");
            database.UpdateAfterDeserialization();
            database.Player.LevelUnlocked = levelUnlocked;
            foreach (TutorialType tutorial in Enum.GetValues(typeof(TutorialType)))
            {
                database.Player.CompletedTutorials[tutorial] = true;
            }
            return database;
        }

        /// <summary>
        /// A saved game on a board given as 8 rows of 8 cells: a gem letter (R G B Y P W, as the
        /// example draws them) or '.', an optional effect mark (- | # + @) and an optional prop
        /// letter (b l s x) before the gem, cells separated by spaces.
        /// </summary>
        public static GameData Board(Database database, string levelId, int swapLimit, params string[] rows)
        {
            GameData game = database.Player.NewGame(levelId, swapLimit, 0f);
            var cells = new List<SerializedCell>();
            foreach (string row in rows)
            {
                foreach (string text in row.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var cell = new SerializedCell { GroupId = -1 };
                    foreach (char c in text)
                    {
                        int gem = "RGBYPW".IndexOf(c);
                        int effect = "#-|+@".IndexOf(c);
                        int prop = "blsx".IndexOf(c);
                        if (gem >= 0) cell.GroupId = gem + 1;
                        if (effect >= 0) cell.EffectType = new[] { EffectType.NineCells, EffectType.Horizontal, EffectType.Vertical, EffectType.BothLines, EffectType.HyperColor }[effect];
                        if (prop >= 0) cell.PropType |= new[] { PropType.Block, PropType.Lock, PropType.Skull, PropType.Spider }[prop];
                    }
                    cells.Add(cell);
                }
            }
            game.Cells = cells.ToArray();
            database.Player.SavedGames[levelId] = game;
            return game;
        }

        /// <summary>
        /// A board with many moves and no match on it: pairs of gems, R G B Y P W shifted by one each
        /// row (gem x/2 + y mod 6), but for
        /// the cells given as "x,y=cell", and a block in the bottom-right corner that keeps the level going.
        /// </summary>
        public static string[] Rows(params string[] changes)
        {
            var cells = new string[8, 8];
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                    cells[x, y] = "RGBYPW"[(x / 2 + y) % 6].ToString();
            cells[7, 7] = "b" + cells[7, 7];
            foreach (string change in changes)
            {
                string[] parts = change.Split(',', '=');
                cells[int.Parse(parts[0]), int.Parse(parts[1])] = parts[2];
            }
            var rows = new string[8];
            for (int y = 0; y < 8; y++)
            {
                var row = new string[8];
                for (int x = 0; x < 8; x++) row[x] = cells[x, y];
                rows[y] = string.Join(" ", row);
            }
            return rows;
        }

        /// <summary>
        /// The cell in column x, row y of the last board the output shows: prop, gem and effect marks.
        /// </summary>
        public static string Cell(string output, int x, int y)
        {
            string[] lines = output.Substring(output.LastIndexOf("board:\n")).Split('\n');
            return lines[2 + y].PadRight(36).Substring(4 + x * 4, 3);
        }

        public void Dispose()
        {
            Directory.Delete(this.SaveFolder, true);
        }
    }
}
