using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
    /// <summary>
    /// Контейнер для хранения прогресса игрока: игры, статистика.
    /// </summary>
    [ProtoContract]
    public class PlayerData
    {
        /// <summary>
        /// Код версии контента генератора случайных элементов игры. При смене кода все последующие сохранения не будут совместимы.
        /// </summary>
        public const int GameVersionCode = 1;

        /// <summary>
        /// Код версии формата сохранённых данных. Можно использовать для реализации обратной совместимости при обновлении версий приложения.
        /// </summary>
        public const int SerialVersionCode = 1;

        /// <summary>
        /// Код версии этого контейнера данных.
        /// </summary>
        [ProtoMember(100)]
        public int ModelVersionCode;

        /// <summary>
        /// Простой счётчик идентификаторов игровых сессий.
        /// </summary>
        [ProtoMember(200)]
        public int GameIdCycle;

        /// <summary>
        /// Текущая игровая сессия, если есть.
        /// </summary>
        [ProtoMember(300)]
        public GameData CurrentGame;

        /// <summary>
        /// Сохранённые ранее игровые сессии.
        /// </summary>
        [ProtoMember(305)]
        public Dictionary<string, GameData> SavedGames;

        /// <summary>
        /// Открытый уровень для игры. Условно <see cref="LevelConsumed"/>, <see cref="LevelConsumed"/>.
        /// </summary>
        [ProtoMember(310)]
        public int LevelUnlocked;

        /// <summary>
        /// Пройденный уровень игры. Условно <see cref="LevelUnlocked"/>, <see cref="LevelConsumed"/>.
        /// </summary>
        [ProtoMember(320)]
        public int LevelConsumed;

        /// <summary>
        /// Заработанные звёзды за уровени.
        /// </summary>
        [ProtoMember(330)]
        public Dictionary<string, int> LevelStars;

        /// <summary>
        /// Текущее значение монет.
        /// </summary>
        [ProtoMember(400)]
        public int Coins;

        /// <summary>
        /// Текущее количество очков в списке игроков.
        /// </summary>
        [ProtoMember(410)]
        public int CoinScore;

        /// <summary>
        /// Время для начисления монет.
        /// </summary>
        [ProtoMember(420)]
        public Dictionary<string, DateTime> CoinCollectionTime;

        /// <summary>
        /// Текущее значение бустеров.
        /// </summary>
        [ProtoMember(500)]
        public Dictionary<BoosterType, int> Boosters;

        /// <summary>
        /// Текущее значение бустеров в играх.
        /// </summary>
        [ProtoMember(510)]
        public Dictionary<BoosterType, bool> ActivatedBoosters;

        /// <summary>
        /// Включены ли всплывающие подсказки.
        /// </summary>
        [ProtoMember(600)]
        public bool HintsOn;

        /// <summary>
        /// Включено ли проигрывание музыки.
        /// </summary>
        [ProtoMember(700)]
        public bool MusicOn;

        /// <summary>
        /// Включено ли проигрывание звуков.
        /// </summary>
        [ProtoMember(710)]
        public bool SoundOn;

        /// <summary>
        /// Флаги отключения подсказок в случае отказа в голосовании.
        /// </summary>
        [ProtoMember(800)]
        public bool DisabledVote;

        /// <summary>
        /// Флаг подтверждения голосования.
        /// </summary>
        [ProtoMember(810)]
        public bool CastedVote;

        /// <summary>
        /// Трек номер следующего уровня для голосования.
        /// </summary>
        [ProtoMember(820)]
        public int LevelVote;

        /// <summary>
        /// Суммарное время игры в секундах.
        /// </summary>
        [ProtoMember(1000)]
        public double PlayTimeSeconds;

        /// <summary>
        /// Словарь завершенных обучалок.
        /// </summary>
        [ProtoMember(1100)]
        public Dictionary<TutorialType, bool> CompletedTutorials;

        /// <summary>
        /// Статистика по уровням (победы)
        /// </summary>
        [ProtoMember(3000)]
        public Dictionary<string, int> WinCounter;

        /// <summary>
        /// Статистика по уровням (проигрыши)
        /// </summary>
        [ProtoMember(3010)] public Dictionary<string, int> LoseCounter;

        /// <summary>
        /// Статистика по уровням (проигрыши таймер)
        /// </summary>
        [ProtoMember(3011)] public Dictionary<string, int> LoseTimeCounter;

        /// <summary>
        /// Статистика по уровням (проигрыши лок)
        /// </summary>
        [ProtoMember(3012)] public Dictionary<string, int> LoseBlocksCounter;

        /// <summary>
        /// Статистика по уровням (проигрыши мувс)
        /// </summary>
        [ProtoMember(3013)] public Dictionary<string, int> LoseMovesCounter;

        /// <summary>
        /// Статистика по уровням (очки)
        /// </summary>
        [ProtoMember(3020)]
        public Dictionary<string, int> MoneyCollected;

        /// <summary>
        /// Статистика по уровням (время)
        /// </summary>
        [ProtoMember(3030)]
        public Dictionary<string, double> TimeRemaining;

        /// <summary>
        /// Статистика по уровням (звезды)
        /// </summary>
        [ProtoMember(3040)]
        public Dictionary<string, int> StarsCollected;

        /// <summary>
        /// Статистика по уровням (мувы использовано)
        /// </summary>
        [ProtoMember(3050)]
        public Dictionary<string, int> MovesUsed;

        /// <summary>
        /// Статистика по уровням (максимум мувс, максимум использовано)
        /// </summary>
        [ProtoMember(3060)]
        public Dictionary<string, int> MaxMovesUsed;

        /// <summary>
        /// Статистика по уровням (оставшихся мувов, минимум использовано)
        /// </summary>
        [ProtoMember(3070)]
        public Dictionary<string, int> MinMovesUsed;




        public PlayerData()
        {
            this.SavedGames = new Dictionary<string, GameData>();
            this.LevelStars = new Dictionary<string, int>();
            this.Boosters = new Dictionary<BoosterType, int>();
            this.ActivatedBoosters = new Dictionary<BoosterType, bool>();
            this.CoinCollectionTime = new Dictionary<string, DateTime>();
            this.CompletedTutorials = new Dictionary<TutorialType, bool>();

            this.WinCounter = new Dictionary<string, int>();
            this.LoseCounter = new Dictionary<string, int>();
            this.LoseTimeCounter = new Dictionary<string, int>();
            this.LoseBlocksCounter = new Dictionary<string, int>();
            this.LoseMovesCounter = new Dictionary<string, int>();
            this.MoneyCollected = new Dictionary<string, int>();
            this.TimeRemaining = new Dictionary<string, double>();
            this.StarsCollected = new Dictionary<string, int>();
            this.MovesUsed = new Dictionary<string, int>();
            this.MaxMovesUsed = new Dictionary<string, int>();
            this.MinMovesUsed = new Dictionary<string, int>();
        }

        public PlayerData(bool initializeNew)
        {
            //Обратить внимание, что коллекции создаются пустыми целенаправленно для совместимости при десериализации.
            //И FillBoosters добавляет только отсутствующие элементы.

            if (initializeNew == false)
            {
                return;
            }

            this.ModelVersionCode = SerialVersionCode;

            this.HintsOn = true;
            this.MusicOn = true;
            this.SoundOn = true;
            this.CurrentGame = null;

            this.SavedGames = new Dictionary<string, GameData>();
            this.LevelStars = new Dictionary<string, int>();
            this.Boosters = new Dictionary<BoosterType, int>();
            this.ActivatedBoosters = new Dictionary<BoosterType, bool>();
            this.CoinCollectionTime = new Dictionary<string, DateTime>();
            this.CompletedTutorials = new Dictionary<TutorialType, bool>();

            this.WinCounter = new Dictionary<string, int>();
            this.LoseCounter = new Dictionary<string, int>();
            this.LoseTimeCounter = new Dictionary<string, int>();
            this.LoseBlocksCounter = new Dictionary<string, int>();
            this.LoseMovesCounter = new Dictionary<string, int>();
            this.MoneyCollected = new Dictionary<string, int>();
            this.TimeRemaining = new Dictionary<string, double>();
            this.StarsCollected = new Dictionary<string, int>();
            this.MovesUsed = new Dictionary<string, int>();
            this.MaxMovesUsed = new Dictionary<string, int>();
            this.MinMovesUsed = new Dictionary<string, int>();
            
            this.FillBoosters();
        }

        private void FillBoosters()
        {
            foreach (var type in BoosterTools.All)
            {
                if (this.Boosters.ContainsKey(type) == false)
                {
                    this.Boosters.Add(type, 0);
                }

                if (this.ActivatedBoosters.ContainsKey(type) == false)
                {
                    this.ActivatedBoosters.Add(type, false);
                }
            }
        }

        /// <summary>
        /// Генерирует игровую сессию с уникальным идентификатором.
        /// </summary>
        /// <param name="levelId">Уровень игры.</param>
        /// <param name="swapLimit">Лимит перемещений в игре.</param>
        /// <param name="timeLimit">Лимит времени в игре.</param>
        /// <returns></returns>
        public GameData NewGame(string levelId, int swapLimit, float timeLimit)
        {
            return new GameData(GameVersionCode, ++GameIdCycle, levelId, swapLimit, timeLimit);
        }

        /// <summary>
        /// Обновляет данные игровой сессии.
        /// </summary>
        /// <param name="gridModel">Игровое поле</param>
        public void UpdateCurrentGame(IGridModel gridModel)
        {
            if (this.CurrentGame == null)
            {
                return;
            }

            this.CurrentGame.SetupCells(gridModel);
        }

        public void UpdateStats(bool win, int coins, float timeRemaining, int stars, bool loseTime, int loseBlocks)
        {
            if (this.CurrentGame == null)
            {
                return;
            }

            var counter = win ? this.WinCounter : this.LoseCounter;
            var levelId = this.CurrentGame.LevelId;

            int value;

            if (!counter.TryGetValue(levelId, out value))
            {
                counter.Add(levelId, 1);
            }
            else
            {
                counter[levelId] = value + 1;
            }

            if (!this.MoneyCollected.TryGetValue(levelId, out value))
            {
                this.MoneyCollected.Add(levelId, coins);
            }
            else
            {
                this.MoneyCollected[levelId] = value + coins;
            }

            double dValue;

            if (!win)
            {
                var loseCounter = loseTime ? this.LoseTimeCounter : this.LoseMovesCounter;

                if (!loseCounter.TryGetValue(levelId, out value))
                {
                    loseCounter.Add(levelId, 1);
                }
                else
                {
                    loseCounter[levelId] = value + 1;
                }

                if (!this.LoseBlocksCounter.TryGetValue(levelId, out value))
                {
                    this.LoseBlocksCounter.Add(levelId, loseBlocks);
                }
                else
                {
                    this.LoseBlocksCounter[levelId] = value + loseBlocks;
                }
            }
            else
            {
                if (!this.TimeRemaining.TryGetValue(levelId, out dValue))
                {
                    this.TimeRemaining.Add(levelId, timeRemaining);
                }
                else
                {
                    this.TimeRemaining[levelId] = dValue + timeRemaining;
                }

                if (!this.StarsCollected.TryGetValue(levelId, out value))
                {
                    this.StarsCollected.Add(levelId, stars);
                }
                else
                {
                    this.StarsCollected[levelId] = value + stars;
                }
            }
        }
    }
}
