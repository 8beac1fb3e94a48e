using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
    /// <summary>
    /// Контейнер данных о результатах игры.
    /// </summary>
    [ProtoContract]
    public class ScoreData
    {
        /// <summary>
        /// Список рекордов.
        /// </summary>
        [ProtoMember(100)]
        public List<ScoreRow> Rows;

        public ScoreData()
        {
            this.Rows = new List<ScoreRow>();
        }
    }

    /// <summary>
    /// Строка таблицы результатов.
    /// </summary>
    [ProtoContract]
    public class ScoreRow
    {
        /// <summary>
        /// Код версии контента, при которой была записана игровая сессия с рекордом.
        /// </summary>
        [ProtoMember(1)]
        public int GameVersionCode;

        /// <summary>
        /// Уникальный идентификатор игровой сессии.
        /// </summary>
        [ProtoMember(100)]
        public int GameId;

        /// <summary>
        /// Дата игровой сессии.
        /// </summary>
        [ProtoMember(200)]
        public DateTime Date;

        /// <summary>
        /// Игровой результат.
        /// </summary>
        [ProtoMember(300)]
        public long Score;

        public static readonly IComparer<ScoreRow> RowComparer = new Comparer();
        
        /// <summary>
        /// Сравнивает строки для вывода на экран. Выше результат, более свежая версия игры.
        /// </summary>
        private class Comparer : IComparer<ScoreRow>
        {
            public int Compare(ScoreRow x, ScoreRow y)
            {
                // ReSharper disable once PossibleNullReferenceException
                int result = y.GameVersionCode.CompareTo(x.GameVersionCode);

                if (result != 0)
                {
                    return result;
                }

                return y.Score.CompareTo(x.Score);
            }
        }
    }
}
