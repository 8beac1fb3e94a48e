/*
 * Implements a protobuf-net TypeModel by hand for the save types. Every class, key/value pair and
 * enum that appears in a save has its own static Write and Read overload, and these overloads call
 * each other to walk nested data. Serialize and Deserialize receive an integer key that GetKeyImpl
 * found in knownTypes, then switch on it to reach the matching overload, so the table and both
 * switches must stay in step. Writers emit a field header and then its value, and they skip fields
 * that hold their default. Readers loop over headers, switch on the field number and skip numbers
 * they do not know. Nested records, dictionary entries and cells are wrapped in
 * StartSubItem/EndSubItem blocks, so each one is length-prefixed on the wire and read only within
 * its own bounds.
 */
using ProtoBuf.Meta;
using ProtoBuf;
using System.Collections.Generic;
using System;
/// <summary>
/// Deriving from TypeModel lets an instance be used wherever protobuf-net expects a model. The base
/// class owns the stream and calls GetKeyImpl, Serialize and Deserialize; all the actual work is
/// done by the static overloads below, and no instance state is kept.
/// </summary>
public sealed class GameModelSerializer : TypeModel
{
    /// <summary>
    /// Maps each supported runtime type to the key that Serialize and Deserialize switch on. The
    /// capacity of 21 equals the number of entries, keys 0 through 20. A new type needs an entry
    /// here with the next free key, plus a matching case in both switches, or the model reports it
    /// as unknown.
    /// </summary>
    private static readonly Dictionary<Type, int> knownTypes = new Dictionary<Type,int>(21);
    /// <summary>
    /// The static constructor runs once, before the class is first used, so the table is complete
    /// before any lookup. After that the table is only read, so concurrent lookups can share it
    /// without locking.
    /// </summary>
    static GameModelSerializer()
    {
        // Keys 0 to 7 are the record classes. The numbers matter only inside this class: they are
        // the case labels of Serialize and Deserialize and never appear in the saved bytes.
        knownTypes.Add(typeof(global::GameModel.Database), 0);
        knownTypes.Add(typeof(global::GameModel.GameData), 1);
        knownTypes.Add(typeof(global::GameModel.PlayerData), 2);
        knownTypes.Add(typeof(global::GameModel.ScoreData), 3);
        knownTypes.Add(typeof(global::GameModel.ScoreRow), 4);
        knownTypes.Add(typeof(global::GameModel.SerializedCell), 5);
        knownTypes.Add(typeof(global::GameModel.UserModel), 6);
        knownTypes.Add(typeof(global::GameModel.UserName), 7);
        // Keys 8 to 16 are the closed KeyValuePair types. Each dictionary field is saved as a run
        // of pair records, so every key/value combination used by a dictionary property needs its
        // own entry here and its own Write/Read pair.
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<int, int>), 8);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<global::GameModel.EffectType, int>), 9);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<string, global::GameModel.GameData>), 10);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<string, int>), 11);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>), 12);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, int>), 13);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, bool>), 14);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<global::GameModel.TutorialType, bool>), 15);
        knownTypes.Add(typeof(global::System.Collections.Generic.KeyValuePair<string, double>), 16);
        // Keys 17 to 20 let a bare enum value be written or read at the top level. Inside records,
        // enums are written inline by the record and pair writers and do not pass through these
        // keys.
        knownTypes.Add(typeof(global::GameModel.EffectType), 17);
        knownTypes.Add(typeof(global::GameModel.PropType), 18);
        knownTypes.Add(typeof(global::GameModel.BoosterType), 19);
        knownTypes.Add(typeof(global::GameModel.TutorialType), 20);
    }
    /// <summary>
    /// Writes a Database's fields in rising field-number order, each only when it differs from its
    /// type's default. When the Database is nested, the caller has already opened the enclosing
    /// block and will close it.
    /// </summary>
    private static void Write(global::GameModel.Database obj, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact Database type is accepted. A subclass could carry fields this writer does
        // not know, so ThrowUnexpectedSubtype raises an exception before any byte of the record is
        // written.
        if (obj.GetType() != typeof(global::GameModel.Database)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.Database), obj.GetType());
        {
            // A zero version code is left out entirely, so on load the property keeps whatever a
            // new Database starts with. For a value that is written, field 100 as a varint gives
            // the tag (100 << 3) | 0 = 800, which needs two bytes.
            int val = obj.VersionCode;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // FileName and UserName are length-delimited strings: a varint length, then the UTF-8
            // bytes. A null string writes nothing, and on load the reader leaves the target
            // property as it was.
            string val = obj.FileName;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(200, WireType.String, writer);
                ProtoWriter.WriteString(val, writer);
            }
        }
        {
            string val = obj.UserName;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(300, WireType.String, writer);
                ProtoWriter.WriteString(val, writer);
            }
        }
        {
            // The writer puts field 400 before the nested player block, but the reader accepts
            // fields in any order because it matches them by number, not by position.
            int val = obj.GameIdCycle;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(400, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // The player is nested as a length-delimited block under field 500. Every field of
            // PlayerData, including its own nested games, sits inside this one block.
            global::GameModel.PlayerData val = obj.Player;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(500, WireType.String, writer);
                // StartSubItem returns a token that EndSubItem needs to close the same block and
                // fix its length. The two calls must always pair around the inner Write, otherwise
                // the enclosing record's framing is broken.
                SubItemToken token = ProtoWriter.StartSubItem(val, writer);
                Write(val, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        {
            // Booleans are written only when true: field 600 with value 1 takes three bytes in
            // all. A false value leaves no field, so on load the property holds the new object's
            // starting value.
            bool val = obj.FacebookAutoLogin;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(600, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            // Fields 2000 to 2003 sit far above the rest. Each header still fits in two bytes:
            // 2000 << 3 = 16000, and 2003 << 3 = 16024, both below the 16384 limit of a two-byte
            // varint.
            int val = obj.Code1;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2000, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.Code2;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2001, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.Code3;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2002, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // InterstitialRotation follows the same zero-skip rule as the three numbers before it.
            // A zero read back comes from the new object's starting value, not from the stream.
            int val = obj.InterstitialRotation;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2003, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            bool val = obj.InterstitialEnabled;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(2004, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns zero, which happens at the end of the current
    /// block or of the stream. It fills obj in place when the caller passes one, and otherwise
    /// creates a Database on the first field. A scalar field that appears twice ends with the later
    /// value.
    /// </summary>
    private static global::GameModel.Database Read(global::GameModel.Database obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader moves the reader to the next tag. The switch must consume the value of
        // every header it gets, or the next call would read value bytes as a tag.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                // Every case creates the Database lazily and calls NoteObject, so the reader
                // registers the new instance before any field is stored into it. The pair of lines
                // repeats in each case because whichever field comes first has to do the creation.
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.VersionCode = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    // The null check means a produced value always replaces FileName, while an
                    // existing FileName survives if nothing is produced.
                    string val = reader.ReadString();
                    if (val != null) obj.FileName = val;
                    break;
                }
                case 300:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    string val = reader.ReadString();
                    if (val != null) obj.UserName = val;
                    break;
                }
                case 400:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.GameIdCycle = val;
                    break;
                }
                case 500:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    // existing holds the Player already attached, so a player block merges into
                    // that object rather than replacing it. With no existing player, the nested
                    // reader creates one.
                    global::GameModel.PlayerData existing = obj.Player, val;
                    // The token limits the nested Read to the block's declared length. Its header
                    // loop therefore stops at the block end instead of running on into the
                    // Database's later fields.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    val = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::GameModel.PlayerData tmp = val;
                    // The nested reader always returns an object, even for an empty block, so
                    // Player is assigned whenever field 500 is present.
                    if (tmp != null) obj.Player = tmp;
                    break;
                }
                case 600:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    bool val = reader.ReadBoolean();
                    obj.FacebookAutoLogin = val;
                    break;
                }
                case 2000:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.Code1 = val;
                    break;
                }
                case 2001:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.Code2 = val;
                    break;
                }
                case 2002:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.Code3 = val;
                    break;
                }
                case 2003:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    int val = reader.ReadInt32();
                    obj.InterstitialRotation = val;
                    break;
                }
                case 2004:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    bool val = reader.ReadBoolean();
                    obj.InterstitialEnabled = val;
                    break;
                }
                // An unknown field number is skipped according to its wire type, so a save that
                // carries extra fields still loads the fields this reader knows. The object is
                // still created first, so a record made only of unknown fields returns an empty
                // Database.
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        // An empty record also yields a new Database, so this method never returns null.
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.Database(), reader);
        return obj;
    }
    /// <summary>
    /// Writes one game's state. The version code at field 1 comes first, then identifiers, limits,
    /// score, counters, dictionaries, cells and the final flag. The same writer serves the current
    /// game and each saved game.
    /// </summary>
    private static void Write(global::GameModel.GameData obj, ProtoBuf.ProtoWriter writer)
    {
        // The exact-type check runs for every GameData written: the current game, each saved game
        // inside its pair block, and top-level writes.
        if (obj.GetType() != typeof(global::GameModel.GameData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.GameData), obj.GetType());
        {
            // Field 1 is the only one-byte tag in this record: (1 << 3) | 0 = 8, which is below
            // 128. Field 100 already needs two bytes.
            int val = obj.GameVersionCode;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.GameId;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            string val = obj.LevelId;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(200, WireType.String, writer);
                ProtoWriter.WriteString(val, writer);
            }
        }
        {
            int val = obj.FieldIndex;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(250, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.SwapLimit;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(300, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // TimeLimit is written as a fixed four-byte float under tag (400 << 3) | 5 = 3205.
            // Because -0F compares equal to 0F, both are skipped; NaN compares unequal to zero and
            // is written.
            float val = obj.TimeLimit;
            if (val != 0F)
            {
                ProtoWriter.WriteFieldHeader(400, WireType.Fixed32, writer);
                ProtoWriter.WriteSingle(val, writer);
            }
        }
        {
            // Score is a long written as a varint. A negative score takes ten bytes because the
            // sign carries through the full 64-bit form; negative ints written with WriteInt32
            // also take ten bytes.
            long val = obj.Score;
            if (val != 0L)
            {
                ProtoWriter.WriteFieldHeader(500, WireType.Variant, writer);
                ProtoWriter.WriteInt64(val, writer);
            }
        }
        {
            // The counters use spaced numbers (525, 530, 540, 550, 575). The numbers between them
            // are unused, so new fields can take them without renumbering existing ones.
            int val = obj.ItemsConsumed;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(525, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.GrayMana;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(530, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.BlueMana;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(540, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Each dictionary entry becomes its own repeated field 550 holding a pair block, with
            // the key in field 1 and the value in field 2. An empty dictionary writes nothing, so
            // on load it cannot be told apart from a missing one.
            Dictionary<int, int> val = obj.CollectedItems;
            if (val != null) // optional
            {
                // Entries follow the dictionary's enumeration order. The reader rebuilds the
                // dictionary by key and does not depend on that order.
                foreach (KeyValuePair<int, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(550, WireType.String, writer);
                    // Null is passed as the block owner because the entry is a KeyValuePair struct
                    // with no object identity to record.
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // Coins at 575 sits between the two dictionaries. The order of writes does not matter
            // for loading, because the reader matches by field number.
            int val = obj.Coins;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(575, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Effect counts are written the same way under field 600. A key that is not one of the
            // listed EffectType members makes the pair writer throw, leaving this record
            // unfinished.
            Dictionary<global::GameModel.EffectType, int> val = obj.EffectCount;
            if (val != null) // optional
            {
                foreach (KeyValuePair<global::GameModel.EffectType, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(600, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        // Cells are written as repeated field 700 in array order. The reader rebuilds the array in
        // the same order, so a cell's index survives a save and load. A null array writes nothing.
        global::GameModel.SerializedCell[] cells = obj.Cells;
        if (cells != null) // optional array
        {
            int i;
            for (i = 0; i < cells.Length; i++)
            {
                // The cell is read from the array and handed to its writer with a null block
                // owner, so cells are handled as values with no identity of their own.
                global::GameModel.SerializedCell cell = cells[i];
                // Each cell repeats its header: for field 700, length-delimited, the tag is (700
                // << 3) | 2 = 5602, which is two bytes per cell before the length prefix.
                ProtoWriter.WriteFieldHeader(700, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                Write(cell, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        {
            // HyperColorCreated at 800 is written only when true, like the other top-level
            // booleans.
            bool val = obj.HyperColorCreated;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(800, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
    }
    /// <summary>
    /// Fills a GameData the same way the Database reader does, creating it on the first field.
    /// Dictionary fields add into the collections the object already holds, and cells are appended
    /// after any existing array.
    /// </summary>
    private static global::GameModel.GameData Read(global::GameModel.GameData obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        // The loop ends at the end of the GameData block, because every caller that nests a game
        // opens a sub-item first.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                // Field 1 holds the game's version code. ScoreRow uses the same number for its own
                // version code, but the two records are read by separate methods.
                case 1:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.GameVersionCode = val;
                    break;
                }
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.GameId = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // LevelId changes only when the reader produces a string; otherwise the
                    // existing value stays.
                    string val = reader.ReadString();
                    if (val != null) obj.LevelId = val;
                    break;
                }
                case 250:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.FieldIndex = val;
                    break;
                }
                case 300:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.SwapLimit = val;
                    break;
                }
                case 400:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // ReadSingle takes exactly four bytes, matching the Fixed32 type used by the
                    // writer. Both sides must use the same wire type for field 400.
                    float val = reader.ReadSingle();
                    obj.TimeLimit = val;
                    break;
                }
                case 500:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // ReadInt64 matches the 64-bit varint the writer used for Score, so values
                    // outside int range come back intact.
                    long val = reader.ReadInt64();
                    obj.Score = val;
                    break;
                }
                case 525:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.ItemsConsumed = val;
                    break;
                }
                case 530:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.GrayMana = val;
                    break;
                }
                case 540:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.BlueMana = val;
                    break;
                }
                // Entries arrive as consecutive repeated fields. The do-while reads the entry
                // whose header was just consumed, then keeps going while TryReadFieldHeader finds
                // 550 again, leaving the first different header for the outer loop.
                case 550:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // If the GameData already has a dictionary, entries are added to it and the
                    // property is not set again. Only a dictionary created here is assigned back,
                    // and isOwned records which case applies.
                    Dictionary<int, int> dictObj = obj.CollectedItems;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<int, int>();
                        isOwned = true;
                    }
                    // The current field number is saved so that TryReadFieldHeader accepts only
                    // more entries of this same field.
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        // Each entry starts from a default pair, so a block without a key or value
                        // field yields zero for that part rather than the previous entry's value.
                        KeyValuePair<int, int> dictItem = new KeyValuePair<int, int>();
                        // The token confines the pair reader to one entry's block. EndSubItem then
                        // checks that the block was fully consumed before the next header is
                        // tried.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<int, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Add throws ArgumentException if a key repeats, whether within this run,
                        // in a later run of field 550, or against a key the dictionary already
                        // held. Loading into an already populated GameData can therefore stop
                        // here.
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    // dictObj cannot be null at this point, since it was either the existing
                    // dictionary or a new one; in practice the test depends only on isOwned.
                    if (isOwned && dictObj != null)
                    {
                        obj.CollectedItems = dictObj;
                    }
                    break;
                }
                case 575:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    int val = reader.ReadInt32();
                    obj.Coins = val;
                    break;
                }
                // Effect counts are read with the EffectType pair reader. An entry whose key
                // number is not a listed member throws and ends the load of the whole record.
                case 600:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    Dictionary<global::GameModel.EffectType, int> dictObj = obj.EffectCount;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<global::GameModel.EffectType, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<global::GameModel.EffectType, int> dictItem = new KeyValuePair<global::GameModel.EffectType, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<global::GameModel.EffectType, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.EffectCount = dictObj;
                    }
                    break;
                }
                // Cells are gathered into a list first, because their count is known only after
                // the run of field 700 headers ends.
                case 700:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // oldBuffer keeps any cells the GameData already had; newBuffer is assigned
                    // once the final size is known.
                    global::GameModel.SerializedCell[] oldBuffer = obj.Cells, newBuffer;
                    List<global::GameModel.SerializedCell> list = new List<global::GameModel.SerializedCell>();
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        // A new cell is created for every entry and handed to the cell reader,
                        // which fills it and returns it for the list.
                        global::GameModel.SerializedCell cell = new global::GameModel.SerializedCell();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        cell = Read(cell, reader);
                        ProtoReader.EndSubItem(token, reader);
                        list.Add(cell);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    // The array grows by appending. With an existing 2-cell array and 3 cells
                    // read, oldLength is 2 and newBuffer has 5 slots: the old cells go to 0–1 and
                    // the new ones to 2–4.
                    int oldLength = (oldBuffer == null ? 0 : oldBuffer.Length);
                    newBuffer = new global::GameModel.SerializedCell[oldLength + list.Count];
                    // The copy of old cells is skipped when there are none, so a null oldBuffer is
                    // never used.
                    if (oldLength != 0)
                        oldBuffer.CopyTo(newBuffer, 0);
                    // The new cells start right after the old ones. With no old cells they start
                    // at index 0 and fill the whole array.
                    list.CopyTo(newBuffer, oldLength);
                    // newBuffer is always non-null here, so Cells is always replaced by the
                    // combined array, even when it is no longer than before.
                    if (newBuffer != null)
                        obj.Cells = newBuffer;
                    break;
                }
                case 800:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    // A later field 800 overwrites an earlier one, so only the last
                    // HyperColorCreated value in the block counts.
                    bool val = reader.ReadBoolean();
                    obj.HyperColorCreated = val;
                    break;
                }
                // Unknown fields inside a game block are skipped, so the rest of the game,
                // including its cells, still loads.
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        // A game block with no fields still gives a new GameData, so nested reads always return an
        // object.
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.GameData(), reader);
        return obj;
    }
    /// <summary>
    /// Writes the player's progress: version code and id counter, the current game as a nested
    /// block, saved games, level progress, coins, boosters, settings flags, play time, tutorials
    /// and per-level statistics keyed by string.
    /// </summary>
    private static void Write(global::GameModel.PlayerData obj, ProtoBuf.ProtoWriter writer)
    {
        // The exact-type check also protects the nested write from Database, since the player
        // always passes through here.
        if (obj.GetType() != typeof(global::GameModel.PlayerData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.PlayerData), obj.GetType());
        {
            int val = obj.ModelVersionCode;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // PlayerData keeps its own GameIdCycle under field 200, separate from the Database's
            // field 400 of the same name. Each record's reader restores only its own copy.
            int val = obj.GameIdCycle;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(200, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // The current game is a full GameData block under field 300, written by the same
            // writer and in the same layout as the saved games.
            global::GameModel.GameData val = obj.CurrentGame;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(300, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(val, writer);
                Write(val, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        {
            // Saved games are written as repeated field 305 pair blocks, with the string key as
            // field 1 and the GameData nested as field 2. Each saved game is therefore a block
            // inside a pair block inside the player block.
            Dictionary<string, global::GameModel.GameData> val = obj.SavedGames;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, global::GameModel.GameData> entry in val)
                {
                    // Each saved game costs a header of (305 << 3) | 2 = 2442, which is two bytes,
                    // plus length prefixes for both the pair block and the game block.
                    ProtoWriter.WriteFieldHeader(305, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // LevelUnlocked and LevelConsumed are plain ints at 310 and 320, each skipped at zero.
            int val = obj.LevelUnlocked;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(310, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.LevelConsumed;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(320, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Level stars and every later string-to-int statistic share one pair writer, so a
            // change to that writer changes all of them at once.
            Dictionary<string, int> val = obj.LevelStars;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(330, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            int val = obj.Coins;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(400, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.CoinScore;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(410, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Collection times pair a string key with a DateTime. The DateTime goes through
            // BclHelpers, which writes it as a nested block of its own inside the pair.
            Dictionary<string, global::System.DateTime> val = obj.CoinCollectionTime;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, global::System.DateTime> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(420, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // Booster counts are keyed by BoosterType. A key outside the eight listed members
            // throws while writing, after earlier fields of the player are already in the stream.
            Dictionary<global::GameModel.BoosterType, int> val = obj.Boosters;
            if (val != null) // optional
            {
                foreach (KeyValuePair<global::GameModel.BoosterType, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(500, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // Activated boosters reuse the BoosterType keys with a bool value. Inside the pair the
            // value is written even when false, so a false entry keeps its key across a load.
            Dictionary<global::GameModel.BoosterType, bool> val = obj.ActivatedBoosters;
            if (val != null) // optional
            {
                foreach (KeyValuePair<global::GameModel.BoosterType, bool> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(510, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // The four settings flags follow the true-only rule. False is never written, so after
            // a load a false setting comes back as whatever a new PlayerData starts with.
            bool val = obj.HintsOn;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(600, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            bool val = obj.MusicOn;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(700, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            bool val = obj.SoundOn;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(710, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            bool val = obj.DisabledVote;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(800, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            bool val = obj.CastedVote;
            if (val)
            {
                ProtoWriter.WriteFieldHeader(810, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(val, writer);
            }
        }
        {
            int val = obj.LevelVote;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(820, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Play time is a double stored in eight fixed bytes. Both 0 and -0 compare equal to 0D
            // and are skipped.
            double val = obj.PlayTimeSeconds;
            if (val != 0D)
            {
                // The header for field 1000 with the eight-byte type is (1000 << 3) | 1 = 8001,
                // two bytes, followed by exactly eight value bytes.
                ProtoWriter.WriteFieldHeader(1000, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(val, writer);
            }
        }
        {
            // Completed tutorials are TutorialType-to-bool pairs under field 1100. Unlike the
            // top-level flags, a false value is still written inside its pair.
            Dictionary<global::GameModel.TutorialType, bool> val = obj.CompletedTutorials;
            if (val != null) // optional
            {
                foreach (KeyValuePair<global::GameModel.TutorialType, bool> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(1100, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // Fields 3000 to 3070 hold per-level statistics keyed by string. Each field number is
            // a separate dictionary that the reader maps back to the same property.
            Dictionary<string, int> val = obj.WinCounter;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3000, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // The lose counters take 3010 to 3013 in the order LoseCounter, LoseTimeCounter,
            // LoseBlocksCounter, LoseMovesCounter. Swapping two numbers here without swapping them
            // in the reader would swap the dictionaries on load.
            Dictionary<string, int> val = obj.LoseCounter;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3010, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.LoseTimeCounter;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3011, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.LoseBlocksCounter;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3012, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.LoseMovesCounter;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3013, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // MoneyCollected at 3020 uses the same string-to-int pair layout, with value 0 still
            // written inside each pair.
            Dictionary<string, int> val = obj.MoneyCollected;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3020, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // TimeRemaining is the only statistic with double values, so it uses the
            // string-to-double pair writer with an eight-byte value field.
            Dictionary<string, double> val = obj.TimeRemaining;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, double> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3030, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // StarsCollected, MovesUsed, MaxMovesUsed and MinMovesUsed follow at steps of ten,
            // from 3040 to 3070. Each header needs three bytes, for example (3070 << 3) | 2 =
            // 24562.
            Dictionary<string, int> val = obj.StarsCollected;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3040, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.MovesUsed;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3050, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.MaxMovesUsed;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3060, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            Dictionary<string, int> val = obj.MinMovesUsed;
            if (val != null) // optional
            {
                foreach (KeyValuePair<string, int> entry in val)
                {
                    ProtoWriter.WriteFieldHeader(3070, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                    Write(entry, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
    /// <summary>
    /// Reads a player record into obj or a lazily created PlayerData, with the same merge rules as
    /// the other readers. The nested CurrentGame merges into an existing game, and every dictionary
    /// field adds into the dictionary already present.
    /// </summary>
    private static global::GameModel.PlayerData Read(global::GameModel.PlayerData obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        // This loop covers only the player block, because the Database reader opened a sub-item
        // for field 500 before calling here.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.ModelVersionCode = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.GameIdCycle = val;
                    break;
                }
                case 300:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // The existing current game is passed down, so its dictionaries receive the
                    // entries and its cell array is extended rather than replaced.
                    global::GameModel.GameData existing = obj.CurrentGame, val;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    val = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::GameModel.GameData tmp = val;
                    // The nested reader returns a non-null game, so CurrentGame is always set
                    // after field 300, even to a game that received no fields.
                    if (tmp != null) obj.CurrentGame = tmp;
                    break;
                }
                case 305:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Saved games are keyed by string. Each pair starts from a default pair with a
                    // null value, so the pair reader builds a new GameData for every entry.
                    Dictionary<string, global::GameModel.GameData> dictObj = obj.SavedGames;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, global::GameModel.GameData>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, global::GameModel.GameData> dictItem = new KeyValuePair<string, global::GameModel.GameData>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // The pair reader returns a new pair holding the key and the GameData read
                        // from field 2, or a null value if that field was missing.
                        KeyValuePair<string, global::GameModel.GameData> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // A saved-game key already present, whether in the existing dictionary or
                        // earlier in the stream, makes Add throw and stops the load.
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.SavedGames = dictObj;
                    }
                    break;
                }
                case 310:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.LevelUnlocked = val;
                    break;
                }
                case 320:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.LevelConsumed = val;
                    break;
                }
                case 330:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Whether the entries go into an existing dictionary or a new one depends only
                    // on whether LevelStars was null before the first entry of this field arrived.
                    Dictionary<string, int> dictObj = obj.LevelStars;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.LevelStars = dictObj;
                    }
                    break;
                }
                case 400:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Coins at 400 is a plain int. A later field 400 in the same block replaces
                    // the earlier value.
                    int val = reader.ReadInt32();
                    obj.Coins = val;
                    break;
                }
                case 410:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.CoinScore = val;
                    break;
                }
                case 420:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Collection times are read with BclHelpers.ReadDateTime inside each pair,
                    // matching the nested form the writer produced.
                    Dictionary<string, global::System.DateTime> dictObj = obj.CoinCollectionTime;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, global::System.DateTime>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, global::System.DateTime> dictItem = new KeyValuePair<string, global::System.DateTime>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, global::System.DateTime> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.CoinCollectionTime = dictObj;
                    }
                    break;
                }
                case 500:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // An unknown BoosterType number in any entry makes the pair reader throw,
                    // which ends the whole load rather than skipping that one entry.
                    Dictionary<global::GameModel.BoosterType, int> dictObj = obj.Boosters;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<global::GameModel.BoosterType, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<global::GameModel.BoosterType, int> dictItem = new KeyValuePair<global::GameModel.BoosterType, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<global::GameModel.BoosterType, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.Boosters = dictObj;
                    }
                    break;
                }
                case 510:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Activation flags arrive as BoosterType-to-bool pairs. The same key rules
                    // apply as for booster counts, including the exception on a repeated key.
                    Dictionary<global::GameModel.BoosterType, bool> dictObj = obj.ActivatedBoosters;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<global::GameModel.BoosterType, bool>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<global::GameModel.BoosterType, bool> dictItem = new KeyValuePair<global::GameModel.BoosterType, bool>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<global::GameModel.BoosterType, bool> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.ActivatedBoosters = dictObj;
                    }
                    break;
                }
                case 600:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Each flag read overwrites the current value. A flag missing from the stream
                    // keeps the starting value of the object being filled.
                    bool val = reader.ReadBoolean();
                    obj.HintsOn = val;
                    break;
                }
                case 700:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    bool val = reader.ReadBoolean();
                    obj.MusicOn = val;
                    break;
                }
                case 710:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    bool val = reader.ReadBoolean();
                    obj.SoundOn = val;
                    break;
                }
                case 800:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    bool val = reader.ReadBoolean();
                    obj.DisabledVote = val;
                    break;
                }
                case 810:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    bool val = reader.ReadBoolean();
                    obj.CastedVote = val;
                    break;
                }
                case 820:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    int val = reader.ReadInt32();
                    obj.LevelVote = val;
                    break;
                }
                case 1000:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // ReadDouble takes eight bytes, matching the Fixed64 header written for play
                    // time.
                    double val = reader.ReadDouble();
                    obj.PlayTimeSeconds = val;
                    break;
                }
                case 1100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Completed tutorials use the TutorialType pair reader. A tutorial number not
                    // listed in that reader stops the load with an exception.
                    Dictionary<global::GameModel.TutorialType, bool> dictObj = obj.CompletedTutorials;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<global::GameModel.TutorialType, bool>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<global::GameModel.TutorialType, bool> dictItem = new KeyValuePair<global::GameModel.TutorialType, bool>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<global::GameModel.TutorialType, bool> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.CompletedTutorials = dictObj;
                    }
                    break;
                }
                case 3000:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // The statistics dictionaries from 3000 upward are read by identical blocks
                    // that differ only in field number and target property. A new statistic needs
                    // a writer block, a case here and the property itself.
                    Dictionary<string, int> dictObj = obj.WinCounter;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.WinCounter = dictObj;
                    }
                    break;
                }
                case 3010:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // Each lose-counter case number must match the number written for that
                    // property, or its counts would load into the wrong dictionary.
                    Dictionary<string, int> dictObj = obj.LoseCounter;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.LoseCounter = dictObj;
                    }
                    break;
                }
                case 3011:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.LoseTimeCounter;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.LoseTimeCounter = dictObj;
                    }
                    break;
                }
                case 3012:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.LoseBlocksCounter;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.LoseBlocksCounter = dictObj;
                    }
                    break;
                }
                case 3013:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.LoseMovesCounter;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.LoseMovesCounter = dictObj;
                    }
                    break;
                }
                case 3020:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.MoneyCollected;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.MoneyCollected = dictObj;
                    }
                    break;
                }
                case 3030:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // The double-valued dictionary needs the string-to-double pair reader, because
                    // its value field uses the eight-byte wire type and not a varint.
                    Dictionary<string, double> dictObj = obj.TimeRemaining;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, double>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, double> dictItem = new KeyValuePair<string, double>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, double> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.TimeRemaining = dictObj;
                    }
                    break;
                }
                case 3040:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    // StarsCollected merges the same way as the other statistics. Repeated runs of
                    // field 3040 keep adding into one dictionary.
                    Dictionary<string, int> dictObj = obj.StarsCollected;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.StarsCollected = dictObj;
                    }
                    break;
                }
                case 3050:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.MovesUsed;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.MovesUsed = dictObj;
                    }
                    break;
                }
                case 3060:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.MaxMovesUsed;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.MaxMovesUsed = dictObj;
                    }
                    break;
                }
                case 3070:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    Dictionary<string, int> dictObj = obj.MinMovesUsed;
                    bool isOwned = false;
                    if (dictObj == null)
                    {
                        dictObj = new Dictionary<string, int>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        KeyValuePair<string, int> dictItem = new KeyValuePair<string, int>();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        KeyValuePair<string, int> tmp = Read(dictItem, reader);
                        ProtoReader.EndSubItem(token, reader);
                        dictObj.Add(tmp.Key, tmp.Value);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && dictObj != null)
                    {
                        obj.MinMovesUsed = dictObj;
                    }
                    break;
                }
                // Unknown player fields are skipped by wire type, so the remaining fields and the
                // enclosing Database still load.
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        // An empty player block yields a new PlayerData, which the Database reader then assigns to
        // Player.
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.PlayerData(), reader);
        return obj;
    }
    /// <summary>
    /// Writes the score table as repeated field 100, one ScoreRow block per list element. A null
    /// list writes nothing, which is the same as an empty one.
    /// </summary>
    private static void Write(global::GameModel.ScoreData obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::GameModel.ScoreData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.ScoreData), obj.GetType());
        {
            // Rows are written in list order, so the reader gets them back in the same order.
            List<global::GameModel.ScoreRow> list = obj.Rows;
            if (list != null)
            {
                int i, count;
                count = list.Count;
                for (i = 0; i < count; ++i)
                {
                    global::GameModel.ScoreRow row = list[i];
                    // The per-row header is (100 << 3) | 2 = 802, two bytes, followed by the row's
                    // length prefix.
                    ProtoWriter.WriteFieldHeader(100, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(row, writer);
                    Write(row, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the row list, appending to an existing Rows list when there is one.
    /// </summary>
    private static global::GameModel.ScoreData Read(global::GameModel.ScoreData obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreData(), reader);
                    // As with dictionaries, an existing Rows list receives the rows and is not
                    // reassigned; only a list created here is stored back.
                    List<global::GameModel.ScoreRow> list = obj.Rows; bool isOwned = false;
                    if (list == null)
                    {
                        list = new List<global::GameModel.ScoreRow>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Passing null makes the row reader create each row itself, so no earlier
                        // row object is reused.
                        global::GameModel.ScoreRow row = Read((global::GameModel.ScoreRow)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Rows are added in stream order. A later run of field 100 appends after
                        // the rows already read.
                        list.Add(row);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && list != null)
                    {
                        obj.Rows = list;
                    }
                    break;
                }
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreData(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.ScoreData(), reader);
        return obj;
    }
    /// <summary>
    /// Writes one score row: version code at 1, game id at 100, date at 200 and score at 300.
    /// </summary>
    private static void Write(global::GameModel.ScoreRow obj, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact ScoreRow type passes. A derived row would throw before its version code
        // is written.
        if (obj.GetType() != typeof(global::GameModel.ScoreRow)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.ScoreRow), obj.GetType());
        {
            // Version code and game id are skipped at zero, like the ints of the other records.
            int val = obj.GameVersionCode;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.GameId;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // The date has no default check: it is written on every call, as a nested BclHelpers
            // block under field 200, default DateTime included.
            global::System.DateTime val = obj.Date;
            ProtoWriter.WriteFieldHeader(200, WireType.String, writer);
            BclHelpers.WriteDateTime(val, writer);
        }
        {
            // The score is a 64-bit varint, skipped at zero, so a row with score 0 omits field 300
            // and keeps the new row's starting score on load.
            long val = obj.Score;
            if (val != 0L)
            {
                ProtoWriter.WriteFieldHeader(300, WireType.Variant, writer);
                ProtoWriter.WriteInt64(val, writer);
            }
        }
    }
    /// <summary>
    /// Fills a ScoreRow, creating it on the first field or after the loop when the block is empty.
    /// </summary>
    private static global::GameModel.ScoreRow Read(global::GameModel.ScoreRow obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
                    int val = reader.ReadInt32();
                    obj.GameVersionCode = val;
                    break;
                }
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
                    int val = reader.ReadInt32();
                    obj.GameId = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
                    // BclHelpers.ReadDateTime reads the nested block that the writer produced for
                    // field 200.
                    global::System.DateTime val = BclHelpers.ReadDateTime(reader);
                    obj.Date = val;
                    break;
                }
                case 300:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
                    long val = reader.ReadInt64();
                    obj.Score = val;
                    break;
                }
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.ScoreRow(), reader);
        return obj;
    }
    /// <summary>
    /// Writes one board cell's group id, effect and prop. Unlike the class writers it has no
    /// subtype check, which matches how the GameData code handles cells as values.
    /// </summary>
    private static void Write(global::GameModel.SerializedCell obj, ProtoBuf.ProtoWriter writer)
    {
        {
            // GroupId is skipped at zero, so a cell in group 0 writes no field 100 and reloads
            // with the new cell's starting group.
            int val = obj.GroupId;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            global::GameModel.EffectType val = obj.EffectType;
            // A zero effect is skipped. Any other effect must be one of the listed members;
            // otherwise ThrowEnumException raises an error after the header is already written.
            if (val != (global::GameModel.EffectType)0)
            {
                ProtoWriter.WriteFieldHeader(200, WireType.Variant, writer);
                // The switch maps each listed member to its number and rejects anything else. Zero
                // never reaches it, because of the check above.
                switch (val)
                {
                    case global::GameModel.EffectType.None:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.None, writer);
                        break;
                    case global::GameModel.EffectType.NineCells:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.NineCells, writer);
                        break;
                    case global::GameModel.EffectType.Horizontal:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Horizontal, writer);
                        break;
                    case global::GameModel.EffectType.Random:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Random, writer);
                        break;
                    case global::GameModel.EffectType.Vertical:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Vertical, writer);
                        break;
                    case global::GameModel.EffectType.BothLines:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.BothLines, writer);
                        break;
                    case global::GameModel.EffectType.HyperColor:
                        ProtoWriter.WriteInt32((int)global::GameModel.EffectType.HyperColor, writer);
                        break;
                    default:
                        ProtoWriter.ThrowEnumException(writer, val);
                        break;
                }
            }
        }
        {
            // PropType has no member check: any integer value, listed or not, is written as it is.
            global::GameModel.PropType val = obj.PropType;
            if (val != (global::GameModel.PropType)0)
            {
                ProtoWriter.WriteFieldHeader(300, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)val, writer);
            }
        }
    }
    /// <summary>
    /// Fills the cell the caller supplies and returns it. This reader neither creates a cell nor
    /// calls NoteObject, so the caller must pass an instance, as the GameData reader does.
    /// </summary>
    private static global::GameModel.SerializedCell Read(global::GameModel.SerializedCell obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        // The loop stops at the end of the cell's block, because the GameData reader opened a
        // sub-item around each cell.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 100:
                {
                    int val = reader.ReadInt32();
                    obj.GroupId = val;
                    break;
                }
                case 200:
                {
                    // The raw number is mapped to a member through the switch. A number that is
                    // not listed throws, so an unknown effect stops the load rather than becoming
                    // an unnamed value.
                    int eValue = reader.ReadInt32();
                    global::GameModel.EffectType val = default(global::GameModel.EffectType);
                    switch (eValue)
                    {
                        case (int)global::GameModel.EffectType.None:
                            val = global::GameModel.EffectType.None;
                            break;
                        case (int)global::GameModel.EffectType.NineCells:
                            val = global::GameModel.EffectType.NineCells;
                            break;
                        case (int)global::GameModel.EffectType.Horizontal:
                            val = global::GameModel.EffectType.Horizontal;
                            break;
                        case (int)global::GameModel.EffectType.Random:
                            val = global::GameModel.EffectType.Random;
                            break;
                        case (int)global::GameModel.EffectType.Vertical:
                            val = global::GameModel.EffectType.Vertical;
                            break;
                        case (int)global::GameModel.EffectType.BothLines:
                            val = global::GameModel.EffectType.BothLines;
                            break;
                        case (int)global::GameModel.EffectType.HyperColor:
                            val = global::GameModel.EffectType.HyperColor;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(global::GameModel.EffectType), eValue);
                            break;
                    }
                    // The cell's effect is set only after the switch has accepted the number.
                    obj.EffectType = val;
                    break;
                }
                case 300:
                {
                    // PropType is cast straight from the integer, so an unlisted number loads
                    // without error, unlike EffectType.
                    global::GameModel.PropType val = (global::GameModel.PropType)reader.ReadInt32();
                    obj.PropType = val;
                    break;
                }
                // Unknown fields in a cell are skipped, so cells written with extra fields still
                // load.
                default:
                    reader.SkipField();
                    break;
            }
        }
        // The same cell that was passed in is returned, after being filled.
        return obj;
    }
    /// <summary>
    /// Writes the user list: a version code, the repeated UserName entries under 200, the selected
    /// entry as its own nested block under 300, and the four numbers in the 2000 range.
    /// </summary>
    private static void Write(global::GameModel.UserModel obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::GameModel.UserModel)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.UserModel), obj.GetType());
        {
            int val = obj.VersionCode;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(100, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            // Entries are written in list order, one length-delimited block each, and a null list
            // writes none.
            List<global::GameModel.UserName> list = obj.UserNames;
            if (list != null)
            {
                int i, count;
                count = list.Count;
                for (i = 0; i < count; ++i)
                {
                    global::GameModel.UserName userName = list[i];
                    ProtoWriter.WriteFieldHeader(200, WireType.String, writer);
                    // Each entry is framed as its own block, with the entry itself given as the
                    // block owner.
                    SubItemToken token = ProtoWriter.StartSubItem(userName, writer);
                    Write(userName, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        {
            // The selected entry is written as a separate copy of its fields. Nothing in the
            // stream links it to the list entry with the same values, so the reader fills it as an
            // object of its own.
            global::GameModel.UserName val = obj.SelectedDatabase;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(300, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(val, writer);
                Write(val, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        {
            int val = obj.Code1;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2000, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.Code2;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2001, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.Code3;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2002, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
        {
            int val = obj.InterstitialRotation;
            if (val != 0)
            {
                ProtoWriter.WriteFieldHeader(2003, WireType.Variant, writer);
                ProtoWriter.WriteInt32(val, writer);
            }
        }
    }
    /// <summary>
    /// Fills a UserModel, creating it on the first field. The list is appended to and the selected
    /// entry is filled in place.
    /// </summary>
    private static global::GameModel.UserModel Read(global::GameModel.UserModel obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    int val = reader.ReadInt32();
                    obj.VersionCode = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    // New entries are appended to the existing list. A list created here is
                    // assigned afterwards, while an existing list is filled in place.
                    List<global::GameModel.UserName> userNameList = obj.UserNames;
                    bool isOwned = false;
                    if (userNameList == null)
                    {
                        userNameList = new List<global::GameModel.UserName>();
                        isOwned = true;
                    }
                    int readerFieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Read is given null, so every list entry becomes a newly created
                        // UserName.
                        global::GameModel.UserName userName = Read((global::GameModel.UserName)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        userNameList.Add(userName);
                    }
                    while (reader.TryReadFieldHeader(readerFieldNumber));
                    if (isOwned && userNameList != null)
                    {
                        obj.UserNames = userNameList;
                    }
                    break;
                }
                case 300:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    // An existing selected entry is filled in place, so its FileName and Name are
                    // overwritten only by fields present in the block.
                    global::GameModel.UserName existing = obj.SelectedDatabase, val;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    val = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::GameModel.UserName tmp = val;
                    // The nested reader never returns null, so SelectedDatabase is set whenever
                    // field 300 appears.
                    if (tmp != null) obj.SelectedDatabase = tmp;
                    break;
                }
                case 2000:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    int val = reader.ReadInt32();
                    obj.Code1 = val;
                    break;
                }
                case 2001:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    int val = reader.ReadInt32();
                    obj.Code2 = val;
                    break;
                }
                case 2002:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    int val = reader.ReadInt32();
                    obj.Code3 = val;
                    break;
                }
                case 2003:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    int val = reader.ReadInt32();
                    obj.InterstitialRotation = val;
                    break;
                }
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.UserModel(), reader);
        return obj;
    }
    /// <summary>
    /// Writes a file name at 100 and a display name at 200, each left out when null.
    /// </summary>
    private static void Write(global::GameModel.UserName obj, ProtoBuf.ProtoWriter writer)
    {
        // The exact-type check runs for every list entry and for the selected entry alike.
        if (obj.GetType() != typeof(global::GameModel.UserName)) TypeModel.ThrowUnexpectedSubtype(typeof(global::GameModel.UserName), obj.GetType());
        {
            string val = obj.FileName;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(100, WireType.String, writer);
                ProtoWriter.WriteString(val, writer);
            }
        }
        {
            string val = obj.Name;
            if (val != null) // optional
            {
                ProtoWriter.WriteFieldHeader(200, WireType.String, writer);
                ProtoWriter.WriteString(val, writer);
            }
        }
    }
    /// <summary>
    /// Fills or creates a UserName. A block with no fields still produces a new, empty entry.
    /// </summary>
    private static global::GameModel.UserName Read(global::GameModel.UserName obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 100:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserName(), reader);
                    string val = reader.ReadString();
                    if (val != null) obj.FileName = val;
                    break;
                }
                case 200:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserName(), reader);
                    string val = reader.ReadString();
                    if (val != null) obj.Name = val;
                    break;
                }
                default:
                {
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new global::GameModel.UserName(), reader);
                    reader.SkipField();
                    break;
                }
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new global::GameModel.UserName(), reader);
        return obj;
    }
    /// <summary>
    /// Writes a collected-items entry as key field 1 and value field 2. Both are always written,
    /// even when zero, so a pair block is never empty: key 3, value 0 takes four bytes in all.
    /// </summary>
    private static void Write(KeyValuePair<int, int> obj, ProtoBuf.ProtoWriter writer)
    {
        int keyObj = obj.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(keyObj, writer);
        int valObj = obj.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(valObj, writer);
    }
    /// <summary>
    /// Starts from the pair passed in and overwrites the key or value as each field appears. Fields
    /// may come in either order, and a missing field keeps the passed-in part, which is zero for
    /// the default pair callers use.
    /// </summary>
    private static KeyValuePair<int, int> Read(KeyValuePair<int, int> obj, ProtoBuf.ProtoReader reader)
    {
        int keyObj = obj.Key;
        int valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    keyObj = reader.ReadInt32();
                    break;
                case 2:
                    valObj = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        // KeyValuePair cannot be changed once built, so a new pair is made from the collected
        // parts when the block ends.
        obj = new KeyValuePair<int, int>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// The key header is written before the switch. The switch accepts only the listed members and
    /// throws for anything else, which leaves the entry unfinished.
    /// </summary>
    private static void Write(KeyValuePair<global::GameModel.EffectType, int> obj, ProtoBuf.ProtoWriter writer)
    {
        global::GameModel.EffectType keyObj = obj.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (keyObj)
        {
            case global::GameModel.EffectType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.None, writer);
                break;
            case global::GameModel.EffectType.NineCells:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.NineCells, writer);
                break;
            case global::GameModel.EffectType.Horizontal:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Horizontal, writer);
                break;
            case global::GameModel.EffectType.Random:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Random, writer);
                break;
            case global::GameModel.EffectType.Vertical:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Vertical, writer);
                break;
            case global::GameModel.EffectType.BothLines:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.BothLines, writer);
                break;
            case global::GameModel.EffectType.HyperColor:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.HyperColor, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, keyObj);
                break;
        }
        // The count is always written after the key, zero included.
        int valObj = obj.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(valObj, writer);
    }
    /// <summary>
    /// Reads an effect-count pair, mapping the key's number through the listed EffectType members.
    /// </summary>
    private static KeyValuePair<global::GameModel.EffectType, int> Read(KeyValuePair<global::GameModel.EffectType, int> obj, ProtoBuf.ProtoReader reader)
    {
        // valKey is kept apart from keyObj, so keyObj changes only after the number has been
        // mapped successfully.
        global::GameModel.EffectType valKey = default(global::GameModel.EffectType);
        global::GameModel.EffectType keyObj = obj.Key;
        int valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    int eValue = reader.ReadInt32();
                    switch (eValue)
                    {
                        case (int)global::GameModel.EffectType.None:
                            valKey = global::GameModel.EffectType.None;
                            break;
                        case (int)global::GameModel.EffectType.NineCells:
                            valKey = global::GameModel.EffectType.NineCells;
                            break;
                        case (int)global::GameModel.EffectType.Horizontal:
                            valKey = global::GameModel.EffectType.Horizontal;
                            break;
                        case (int)global::GameModel.EffectType.Random:
                            valKey = global::GameModel.EffectType.Random;
                            break;
                        case (int)global::GameModel.EffectType.Vertical:
                            valKey = global::GameModel.EffectType.Vertical;
                            break;
                        case (int)global::GameModel.EffectType.BothLines:
                            valKey = global::GameModel.EffectType.BothLines;
                            break;
                        case (int)global::GameModel.EffectType.HyperColor:
                            valKey = global::GameModel.EffectType.HyperColor;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(global::GameModel.EffectType), eValue);
                            break;
                    }
                    // Only an accepted number reaches this point; an unlisted one has already
                    // thrown from ThrowEnumException.
                    keyObj = valKey;
                    break;
                }
                case 2:
                    valObj = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<global::GameModel.EffectType, int>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// The key is skipped only when null, which a Dictionary key cannot be, so every saved-game
    /// entry carries its key. A null GameData value omits field 2.
    /// </summary>
    private static void Write(KeyValuePair<string, global::GameModel.GameData> obj, ProtoBuf.ProtoWriter writer)
    {
        {
            string keyObj = obj.Key;
            if (keyObj != null) // optional
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(keyObj, writer);
            }
        }
        {
            global::GameModel.GameData valObj = obj.Value;
            if (valObj != null) // optional
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valObj, writer);
                Write(valObj, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Reads a saved-game pair. A pair with no field 2 keeps a null GameData, which is then added
    /// to SavedGames as a null value.
    /// </summary>
    private static KeyValuePair<string, global::GameModel.GameData> Read(KeyValuePair<string, global::GameModel.GameData> obj, ProtoBuf.ProtoReader reader)
    {
        string keyObj = obj.Key;
        global::GameModel.GameData valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    string val = reader.ReadString();
                    if (val != null) keyObj = val;
                    break;
                }
                case 2:
                {
                    // When the passed-in pair already carries a GameData it is filled in place;
                    // for the default pair, the nested reader creates a new one.
                    global::GameModel.GameData existing = valObj, tmp;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    tmp = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // The nested reader never returns null, so valObj holds the GameData from
                    // field 2 whenever that field exists.
                    if (tmp != null) valObj = tmp;
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<string, global::GameModel.GameData>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// The int value is written unconditionally, so a zero count still produces a field and reloads
    /// as zero.
    /// </summary>
    private static void Write(KeyValuePair<string, int> obj, ProtoBuf.ProtoWriter writer)
    {
        {
            string keyObj = obj.Key;
            if (keyObj != null) // optional
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(keyObj, writer);
            }
        }
        {
            int valObj = obj.Value;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(valObj, writer);
        }
    }
    /// <summary>
    /// Reads a string-to-int pair used by level stars and all the per-level statistics. A missing
    /// field 2 yields 0 for the default pair.
    /// </summary>
    private static KeyValuePair<string, int> Read(KeyValuePair<string, int> obj, ProtoBuf.ProtoReader reader)
    {
        string keyObj = obj.Key;
        int valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    // A produced string replaces the key; a pair without field 1 keeps the
                    // passed-in key, which is null for the default pair.
                    string val = reader.ReadString();
                    if (val != null) keyObj = val;
                    break;
                }
                case 2:
                    valObj = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<string, int>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// The key is optional as in the other string pairs. The DateTime value is always written as a
    /// nested BclHelpers block, default DateTime included.
    /// </summary>
    private static void Write(KeyValuePair<string, global::System.DateTime> obj, ProtoBuf.ProtoWriter writer)
    {
        {
            string keyObj = obj.Key;
            if (keyObj != null) // optional
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(keyObj, writer);
            }
        }
        {
            global::System.DateTime valObj = obj.Value;
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            BclHelpers.WriteDateTime(valObj, writer);
        }
    }
    /// <summary>
    /// Reads a collection-time pair. The DateTime starts from the passed-in pair's value and is
    /// replaced when field 2 appears.
    /// </summary>
    private static KeyValuePair<string, global::System.DateTime> Read(KeyValuePair<string, global::System.DateTime> obj, ProtoBuf.ProtoReader reader)
    {
        string keyObj = obj.Key;
        global::System.DateTime valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    string val = reader.ReadString();
                    if (val != null) keyObj = val;
                    break;
                }
                case 2:
                {
                    global::System.DateTime val = BclHelpers.ReadDateTime(reader);
                    valObj = val;
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<string, global::System.DateTime>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// Writes a booster-count pair. The key must be one of the eight listed BoosterType members, or
    /// the writer throws.
    /// </summary>
    private static void Write(KeyValuePair<global::GameModel.BoosterType, int> obj, ProtoBuf.ProtoWriter writer)
    {
        global::GameModel.BoosterType keyObj = obj.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (keyObj)
        {
            case global::GameModel.BoosterType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.None, writer);
                break;
            case global::GameModel.BoosterType.Shuffle:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Shuffle, writer);
                break;
            case global::GameModel.BoosterType.Moves:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Moves, writer);
                break;
            case global::GameModel.BoosterType.RemoveItem:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.RemoveItem, writer);
                break;
            case global::GameModel.BoosterType.Hypercolor:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Hypercolor, writer);
                break;
            case global::GameModel.BoosterType.Horizontal:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Horizontal, writer);
                break;
            case global::GameModel.BoosterType.Vertical:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Vertical, writer);
                break;
            case global::GameModel.BoosterType.BothLines:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.BothLines, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, keyObj);
                break;
        }
        int valObj = obj.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(valObj, writer);
    }
    /// <summary>
    /// Reads a booster-count pair. The key goes through the same listed-member mapping as the bare
    /// BoosterType reader.
    /// </summary>
    private static KeyValuePair<global::GameModel.BoosterType, int> Read(KeyValuePair<global::GameModel.BoosterType, int> obj, ProtoBuf.ProtoReader reader)
    {
        global::GameModel.BoosterType valKey = default(global::GameModel.BoosterType);
        global::GameModel.BoosterType keyObj = obj.Key;
        int valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    int eValue = reader.ReadInt32();
                    switch (eValue)
                    {
                        case (int)global::GameModel.BoosterType.None:
                            valKey = global::GameModel.BoosterType.None;
                            break;
                        case (int)global::GameModel.BoosterType.Shuffle:
                            valKey = global::GameModel.BoosterType.Shuffle;
                            break;
                        case (int)global::GameModel.BoosterType.Moves:
                            valKey = global::GameModel.BoosterType.Moves;
                            break;
                        case (int)global::GameModel.BoosterType.RemoveItem:
                            valKey = global::GameModel.BoosterType.RemoveItem;
                            break;
                        case (int)global::GameModel.BoosterType.Hypercolor:
                            valKey = global::GameModel.BoosterType.Hypercolor;
                            break;
                        case (int)global::GameModel.BoosterType.Horizontal:
                            valKey = global::GameModel.BoosterType.Horizontal;
                            break;
                        case (int)global::GameModel.BoosterType.Vertical:
                            valKey = global::GameModel.BoosterType.Vertical;
                            break;
                        case (int)global::GameModel.BoosterType.BothLines:
                            valKey = global::GameModel.BoosterType.BothLines;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(global::GameModel.BoosterType), eValue);
                            break;
                    }
                    keyObj = valKey;
                    break;
                }
                case 2:
                    valObj = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<global::GameModel.BoosterType, int>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// Writes a booster activation pair. Only the value type differs from the count pair: a bool
    /// written as 0 or 1 under field 2.
    /// </summary>
    private static void Write(KeyValuePair<global::GameModel.BoosterType, bool> obj, ProtoBuf.ProtoWriter writer)
    {
        global::GameModel.BoosterType keyObj = obj.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (keyObj)
        {
            case global::GameModel.BoosterType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.None, writer);
                break;
            case global::GameModel.BoosterType.Shuffle:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Shuffle, writer);
                break;
            case global::GameModel.BoosterType.Moves:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Moves, writer);
                break;
            case global::GameModel.BoosterType.RemoveItem:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.RemoveItem, writer);
                break;
            case global::GameModel.BoosterType.Hypercolor:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Hypercolor, writer);
                break;
            case global::GameModel.BoosterType.Horizontal:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Horizontal, writer);
                break;
            case global::GameModel.BoosterType.Vertical:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Vertical, writer);
                break;
            case global::GameModel.BoosterType.BothLines:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.BothLines, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, keyObj);
                break;
        }
        bool valObj = obj.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(valObj, writer);
    }
    /// <summary>
    /// Reads a booster activation pair. An unlisted key number throws, while the bool value keeps
    /// the passed-in value if field 2 is absent.
    /// </summary>
    private static KeyValuePair<global::GameModel.BoosterType, bool> Read(KeyValuePair<global::GameModel.BoosterType, bool> obj, ProtoBuf.ProtoReader reader)
    {
        global::GameModel.BoosterType valKey = default(global::GameModel.BoosterType);
        global::GameModel.BoosterType keyObj = obj.Key;
        bool valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    int eValue = reader.ReadInt32();
                    switch (eValue)
                    {
                        case (int)global::GameModel.BoosterType.None:
                            valKey = global::GameModel.BoosterType.None;
                            break;
                        case (int)global::GameModel.BoosterType.Shuffle:
                            valKey = global::GameModel.BoosterType.Shuffle;
                            break;
                        case (int)global::GameModel.BoosterType.Moves:
                            valKey = global::GameModel.BoosterType.Moves;
                            break;
                        case (int)global::GameModel.BoosterType.RemoveItem:
                            valKey = global::GameModel.BoosterType.RemoveItem;
                            break;
                        case (int)global::GameModel.BoosterType.Hypercolor:
                            valKey = global::GameModel.BoosterType.Hypercolor;
                            break;
                        case (int)global::GameModel.BoosterType.Horizontal:
                            valKey = global::GameModel.BoosterType.Horizontal;
                            break;
                        case (int)global::GameModel.BoosterType.Vertical:
                            valKey = global::GameModel.BoosterType.Vertical;
                            break;
                        case (int)global::GameModel.BoosterType.BothLines:
                            valKey = global::GameModel.BoosterType.BothLines;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(global::GameModel.BoosterType), eValue);
                            break;
                    }
                    keyObj = valKey;
                    break;
                }
                case 2:
                    valObj = reader.ReadBoolean();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<global::GameModel.BoosterType, bool>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// Writes a tutorial flag pair. The switch lists every accepted TutorialType member, so a
    /// member added to the enum must also be added here and in both tutorial readers before it can
    /// be saved.
    /// </summary>
    private static void Write(KeyValuePair<global::GameModel.TutorialType, bool> obj, ProtoBuf.ProtoWriter writer)
    {
        global::GameModel.TutorialType keyObj = obj.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (keyObj)
        {
            case global::GameModel.TutorialType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.None, writer);
                break;
            case global::GameModel.TutorialType.Swap:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Swap, writer);
                break;
            case global::GameModel.TutorialType.PowerUp:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.PowerUp, writer);
                break;
            case global::GameModel.TutorialType.Hyperstar:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Hyperstar, writer);
                break;
            case global::GameModel.TutorialType.BoosterRemove:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterRemove, writer);
                break;
            case global::GameModel.TutorialType.BoosterShuffle:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterShuffle, writer);
                break;
            case global::GameModel.TutorialType.BoosterMoves:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterMoves, writer);
                break;
            case global::GameModel.TutorialType.Shop:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Shop, writer);
                break;
            case global::GameModel.TutorialType.Block:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Block, writer);
                break;
            case global::GameModel.TutorialType.Collect:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Collect, writer);
                break;
            case global::GameModel.TutorialType.PreGameBoosters:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.PreGameBoosters, writer);
                break;
            case global::GameModel.TutorialType.Welcome:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Welcome, writer);
                break;
            case global::GameModel.TutorialType.Lock:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Lock, writer);
                break;
            case global::GameModel.TutorialType.LockVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.LockVictory, writer);
                break;
            case global::GameModel.TutorialType.Skull:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Skull, writer);
                break;
            case global::GameModel.TutorialType.SkullVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.SkullVictory, writer);
                break;
            case global::GameModel.TutorialType.Time:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Time, writer);
                break;
            case global::GameModel.TutorialType.Spider:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Spider, writer);
                break;
            case global::GameModel.TutorialType.SpiderVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.SpiderVictory, writer);
                break;
            case global::GameModel.TutorialType.GrayGolem:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.GrayGolem, writer);
                break;
            case global::GameModel.TutorialType.BlueGolem:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BlueGolem, writer);
                break;
            case global::GameModel.TutorialType.Moves:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Moves, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, keyObj);
                break;
        }
        bool valObj = obj.Value;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(valObj, writer);
    }
    /// <summary>
    /// Reads a tutorial flag pair. A key number not in the switch throws, so a save holding a
    /// tutorial this code does not list cannot load.
    /// </summary>
    private static KeyValuePair<global::GameModel.TutorialType, bool> Read(KeyValuePair<global::GameModel.TutorialType, bool> obj, ProtoBuf.ProtoReader reader)
    {
        global::GameModel.TutorialType valKey = default(global::GameModel.TutorialType);
        global::GameModel.TutorialType keyObj = obj.Key;
        bool valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    int eValue = reader.ReadInt32();
                    switch (eValue)
                    {
                        case (int)global::GameModel.TutorialType.None:
                            valKey = global::GameModel.TutorialType.None;
                            break;
                        case (int)global::GameModel.TutorialType.Swap:
                            valKey = global::GameModel.TutorialType.Swap;
                            break;
                        case (int)global::GameModel.TutorialType.PowerUp:
                            valKey = global::GameModel.TutorialType.PowerUp;
                            break;
                        case (int)global::GameModel.TutorialType.Hyperstar:
                            valKey = global::GameModel.TutorialType.Hyperstar;
                            break;
                        case (int)global::GameModel.TutorialType.BoosterRemove:
                            valKey = global::GameModel.TutorialType.BoosterRemove;
                            break;
                        case (int)global::GameModel.TutorialType.BoosterShuffle:
                            valKey = global::GameModel.TutorialType.BoosterShuffle;
                            break;
                        case (int)global::GameModel.TutorialType.BoosterMoves:
                            valKey = global::GameModel.TutorialType.BoosterMoves;
                            break;
                        case (int)global::GameModel.TutorialType.Shop:
                            valKey = global::GameModel.TutorialType.Shop;
                            break;
                        case (int)global::GameModel.TutorialType.Block:
                            valKey = global::GameModel.TutorialType.Block;
                            break;
                        case (int)global::GameModel.TutorialType.Collect:
                            valKey = global::GameModel.TutorialType.Collect;
                            break;
                        case (int)global::GameModel.TutorialType.PreGameBoosters:
                            valKey = global::GameModel.TutorialType.PreGameBoosters;
                            break;
                        case (int)global::GameModel.TutorialType.Welcome:
                            valKey = global::GameModel.TutorialType.Welcome;
                            break;
                        case (int)global::GameModel.TutorialType.Lock:
                            valKey = global::GameModel.TutorialType.Lock;
                            break;
                        case (int)global::GameModel.TutorialType.LockVictory:
                            valKey = global::GameModel.TutorialType.LockVictory;
                            break;
                        case (int)global::GameModel.TutorialType.Skull:
                            valKey = global::GameModel.TutorialType.Skull;
                            break;
                        case (int)global::GameModel.TutorialType.SkullVictory:
                            valKey = global::GameModel.TutorialType.SkullVictory;
                            break;
                        case (int)global::GameModel.TutorialType.Time:
                            valKey = global::GameModel.TutorialType.Time;
                            break;
                        case (int)global::GameModel.TutorialType.Spider:
                            valKey = global::GameModel.TutorialType.Spider;
                            break;
                        case (int)global::GameModel.TutorialType.SpiderVictory:
                            valKey = global::GameModel.TutorialType.SpiderVictory;
                            break;
                        case (int)global::GameModel.TutorialType.GrayGolem:
                            valKey = global::GameModel.TutorialType.GrayGolem;
                            break;
                        case (int)global::GameModel.TutorialType.BlueGolem:
                            valKey = global::GameModel.TutorialType.BlueGolem;
                            break;
                        case (int)global::GameModel.TutorialType.Moves:
                            valKey = global::GameModel.TutorialType.Moves;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(global::GameModel.TutorialType), eValue);
                            break;
                    }
                    keyObj = valKey;
                    break;
                }
                case 2:
                    valObj = reader.ReadBoolean();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<global::GameModel.TutorialType, bool>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// The double value takes eight fixed bytes: tag (2 &lt;&lt; 3) | 1 = 17 in one byte, then the
    /// value.
    /// </summary>
    private static void Write(KeyValuePair<string, double> obj, ProtoBuf.ProtoWriter writer)
    {
        {
            string keyObj = obj.Key;
            if (keyObj != null) // optional
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(keyObj, writer);
            }
        }
        {
            double valObj = obj.Value;
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed64, writer);
            ProtoWriter.WriteDouble(valObj, writer);
        }
    }
    /// <summary>
    /// Reads a time-remaining pair. ReadDouble consumes the eight bytes written by the matching
    /// writer.
    /// </summary>
    private static KeyValuePair<string, double> Read(KeyValuePair<string, double> obj, ProtoBuf.ProtoReader reader)
    {
        string keyObj = obj.Key;
        double valObj = obj.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    string val = reader.ReadString();
                    if (val != null) keyObj = val;
                    break;
                }
                case 2:
                    valObj = reader.ReadDouble();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        obj = new KeyValuePair<string, double>(keyObj, valObj);
        return obj;
    }
    /// <summary>
    /// Writes a bare EffectType as field 1 holding its number, used for values serialized at the
    /// top level through key 17.
    /// </summary>
    private static void Write(global::GameModel.EffectType obj, ProtoBuf.ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (obj)
        {
            case global::GameModel.EffectType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.None, writer);
                break;
            case global::GameModel.EffectType.NineCells:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.NineCells, writer);
                break;
            case global::GameModel.EffectType.Horizontal:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Horizontal, writer);
                break;
            case global::GameModel.EffectType.Random:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Random, writer);
                break;
            case global::GameModel.EffectType.Vertical:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.Vertical, writer);
                break;
            case global::GameModel.EffectType.BothLines:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.BothLines, writer);
                break;
            case global::GameModel.EffectType.HyperColor:
                ProtoWriter.WriteInt32((int)global::GameModel.EffectType.HyperColor, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, obj);
                break;
        }
    }
    /// <summary>
    /// Ignores the value passed in and maps one varint to a listed member; an unlisted number
    /// throws.
    /// </summary>
    private static global::GameModel.EffectType Read(global::GameModel.EffectType obj, ProtoBuf.ProtoReader reader)
    {
        int eValue = reader.ReadInt32();
        switch (eValue)
        {
            case (int)global::GameModel.EffectType.None:
                return global::GameModel.EffectType.None;
            case (int)global::GameModel.EffectType.NineCells:
                return global::GameModel.EffectType.NineCells;
            case (int)global::GameModel.EffectType.Horizontal:
                return global::GameModel.EffectType.Horizontal;
            case (int)global::GameModel.EffectType.Random:
                return global::GameModel.EffectType.Random;
            case (int)global::GameModel.EffectType.Vertical:
                return global::GameModel.EffectType.Vertical;
            case (int)global::GameModel.EffectType.BothLines:
                return global::GameModel.EffectType.BothLines;
            case (int)global::GameModel.EffectType.HyperColor:
                return global::GameModel.EffectType.HyperColor;
            default:
                reader.ThrowEnumException(typeof(global::GameModel.EffectType), eValue);
                return default(global::GameModel.EffectType);
        }
    }
    /// <summary>
    /// Writes a bare PropType as field 1 with no member check: the integer is written as it is.
    /// </summary>
    private static void Write(global::GameModel.PropType obj, ProtoBuf.ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)obj, writer);
    }
    /// <summary>
    /// Casts any integer to PropType without checking it, unlike the other enum readers.
    /// </summary>
    private static global::GameModel.PropType Read(global::GameModel.PropType obj, ProtoBuf.ProtoReader reader)
    {
        return (global::GameModel.PropType)reader.ReadInt32();
    }
    /// <summary>
    /// Writes a bare BoosterType through key 19 under field 1, checked against the eight listed
    /// members.
    /// </summary>
    private static void Write(global::GameModel.BoosterType obj, ProtoBuf.ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (obj)
        {
            case global::GameModel.BoosterType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.None, writer);
                break;
            case global::GameModel.BoosterType.Shuffle:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Shuffle, writer);
                break;
            case global::GameModel.BoosterType.Moves:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Moves, writer);
                break;
            case global::GameModel.BoosterType.RemoveItem:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.RemoveItem, writer);
                break;
            case global::GameModel.BoosterType.Hypercolor:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Hypercolor, writer);
                break;
            case global::GameModel.BoosterType.Horizontal:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Horizontal, writer);
                break;
            case global::GameModel.BoosterType.Vertical:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.Vertical, writer);
                break;
            case global::GameModel.BoosterType.BothLines:
                ProtoWriter.WriteInt32((int)global::GameModel.BoosterType.BothLines, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, obj);
                break;
        }
    }
    /// <summary>
    /// Maps one varint to a listed BoosterType and ignores the value passed in; an unlisted number
    /// throws.
    /// </summary>
    private static global::GameModel.BoosterType Read(global::GameModel.BoosterType obj, ProtoBuf.ProtoReader reader)
    {
        int eValue = reader.ReadInt32();
        switch (eValue)
        {
            case (int)global::GameModel.BoosterType.None:
                return global::GameModel.BoosterType.None;
            case (int)global::GameModel.BoosterType.Shuffle:
                return global::GameModel.BoosterType.Shuffle;
            case (int)global::GameModel.BoosterType.Moves:
                return global::GameModel.BoosterType.Moves;
            case (int)global::GameModel.BoosterType.RemoveItem:
                return global::GameModel.BoosterType.RemoveItem;
            case (int)global::GameModel.BoosterType.Hypercolor:
                return global::GameModel.BoosterType.Hypercolor;
            case (int)global::GameModel.BoosterType.Horizontal:
                return global::GameModel.BoosterType.Horizontal;
            case (int)global::GameModel.BoosterType.Vertical:
                return global::GameModel.BoosterType.Vertical;
            case (int)global::GameModel.BoosterType.BothLines:
                return global::GameModel.BoosterType.BothLines;
            default:
                reader.ThrowEnumException(typeof(global::GameModel.BoosterType), eValue);
                return default(global::GameModel.BoosterType);
        }
    }
    /// <summary>
    /// Writes a bare TutorialType through key 20. It uses the same member list as the tutorial pair
    /// writer, and the two lists must stay equal.
    /// </summary>
    private static void Write(global::GameModel.TutorialType obj, ProtoBuf.ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (obj)
        {
            case global::GameModel.TutorialType.None:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.None, writer);
                break;
            case global::GameModel.TutorialType.Swap:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Swap, writer);
                break;
            case global::GameModel.TutorialType.PowerUp:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.PowerUp, writer);
                break;
            case global::GameModel.TutorialType.Hyperstar:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Hyperstar, writer);
                break;
            case global::GameModel.TutorialType.BoosterRemove:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterRemove, writer);
                break;
            case global::GameModel.TutorialType.BoosterShuffle:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterShuffle, writer);
                break;
            case global::GameModel.TutorialType.BoosterMoves:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BoosterMoves, writer);
                break;
            case global::GameModel.TutorialType.Shop:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Shop, writer);
                break;
            case global::GameModel.TutorialType.Block:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Block, writer);
                break;
            case global::GameModel.TutorialType.Collect:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Collect, writer);
                break;
            case global::GameModel.TutorialType.PreGameBoosters:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.PreGameBoosters, writer);
                break;
            case global::GameModel.TutorialType.Welcome:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Welcome, writer);
                break;
            case global::GameModel.TutorialType.Lock:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Lock, writer);
                break;
            case global::GameModel.TutorialType.LockVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.LockVictory, writer);
                break;
            case global::GameModel.TutorialType.Skull:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Skull, writer);
                break;
            case global::GameModel.TutorialType.SkullVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.SkullVictory, writer);
                break;
            case global::GameModel.TutorialType.Time:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Time, writer);
                break;
            case global::GameModel.TutorialType.Spider:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Spider, writer);
                break;
            case global::GameModel.TutorialType.SpiderVictory:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.SpiderVictory, writer);
                break;
            case global::GameModel.TutorialType.GrayGolem:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.GrayGolem, writer);
                break;
            case global::GameModel.TutorialType.BlueGolem:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.BlueGolem, writer);
                break;
            case global::GameModel.TutorialType.Moves:
                ProtoWriter.WriteInt32((int)global::GameModel.TutorialType.Moves, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, obj);
                break;
        }
    }
    /// <summary>
    /// Maps one varint to a listed TutorialType and ignores the value passed in; an unlisted number
    /// throws.
    /// </summary>
    private static global::GameModel.TutorialType Read(global::GameModel.TutorialType obj, ProtoBuf.ProtoReader reader)
    {
        int eValue = reader.ReadInt32();
        switch (eValue)
        {
            case (int)global::GameModel.TutorialType.None:
                return global::GameModel.TutorialType.None;
            case (int)global::GameModel.TutorialType.Swap:
                return global::GameModel.TutorialType.Swap;
            case (int)global::GameModel.TutorialType.PowerUp:
                return global::GameModel.TutorialType.PowerUp;
            case (int)global::GameModel.TutorialType.Hyperstar:
                return global::GameModel.TutorialType.Hyperstar;
            case (int)global::GameModel.TutorialType.BoosterRemove:
                return global::GameModel.TutorialType.BoosterRemove;
            case (int)global::GameModel.TutorialType.BoosterShuffle:
                return global::GameModel.TutorialType.BoosterShuffle;
            case (int)global::GameModel.TutorialType.BoosterMoves:
                return global::GameModel.TutorialType.BoosterMoves;
            case (int)global::GameModel.TutorialType.Shop:
                return global::GameModel.TutorialType.Shop;
            case (int)global::GameModel.TutorialType.Block:
                return global::GameModel.TutorialType.Block;
            case (int)global::GameModel.TutorialType.Collect:
                return global::GameModel.TutorialType.Collect;
            case (int)global::GameModel.TutorialType.PreGameBoosters:
                return global::GameModel.TutorialType.PreGameBoosters;
            case (int)global::GameModel.TutorialType.Welcome:
                return global::GameModel.TutorialType.Welcome;
            case (int)global::GameModel.TutorialType.Lock:
                return global::GameModel.TutorialType.Lock;
            case (int)global::GameModel.TutorialType.LockVictory:
                return global::GameModel.TutorialType.LockVictory;
            case (int)global::GameModel.TutorialType.Skull:
                return global::GameModel.TutorialType.Skull;
            case (int)global::GameModel.TutorialType.SkullVictory:
                return global::GameModel.TutorialType.SkullVictory;
            case (int)global::GameModel.TutorialType.Time:
                return global::GameModel.TutorialType.Time;
            case (int)global::GameModel.TutorialType.Spider:
                return global::GameModel.TutorialType.Spider;
            case (int)global::GameModel.TutorialType.SpiderVictory:
                return global::GameModel.TutorialType.SpiderVictory;
            case (int)global::GameModel.TutorialType.GrayGolem:
                return global::GameModel.TutorialType.GrayGolem;
            case (int)global::GameModel.TutorialType.BlueGolem:
                return global::GameModel.TutorialType.BlueGolem;
            case (int)global::GameModel.TutorialType.Moves:
                return global::GameModel.TutorialType.Moves;
            default:
                reader.ThrowEnumException(typeof(global::GameModel.TutorialType), eValue);
                return default(global::GameModel.TutorialType);
        }
    }
    /// <summary>
    /// Looks up the exact runtime type in knownTypes. A derived or unrelated type gets -1, which
    /// tells the base model that this model cannot handle it.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        int key;
        if (knownTypes.TryGetValue(type, out key))
        {
            return key;
        }
        return -1;
    }
    /// <summary>
    /// Dispatches on the key from GetKeyImpl and casts value to the matching type. Casting a boxed
    /// pair or enum back requires the boxed value to have that exact type. A key outside 0 to 20
    /// matches no case and writes nothing.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter writer)
    {
        switch (key)
        {
            case 0:
                Write((global::GameModel.Database)value, writer);
                break;
            case 1:
                Write((global::GameModel.GameData)value, writer);
                break;
            case 2:
                Write((global::GameModel.PlayerData)value, writer);
                break;
            case 3:
                Write((global::GameModel.ScoreData)value, writer);
                break;
            case 4:
                Write((global::GameModel.ScoreRow)value, writer);
                break;
            case 5:
                Write((global::GameModel.SerializedCell)value, writer);
                break;
            case 6:
                Write((global::GameModel.UserModel)value, writer);
                break;
            case 7:
                Write((global::GameModel.UserName)value, writer);
                break;
            case 8:
                Write((global::System.Collections.Generic.KeyValuePair<int, int>)value, writer);
                break;
            case 9:
                Write((global::System.Collections.Generic.KeyValuePair<global::GameModel.EffectType, int>)value, writer);
                break;
            case 10:
                Write((global::System.Collections.Generic.KeyValuePair<string, global::GameModel.GameData>)value, writer);
                break;
            case 11:
                Write((global::System.Collections.Generic.KeyValuePair<string, int>)value, writer);
                break;
            case 12:
                Write((global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>)value, writer);
                break;
            case 13:
                Write((global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, int>)value, writer);
                break;
            case 14:
                Write((global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, bool>)value, writer);
                break;
            case 15:
                Write((global::System.Collections.Generic.KeyValuePair<global::GameModel.TutorialType, bool>)value, writer);
                break;
            case 16:
                Write((global::System.Collections.Generic.KeyValuePair<string, double>)value, writer);
                break;
            case 17:
                Write((global::GameModel.EffectType)value, writer);
                break;
            case 18:
                Write((global::GameModel.PropType)value, writer);
                break;
            case 19:
                Write((global::GameModel.BoosterType)value, writer);
                break;
            case 20:
                Write((global::GameModel.TutorialType)value, writer);
                break;
        }
    }
    /// <summary>
    /// Dispatches on the same keys. Record classes are cast directly, since a null reference passes
    /// the cast and the reader then creates the object. Value types go through the helpers below,
    /// which supply a default when value is null. Unknown keys return null.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader reader)
    {
        switch (key)
        {
            case 0:
                return Read((global::GameModel.Database)value, reader);
            case 1:
                return Read((global::GameModel.GameData)value, reader);
            case 2:
                return Read((global::GameModel.PlayerData)value, reader);
            case 3:
                return Read((global::GameModel.ScoreData)value, reader);
            case 4:
                return Read((global::GameModel.ScoreRow)value, reader);
            case 5:
                return ReadBoxedSerializedCell(value, reader);
            case 6:
                return Read((global::GameModel.UserModel)value, reader);
            case 7:
                return Read((global::GameModel.UserName)value, reader);
            case 8:
                return ReadBoxedIntIntPair(value, reader);
            case 9:
                return ReadBoxedEffectTypeIntPair(value, reader);
            case 10:
                return ReadBoxedStringGameDataPair(value, reader);
            case 11:
                return ReadBoxedStringIntPair(value, reader);
            case 12:
                return ReadBoxedStringDateTimePair(value, reader);
            case 13:
                return ReadBoxedBoosterTypeIntPair(value, reader);
            case 14:
                return ReadBoxedBoosterTypeBoolPair(value, reader);
            case 15:
                return ReadBoxedTutorialTypeBoolPair(value, reader);
            case 16:
                return ReadBoxedStringDoublePair(value, reader);
            case 17:
                return ReadBoxedEffectType(value, reader);
            case 18:
                return ReadBoxedPropType(value, reader);
            case 19:
                return ReadBoxedBoosterType(value, reader);
            case 20:
                return ReadBoxedTutorialType(value, reader);
            default:
                return null;
        }
    }
    /// <summary>
    /// Hands an existing cell to the cell reader, or the default cell value when value is null.
    /// </summary>
    internal static object ReadBoxedSerializedCell(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::GameModel.SerializedCell)value, reader);
        }
        else
        {
            return Read(default(global::GameModel.SerializedCell), reader);
        }
    }
    /// <summary>
    /// Unboxing null into a KeyValuePair would throw, so a null value is replaced with the default
    /// pair before reading, and the pair reader then starts from key 0 and value 0.
    /// </summary>
    internal static object ReadBoxedIntIntPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<int, int>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<int, int>), reader);
        }
    }
    /// <summary>
    /// Same null handling for effect-count pairs. The default pair starts with the EffectType
    /// default key and a zero count.
    /// </summary>
    internal static object ReadBoxedEffectTypeIntPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<global::GameModel.EffectType, int>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<global::GameModel.EffectType, int>), reader);
        }
    }
    /// <summary>
    /// Same null handling for saved-game pairs. The default pair has a null key and a null
    /// GameData, so field 2 creates a new game.
    /// </summary>
    internal static object ReadBoxedStringGameDataPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<string, global::GameModel.GameData>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<string, global::GameModel.GameData>), reader);
        }
    }
    /// <summary>
    /// Same null handling for string-to-int pairs. The default starts with a null key and value 0.
    /// </summary>
    internal static object ReadBoxedStringIntPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<string, int>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<string, int>), reader);
        }
    }
    /// <summary>
    /// Same null handling for collection-time pairs. The default starts with a null key and default
    /// DateTime.
    /// </summary>
    internal static object ReadBoxedStringDateTimePair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>), reader);
        }
    }
    /// <summary>
    /// Same null handling for booster-count pairs. A boxed pair passed in is unboxed and used as
    /// the starting key and count.
    /// </summary>
    internal static object ReadBoxedBoosterTypeIntPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, int>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, int>), reader);
        }
    }
    /// <summary>
    /// Same null handling for booster activation pairs. The default starts with the BoosterType
    /// default key and false.
    /// </summary>
    internal static object ReadBoxedBoosterTypeBoolPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, bool>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<global::GameModel.BoosterType, bool>), reader);
        }
    }
    /// <summary>
    /// Same null handling for tutorial pairs. The default starts with the TutorialType default key
    /// and false.
    /// </summary>
    internal static object ReadBoxedTutorialTypeBoolPair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<global::GameModel.TutorialType, bool>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<global::GameModel.TutorialType, bool>), reader);
        }
    }
    /// <summary>
    /// Same null handling for time-remaining pairs. The default starts with a null key and 0.0.
    /// </summary>
    internal static object ReadBoxedStringDoublePair(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::System.Collections.Generic.KeyValuePair<string, double>)value, reader);
        }
        else
        {
            return Read(default(global::System.Collections.Generic.KeyValuePair<string, double>), reader);
        }
    }
    /// <summary>
    /// Unboxes a given EffectType or uses the default. The value does not affect the result,
    /// because the enum reader ignores it.
    /// </summary>
    internal static object ReadBoxedEffectType(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::GameModel.EffectType)value, reader);
        }
        else
        {
            return Read(default(global::GameModel.EffectType), reader);
        }
    }
    /// <summary>
    /// Unboxes a given PropType or uses the default. The reader ignores it and casts whatever
    /// integer comes next.
    /// </summary>
    internal static object ReadBoxedPropType(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::GameModel.PropType)value, reader);
        }
        else
        {
            return Read(default(global::GameModel.PropType), reader);
        }
    }
    /// <summary>
    /// Unboxes a given BoosterType or uses the default. The reader ignores it and maps the next
    /// varint to a listed member.
    /// </summary>
    internal static object ReadBoxedBoosterType(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::GameModel.BoosterType)value, reader);
        }
        else
        {
            return Read(default(global::GameModel.BoosterType), reader);
        }
    }
    /// <summary>
    /// Unboxes a given TutorialType or uses the default. The reader ignores it and throws on a
    /// number its switch does not list.
    /// </summary>
    internal static object ReadBoxedTutorialType(object value, ProtoBuf.ProtoReader reader)
    {
        if (value != null)
        {
            return Read((global::GameModel.TutorialType)value, reader);
        }
        else
        {
            return Read(default(global::GameModel.TutorialType), reader);
        }
    }
}
