/*
 * Reads and writes saved data as files in Application.persistentDataPath through one shared
 * GameModelSerializer. The user list loads lazily the first time User is read, or is created new
 * when its file is absent. LoadDatabase then loads the database named by the user's selected
 * entry, or creates an empty one under that file name. SaveUser writes the user file, and also the
 * database once LoadDatabase has run. Clone deep-copies a value through the same serializer.
 */
using System.IO;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Loads and saves the user list and the selected user's database in Application.persistentDataPath.
    /// </summary>
    public static class Persistence
    {
        private const string UserFileName = "user.data";

        private static readonly GameModelSerializer Serializer = new GameModelSerializer();

        private static UserModel user;

        /// <summary>
        /// The selected user's database; null until LoadDatabase.
        /// </summary>
        public static Database Database { get; private set; }

        private static UserModel User
        {
            get
            {
                if (user == null)
                {
                    user = Load<UserModel>(UserFileName) ?? new UserModel(true);
                    // This runs for a freshly created model as well as for a loaded one.
                    user.UpdateAfterDeserialization();
                }

                return user;
            }
        }

        public static void LoadDatabase()
        {
            UserName selected = User.SelectedDatabase;
            Database = Load<Database>(selected.FileName) ?? new Database(selected.FileName, selected.Name);
            Database.UpdateAfterDeserialization();
        }

        public static void SaveDatabase()
        {
            // Database is null before LoadDatabase, so calling this first throws
            // NullReferenceException.
            Save(Database.FileName, Database);
        }

        /// <summary>
        /// Saves the user list and, once it is loaded, the selected user's database with its player.
        /// </summary>
        public static void SaveUser()
        {
            Save(UserFileName, User);
            if (Database != null)
            {
                SaveDatabase();
            }
        }

        public static T Clone<T>(T value)
        {
            return (T)Serializer.DeepClone(value);
        }

        private static T Load<T>(string fileName) where T : class
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            if (!File.Exists(path))
            {
                // A missing file gives null, and callers fall back to a new object with ??;
                // exceptions from reading or deserializing are not caught here.
                return null;
            }

            using (FileStream stream = File.OpenRead(path))
            {
                return (T)Serializer.Deserialize(stream, null, typeof(T));
            }
        }

        private static void Save(string fileName, object value)
        {
            // File.Create replaces any existing file of that name.
            using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
            {
                Serializer.Serialize(stream, value);
            }
        }
    }
}
