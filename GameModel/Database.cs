using ProtoBuf;

namespace GameModel
{
    /// <summary>
    /// Собирает модель данных пользователя и команды для работы с ними.
    /// </summary>
    [ProtoContract]
    public class Database
    {
        /// <summary>
        /// Код версии текущего формата содержимого.
        /// </summary>
        public const int DatabaseVersionCode = 2;

        /// <summary>
        /// Код формата содержимого этого файла.
        /// </summary>
        [ProtoMember(100)]
        public int VersionCode;

        /// <summary>
        /// Файл для записи текущих данных.
        /// </summary>
        [ProtoMember(200)]
        public string FileName;

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        [ProtoMember(300)]
        public string UserName;

        /// <summary>
        /// Уникальный счетчик для идентификации игры.
        /// </summary>
        [ProtoMember(400)]
        public int GameIdCycle;

        /// <summary>
        /// Данные о прогрессе пользователя игрока.
        /// </summary>
        [ProtoMember(500)]
        public PlayerData Player;

        /// <summary>
        /// Флаг автологина Facebook.
        /// </summary>
        [ProtoMember(600)]
        public bool FacebookAutoLogin;

        /// <summary>
        /// Условное слово-код.
        /// </summary>
        [ProtoMember(2000)]
        public int Code1;

        /// <summary>
        /// Условное слово-код.
        /// </summary>
        [ProtoMember(2001)]
        public int Code2;

        /// <summary>
        /// Условное слово-код.
        /// </summary>
        [ProtoMember(2002)]
        public int Code3;

        /// <summary>
        /// Счетчик ротации рекламы.
        /// </summary>
        [ProtoMember(2003)]
        public int InterstitialRotation;

        /// <summary>
        /// Флаг включения межстраничной рекламы.
        /// </summary>
        [ProtoMember(2004)]
        public bool InterstitialEnabled;

        public Database()
        {
        }

        public Database(string fileName, string userName)
        {
            this.FileName = fileName;
            this.UserName = userName;
            this.VersionCode = DatabaseVersionCode;

            this.InterstitialEnabled = true;
        }

        /// <summary>
        /// Обновляет параметры модели после десериализации, в соответствии с форматом версий.
        /// </summary>
        public void UpdateAfterDeserialization()
        {
            if (this.Player == null)
            {
                this.Player = new PlayerData(true);
            }

            if (this.VersionCode >= DatabaseVersionCode)
            {
                return;
            }

            this.VersionCode = DatabaseVersionCode;
            this.InterstitialEnabled = true;
        }
    }
}
