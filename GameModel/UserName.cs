/*
 * Serializable pair of a data file name and a display name; the parameterless constructor leaves
 * both null.
 */
using ProtoBuf;

namespace GameModel
{
    [ProtoContract]
    public class UserName
    {
        [ProtoMember(100)]
        public string FileName;

        [ProtoMember(200)]
        public string Name;

        public UserName()
        {
        }

        public UserName(string fileName, string name)
        {
            this.FileName = fileName;
            this.Name = name;
        }
    }
}
