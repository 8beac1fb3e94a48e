/*
 * Keeps the list of user profiles, each pairing a data file name with a display name, plus the
 * selected entry and several integer fields. A new instance starts with an empty list. After
 * loading, UpdateAfterDeserialization makes sure at least one profile exists by adding a default
 * entry and selecting it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
    [ProtoContract]
    public class UserModel
    {
        public const int GameVersionCode = 1;

        public const int SerialVersionCode = 1;

        [ProtoMember(100)]
        public int VersionCode;

        [ProtoMember(200)]
        public List<UserName> UserNames;

        [ProtoMember(300)]
        public UserName SelectedDatabase;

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

        public UserModel()
        {
            this.UserNames = new List<UserName>();
        }

        /// <summary>
        /// With false, fields keep their defaults: VersionCode stays 0 and UserNames stays null.
        /// </summary>
        public UserModel(bool initializeNew)
        {
            if (initializeNew == false)
            {
                return;
            }

            this.VersionCode = SerialVersionCode;
            this.UserNames = new List<UserName>();
        }

        public void UpdateAfterDeserialization()
        {
            // A non-empty loaded list is kept as is, and SelectedDatabase is left unchanged.
            if (this.UserNames.Count != 0)
            {
                return;
            }

            this.UserNames.Add(this.SelectedDatabase = new UserName(@"player.data", "Player"));
        }
    }
}
