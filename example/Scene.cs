// Builds in code the scene that MainModel runs on in Unity: the MainModel object with its item
// setup, sounds, menus, cameras, play field, golems, animation pools and the level map read from
// the game's level file. Art and sound are blank: sprites, clips and animations are names only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Creates the game's scene in code: the MainModel object, its cameras, menus and pools, and
    /// the level map.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Gem names in group order: the gem at index i has group id i + 1.
        /// </summary>
        public static readonly string[] Gems = { "Red", "Green", "Blue", "Yellow", "Purple", "Gray" };

        /// <summary>
        /// Listed in the same order as Gems.
        /// </summary>
        private static readonly Color[] GemColors =
        {
            new Color(1f, 0.2f, 0.2f), new Color(0.2f, 0.9f, 0.2f), new Color(0.2f, 0.4f, 1f),
            new Color(1f, 0.9f, 0.2f), new Color(0.7f, 0.3f, 0.9f), new Color(0.6f, 0.6f, 0.6f)
        };

        /// <summary>
        /// Each entry gets a sprite named "Effect " plus the effect name, which is how the board
        /// printout tells effects apart.
        /// </summary>
        private static readonly EffectType[] Effects =
        {
            EffectType.NineCells, EffectType.Horizontal, EffectType.Vertical, EffectType.BothLines, EffectType.HyperColor
        };

        /// <summary>
        /// Sound ids that the item setup and the game refer to by name; each becomes one binding in
        /// BuildSounds.
        /// </summary>
        private static readonly string[] SoundIds =
        {
            "Button", "Win Star", "Skull Wipe", "Ice Wipe", "Lock Wipe", "PropRespawn",
            "Line", "Blast", "Fall", "Swap", "Gem", "Spider"
        };

        /// <summary>
        /// The binding fields that hold several objects, and how many.
        /// </summary>
        private static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
        {
            { "ButtonSelectChapter", Constants.Chapters }, { "Stars", 3 }, { "StarsBest", 1 }, { "StarsGood", 1 }
        };

        /// <summary>
        /// Binding fields that do not sit in the panel declared before them; null puts them on the menu itself.
        /// </summary>
        private static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
        {
            { "ButtonTwitter", "Panel" }, { "GrayGolemTutorial", null }, { "BlueGolemTutorial", null },
            { "BlueGolemHighlight", "ButtonBlueGolem" }, { "LabelBlueMana", "ButtonBlueGolem" },
            { "GrayGolemHighlight", "ButtonGrayGolem" }, { "LabelGrayMana", "ButtonGrayGolem" }
        };

        /// <summary>
        /// All the scene's objects sit under a single root object.
        /// </summary>
        public static MainModel Build()
        {
            GameObject root = new GameObject("MainModel");
            // The root stays inactive while it is assembled and is switched on only at the end,
            // once every reference is in place.
            root.SetActive(false);
            MainModel main = root.AddComponent<MainModel>();

            main.MainCamera = Child<Camera>(root, "MainCamera");
            // Tagged so the scene can find this camera as its main one.
            main.MainCamera.gameObject.tag = "MainCamera";
            main.MainCamera.orthographicSize = 4f;
            main.MainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
            main.BackgroundCamera = Child<Camera>(root, "BackgroundCamera");
            main.InterfaceCamera = Child<Camera>(root, "InterfaceCamera");
            main.InterfaceCamera.orthographicSize = 1f;
            main.Background = Child(root, "Background");
            main.Moon = Child(main.Background, "Moon").transform;

            main.PlayField = Child(root, "PlayField");
            main.Selection = Sprite(Child(main.PlayField, "Selection"), "Selection");
            main.Hint = Sprite(Child(main.PlayField, "Hint"), "Hint").transform;
            // The golems' clips last one second, so MonsterController strikes about a second after
            // activation.
            main.GrayGolem = Animator(Child(root, "GrayGolem"), 1f);
            main.BlueGolem = Animator(Child(root, "BlueGolem"), 1f);

            main.ItemSetup = BuildItemSetup(root);
            main.Sounds = BuildSounds(root);
            main.Map = BuildMap(root);
            main.Menu = BuildMenu(root);

            GameObject pools = Child(root, "Pools");
            // Gem wipes get a pool of 16; the effect and prop pools get 4 each. Warden and
            // KnightTower have pools here for the golems' strikes.
            main.ItemWipePool = Pool(pools, "ItemWipePool", EffectType.None, PropType.None, 16);
            foreach (EffectType effect in new[] { EffectType.NineCells, EffectType.Horizontal, EffectType.Vertical, EffectType.Warden, EffectType.KnightTower })
            {
                Pool(pools, effect + "Pool", effect, PropType.None, 4);
            }
            foreach (PropType prop in new[] { PropType.Block, PropType.Lock, PropType.Skull })
            {
                Pool(pools, prop + "Pool", EffectType.None, prop, 4);
            }

            root.SetActive(true);
            return main;
        }

        /// <summary>
        /// Sets up a single game style, Gems. Its sound names match ids in SoundIds.
        /// </summary>
        private static ItemSetup BuildItemSetup(GameObject root)
        {
            ItemSetup setup = Child<ItemSetup>(root, "ItemSetup");
            setup.GameStyles = new[]
            {
                new GameStyleSpecific
                {
                    GameStyle = GameStyle.Gems, HorizontalEffectSound = "Line", VerticalEffectSound = "Line",
                    NineCellsEffectSound = "Blast", ItemFallSound = "Fall", SwapSound = "Swap"
                }
            };
            var items = new List<GameStyleItem>();
            for (int i = 0; i < Gems.Length; i++)
            {
                items.Add(new GameStyleItem
                {
                    GameStyle = GameStyle.Gems, GroupId = i + 1, Sprite = "Gem " + Gems[i], Color = GemColors[i], SoundExplode = "Gem",
                    ManaType = Gems[i] == "Gray" ? ManaType.Gray : Gems[i] == "Blue" ? ManaType.Blue : ManaType.None
                });
            }
            setup.Items = items.ToArray();
            var effects = new List<GameStyleItem>();
            foreach (EffectType effect in Effects)
            {
                effects.Add(new GameStyleItem { GameStyle = GameStyle.Gems, EffectType = effect, Sprite = "Effect " + effect });
            }
            setup.Effects = effects.ToArray();
            // Block, Lock and Skull use sprites of the same names, which the board printout reads.
            // The spider is animated instead.
            setup.Props = new[]
            {
                new GameStyleItem { GameStyle = GameStyle.Gems, PropType = PropType.Block, Sprite = "Block" },
                new GameStyleItem { GameStyle = GameStyle.Gems, PropType = PropType.Lock, Sprite = "Lock" },
                new GameStyleItem { GameStyle = GameStyle.Gems, PropType = PropType.Skull, Sprite = "Skull" },
                new GameStyleItem
                {
                    GameStyle = GameStyle.Gems, PropType = PropType.Spider, AnimationIdle = "Spider Idle",
                    AnimationExplode = "Spider Explode", AnimationBlock = "Spider Block", SoundExplode = "Spider", SoundBlock = "Spider"
                }
            };

            // The item and effect prefabs get a sprite with no name yet.
            setup.ItemPrefab = Prefab("Item");
            Sprite(setup.ItemPrefab, null);
            setup.EffectPrefab = Prefab("Effect");
            Sprite(setup.EffectPrefab, null);
            setup.StaticPropPrefab = Prefab("StaticProp");
            // Static props carry two sprites, Front and Back.
            Sprite(Child(setup.StaticPropPrefab, "Front"), null);
            Sprite(Child(setup.StaticPropPrefab, "Back"), null);
            setup.DynamicPropPrefab = Prefab("DynamicProp");
            Sprite(setup.DynamicPropPrefab, "Spider");
            Animator(setup.DynamicPropPrefab, 1f);
            return setup;
        }

        /// <summary>
        /// Each sound is its own group with one placeholder clip named after it.
        /// </summary>
        private static Sounds BuildSounds(GameObject root)
        {
            Sounds sounds = Child<Sounds>(root, "Sounds");
            var bindings = new List<SoundBinding>();
            foreach (string id in SoundIds)
            {
                // Gem wipes and falls come many at a time: one is heard per group delay.
                bool many = id == "Gem" || id == "Fall";
                bindings.Add(new SoundBinding { Id = id, Group = id, Clip = new AudioClip(id), Delay = many ? 0.1f : 0f });
            }
            sounds.SoundBinding = bindings.ToArray();
            sounds.Music = new AudioClip("Music");
            return sounds;
        }

        /// <summary>
        /// Reads Resources/Levels.txt from the program's folder, skipping blank lines and lines
        /// starting with '#'. A "level" line opens a level, and the cell rows that follow belong to
        /// it.
        /// </summary>
        private static GameMapModel BuildMap(GameObject root)
        {
            GameMapModel map = Child<GameMapModel>(root, "Map");
            var levels = new List<GameLevelModel>();
            var rows = new List<string>();
            foreach (string text in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.txt")))
            {
                string line = text.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                string[] words = line.Split(' ');
                if (words[0] != "level")
                {
                    rows.Add(line);
                    continue;
                }

                // The rows read so far belong to the previous level, so they are attached before
                // the new level is created.
                SetFields(levels, rows);
                GameLevelModel level = Child<GameLevelModel>(map.gameObject, words[1]);
                level.LevelId = words[1];
                // A header reads "level ID NUMBER SWAPS BEST". For example, "level L1 1 20 15"
                // gives LevelNumber 1, SwapLimit 20 and BestSwapLimit 15.
                level.LevelNumber = int.Parse(words[2]);
                level.SwapLimit = int.Parse(words[3]);
                level.BestSwapLimit = int.Parse(words[4]);
                levels.Add(level);
            }

            // The last level's rows have no header after them, so they are attached here.
            SetFields(levels, rows);
            map.Levels = levels.ToArray();
            return map;
        }

        /// <summary>
        /// Gives the last level read its fields: every 8 rows of cells are one field.
        /// </summary>
        private static void SetFields(List<GameLevelModel> levels, List<string> rows)
        {
            if (levels.Count == 0)
            {
                return;
            }

            // Integer division: rows beyond the last full group of GridHeight rows are not used.
            var fields = new GameFieldElement[rows.Count / Constants.GridHeight];
            for (int f = 0; f < fields.Length; f++)
            {
                var field = new GameFieldModel
                {
                    BlockedCells = new byte[Constants.GridHeight], LockCells = new byte[Constants.GridHeight],
                    SkullCells = new byte[Constants.GridHeight], SpiderCells = new byte[Constants.GridHeight]
                };
                for (int y = 0; y < Constants.GridHeight; y++)
                {
                    for (int x = 0; x < Constants.GridWidth; x++)
                    {
                        // Column x sets bit x of the row's byte. In the row "..B....X", 'B' sets
                        // BlockedCells to 4 and 'X' sets SpiderCells to 128. Any other character
                        // leaves the cell plain, and each row needs at least GridWidth characters.
                        byte bit = (byte)(1 << x);
                        switch (rows[f * Constants.GridHeight + y][x])
                        {
                            case 'B': field.BlockedCells[y] |= bit; break;
                            case 'L': field.LockCells[y] |= bit; break;
                            case 'S': field.SkullCells[y] |= bit; break;
                            case 'X': field.SpiderCells[y] |= bit; break;
                        }
                    }
                }

                fields[f] = new GameFieldElement { Field = field };
            }

            levels[levels.Count - 1].Fields = fields;
            rows.Clear();
        }

        private static MenuBinding BuildMenu(GameObject root)
        {
            MenuBinding menu = Child<MenuBinding>(root, "UI");
            menu.MainMenu = Bind<MainMenuBinding>(menu.gameObject, "MainMenu");
            menu.GameMenu = Bind<GameMenuBinding>(menu.gameObject, "GameMenu");
            menu.MapMenu = Bind<MapMenuBinding>(menu.gameObject, "MapMenu");
            menu.TutorialMenu = Bind<TutorialMenuBinding>(menu.gameObject, "TutorialMenu");

            // Adds the "Completed" and "Lock" children that MapMenuBinding.InitializeChapters
            // looks for.
            foreach (GameObject chapter in menu.MapMenu.ButtonSelectChapter)
            {
                Child(chapter, "Completed");
                Child(chapter, "Lock");
            }

            menu.GameMenu.ProgressBarMoves.foregroundWidget = Child<UISprite>(menu.GameMenu.ProgressBarMoves.gameObject, "Foreground");
            menu.GameMenu.ProgressBarMoves.foregroundWidget.width = 400;
            menu.MapMenu.ButtonLevelTop = 600f;
            menu.MapMenu.ButtonLevelOffset = new Vector2(200f, 150f);
            // Bind made ButtonLevelPrefab as a child of the menu. It is swapped for a detached
            // prefab built like a real level button.
            UnityEngine.Object.Destroy(menu.MapMenu.ButtonLevelPrefab);
            GameObject button = Prefab("ButtonLevel");
            button.SetActive(true);
            button.AddComponent<UIDragScrollView>();
            Child<UILabel>(button, "Label");
            // These are the child names MapButtonBinding looks up.
            foreach (string name in new[] { "Star 1", "Star 2", "Star 3", "Lock" })
            {
                Child(button, name);
            }

            menu.MapMenu.ButtonLevelPrefab = button;
            return menu;
        }

        /// <summary>
        /// Makes a binding with an object for each of its fields, named after the field. A panel holds
        /// the fields declared after it, but for those named in Parents.
        /// </summary>
        private static T Bind<T>(GameObject parent, string name) where T : new()
        {
            T binding = new T();
            GameObject container = Child(parent, name);
            var made = new Dictionary<string, GameObject>();
            GameObject panel = container;
            // Fields are taken in the order reflection returns them. Fields that are not
            // serialized, and values such as float or Vector2, get no object.
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                Type type = field.FieldType;
                if (field.IsNotSerialized || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsArray))
                {
                    continue;
                }

                string parentName;
                bool isPanel = field.Name.StartsWith("Panel") || field.Name == "TutorialRoot";
                // A panel always goes on the container. Other fields go under the current panel,
                // unless Parents names another place. A null entry there means the container, and
                // a name means the object made earlier for that field. For example, ButtonTwitter
                // goes under Panel rather than under PanelSocial, which precedes it.
                GameObject owner = isPanel ? container : !Parents.TryGetValue(field.Name, out parentName) ? panel : parentName == null ? container : made[parentName];
                if (type.IsArray)
                {
                    // Every array field must be listed in ArraySizes. Its elements are named after
                    // the field plus a number from 1, as "ButtonSelectChapter 1".
                    Array array = Array.CreateInstance(type.GetElementType(), ArraySizes[field.Name]);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Make(type.GetElementType(), owner, field.Name + " " + (i + 1)), i);
                    }

                    field.SetValue(binding, array);
                    continue;
                }

                object value = Make(type, owner, field.Name);
                field.SetValue(binding, value);
                // Only plain GameObject fields can serve as a parent later; component fields are
                // stored as null.
                made[field.Name] = value as GameObject;
                if (isPanel)
                {
                    panel = (GameObject)value;
                }
            }

            return binding;
        }

        private static object Make(Type type, GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            if (type == typeof(GameObject))
            {
                return go;
            }

            // Every object already has a transform, so none is added.
            if (type == typeof(Transform))
            {
                return go.transform;
            }

            // Any other component type is added through the generic AddComponent, picked by
            // reflection.
            return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        }

        private static AnimatedSpritePool Pool(GameObject parent, string name, EffectType effect, PropType prop, int size)
        {
            AnimatedSpritePool pool = Child<AnimatedSpritePool>(parent, name);
            pool.EffectType = effect;
            pool.PropType = prop;
            pool.Size = size;
            // The copied prefab is named after the pool plus "Animation", and its sprite after the
            // pool. Its clip lasts half a second.
            pool.Prefab = Prefab(name + "Animation");
            Sprite(pool.Prefab, name);
            Animator(pool.Prefab, 0.5f);
            return pool;
        }

        /// <summary>
        /// A prefab is an object outside the scene, inactive, that the game copies.
        /// </summary>
        private static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.SetActive(false);
            return prefab;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        private static T Child<T>(GameObject parent, string name) where T : Component, new()
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static tk2dSprite Sprite(GameObject go, string spriteName)
        {
            tk2dSprite sprite = go.AddComponent<tk2dSprite>();
            // A null name leaves the sprite without a name, so the game can set one later.
            if (spriteName != null)
            {
                sprite.SetSprite(spriteName);
            }

            return sprite;
        }

        private static tk2dSpriteAnimator Animator(GameObject go, float length)
        {
            tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
            animator.ClipLength = length;
            return animator;
        }
    }
}
