using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
    /// <summary>
    /// Сериализуемый контейнер для данных игровой сессии.
    /// </summary>
    [ProtoContract]
    public class GameData
    {
        /// <summary>
        /// Код версии контента при генерации случайных элементов.
        /// </summary>
        [ProtoMember(1)]
        public int GameVersionCode;

        /// <summary>
        /// Уникальный идентификатор игровой сессии.
        /// </summary>
        [ProtoMember(100)]
        public int GameId;

        /// <summary>
        /// Уникальный идентификатор игрового уровня.
        /// </summary>
        [ProtoMember(200)]
        public string LevelId;

        /// <summary>
        /// Индекс используемого поля в настройках игры.
        /// </summary>
        [ProtoMember(250)]
        public int FieldIndex;

        /// <summary>
        /// Уточненный лимит перемещений за игру.
        /// </summary>
        [ProtoMember(300)]
        public int SwapLimit;

        /// <summary>
        /// Уточненный лимит времени, если игра на время.
        /// </summary>
        [ProtoMember(400)]
        public float TimeLimit;

        /// <summary>
        /// Текущий игровой счет.
        /// </summary>
        [ProtoMember(500)]
        public long Score;

        /// <summary>
        /// Количество аннигилированных элементов.
        /// </summary>
        [ProtoMember(525)]
        public int ItemsConsumed;

        /// <summary>
        /// Количество собранных камушков серой маны.
        /// </summary>
        [ProtoMember(530)]
        public int GrayMana;

        /// <summary>
        /// Количество собранных камушков синей маны.
        /// </summary>
        [ProtoMember(540)]
        public int BlueMana;

        /// <summary>
        /// Количество собранных элементов по типам.
        /// </summary>
        [ProtoMember(550)]
        public Dictionary<int, int> CollectedItems;

        /// <summary>
        /// Количество собранных игровых монет.
        /// </summary>
        [ProtoMember(575)]
        public int Coins;


        /// <summary>
        /// Словарь собранных эффектов.
        /// </summary>
        [ProtoMember(600)]
        public Dictionary<EffectType, int> EffectCount;

        /// <summary>
        /// Данные игровых ячеек в последовательном порядке.
        /// </summary>
        [ProtoMember(700)]
        public SerializedCell[] Cells;

        /// <summary>
        /// Был ли создан HyperColor бустер в игре.
        /// </summary>
        [ProtoMember(800)]
        public bool HyperColorCreated;




        public GameData()
        {
            this.EffectCount = new Dictionary<EffectType, int>();
            this.Cells = new SerializedCell[0];
            this.CollectedItems = new Dictionary<int, int>();
        }

        internal GameData(int gameVersionCode, int gameId, string levelId, int swapLimit, float timeLimit)
        {
            this.GameId = gameId;
            this.LevelId = levelId;
            this.GameVersionCode = gameVersionCode;
            this.SwapLimit = swapLimit;
            this.TimeLimit = timeLimit;
            this.Score = 0;
            this.EffectCount = new Dictionary<EffectType, int>();
            this.CollectedItems = new Dictionary<int, int>();
            this.Cells = new SerializedCell[0];
        }

        public void SetupCells(IGridModel gridModel)
        {
            if (gridModel != null)
            {
                int w = gridModel.Width;
                int h = gridModel.Height;

                if (this.Cells.Length != w * h)
                {
                    this.Cells = new SerializedCell[w * h];
                }

                for (int j = 0; j < h; j++)
                {
                    for (int i = 0; i < w; i++)
                    {
                        this.Cells[j * w + i] = gridModel.GetCell(i, j);
                    }
                }
            }
        }
    }
}
