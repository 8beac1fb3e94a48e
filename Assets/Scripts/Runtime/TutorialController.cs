/*
 * Runs the scripted tutorials on level indices 0 to 5, each step keyed on a TutorialType missing
 * from the player's CompletedTutorials. OnStart seeds Rnd for the level's first pending step
 * before the board is built. OnContinue shows the overlay, text and arrow for the next pending
 * step. OnSwapEnd and OnGolemButton record the current step as done and call OnContinue to
 * advance. IsSwapAllowed and IsHintAllowed restrict play while a step is pending, and
 * RestoreSelection and ShowSelection place the selection on the cell the tutorial points at.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
    public static class TutorialController
    {
        /// <summary>
        /// Only the opening step of levels 0 to 3 gets its own seed; every other case, including
        /// finished tutorials and later levels, selects TutorialType.None.
        /// </summary>
        public static void OnStart(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var player = context.Player;
            var tutorials = player.CompletedTutorials;
            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Swap);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Lock);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Spider))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Spider);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.PowerUp);
            }
            else
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.None);
            }
        }

        public static void OnContinue(GameContext context)
        {
            var menu = MainModel.Instance.Menu;
            var levelIndex = context.LevelIndex;
            var player = context.Player;
            var tutorials = player.CompletedTutorials;

            // The golem buttons appear from level index 4 (gray) and 5 (blue) on.
            menu.GameMenu.ButtonGrayGolem.SetActive(levelIndex >= 4);
            menu.GameMenu.ButtonBlueGolem.SetActive(levelIndex >= 5);

            // All tutorial UI is hidden first, so when no step is pending the level continues
            // without an overlay.
            menu.GameMenu.PanelOverlay.SetActive(false);
            menu.TutorialMenu.TutorialRoot.SetActive(false);
            menu.TutorialMenu.GrayGolemTutorial.SetActive(false);
            menu.TutorialMenu.BlueGolemTutorial.SetActive(false);

            // Steps within a level form a chain: e.g. on level 0, Block is shown only once Swap
            // has been recorded.
            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap))
            {
                ActivateTutorial(3, 3, "Tutorial Move");
                RestoreSelection(context);
            }
            else if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Block))
            {
                ActivateTutorial(5, 2, "Tutorial Block");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock))
            {
                ActivateTutorial(3, 3, "Tutorial Lock");
                RestoreSelection(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.LockVictory))
            {
                ActivateTutorial(5, 2, "Tutorial Lock Victory");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Spider))
            {
                ActivateTutorial(2, 2, "Tutorial Spider");
                ShowSelection(context, 2, 2);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.SpiderVictory))
            {
                ActivateTutorial(5, 2, "Tutorial Spider Victory");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp))
            {
                ActivateTutorial(3, 4, "Tutorial Power");
                RestoreSelection(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Skull))
            {
                ActivateTutorial(5, 2, "Tutorial Skull");
                RestoreSelection(context);
            }
            else if (levelIndex == 4 && !tutorials.ContainsKey(GameModel.TutorialType.GrayGolem))
            {
                // Sets gray mana to Constants.GrayGolemMana and refreshes its label, then
                // highlights the golem button that OnGolemButton expects to be pressed.
                player.CurrentGame.GrayMana = Constants.GrayGolemMana;
                menu.TutorialMenu.GrayGolemTutorial.SetActive(true);
                menu.GameMenu.GrayGolemHighlight.SetActive(true);
                menu.GameMenu.LabelGrayMana.text = StringPool.GetSimpleNumber(player.CurrentGame.GrayMana);
            }
            else if (levelIndex == 5 && !tutorials.ContainsKey(GameModel.TutorialType.BlueGolem))
            {
                // Same as the gray case, using blue mana and the blue golem widgets.
                player.CurrentGame.BlueMana = Constants.BlueGolemMana;
                menu.TutorialMenu.BlueGolemTutorial.SetActive(true);
                menu.GameMenu.BlueGolemHighlight.SetActive(true);
                menu.GameMenu.LabelBlueMana.text = StringPool.GetSimpleNumber(player.CurrentGame.BlueMana);
            }
        }

        /// <summary>
        /// Points the tutorial sprite at grid cell (x, y). The cell's world position is mapped
        /// through the main camera's viewport into the interface camera's world space, and the
        /// arrow is then turned and stretched to reach it.
        /// </summary>
        static void ActivateTutorial(int x, int y, string textKey)
        {
            var model = MainModel.Instance;
            model.Menu.GameMenu.PanelOverlay.SetActive(true);

            var mb = model.Menu.TutorialMenu;
            mb.TutorialRoot.SetActive(true);
            mb.Label.text = Localization.Get(textKey);

            var pos = model.PlayField.transform.TransformPoint(GridModel.WorldPos(x, y));
            pos = model.MainCamera.WorldToViewportPoint(pos);
            pos = model.InterfaceCamera.ViewportToWorldPoint(pos);
            // z is zeroed so the sprite sits on the interface plane.
            pos.z = 0f;
            mb.Sprite.transform.position = pos;

            var arrowVector = (pos - mb.Arrow.transform.position).normalized;
            var angle = UnityEngine.Mathf.Atan2(arrowVector.y, arrowVector.x) * UnityEngine.Mathf.Rad2Deg;
            // Adding 90 degrees makes the arrow's local -y axis point from the arrow toward the
            // target.
            mb.Arrow.transform.rotation = UnityEngine.Quaternion.AngleAxis(angle + 90f, UnityEngine.Vector3.forward);

            // The arrow's height is the local distance to the sprite, shortened by 45.
            mb.Arrow.height = UnityEngine.Mathf.RoundToInt(UnityEngine.Vector2.Distance(mb.Arrow.transform.localPosition, mb.Sprite.transform.localPosition)) - 45;
        }

        /// <summary>
        /// While the opening step of level 0, 1 or 3 is pending, only one scripted swap is allowed,
        /// in either direction; e.g. on level 0 only (3,3) with (2,3). Levels 4 and 5 allow no swap
        /// until their golem step is done. Every other case allows any swap.
        /// </summary>
        public static bool IsSwapAllowed(GameContext context, int x1, int y1, int x2, int y2)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap))
            {
                return
                    (x1 == 3 && y1 == 3 && x2 == 2 && y2 == 3) ||
                    (x1 == 2 && y1 == 3 && x2 == 3 && y2 == 3);
            }
            if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock))
            {
                return
                    (x1 == 3 && y1 == 3 && x2 == 2 && y2 == 3) ||
                    (x1 == 2 && y1 == 3 && x2 == 3 && y2 == 3);
            }
            if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp))
            {
                return
                    (x1 == 3 && y1 == 4 && x2 == 3 && y2 == 3) ||
                    (x1 == 3 && y1 == 3 && x2 == 3 && y2 == 4);
            }
            if (levelIndex == 4 && !tutorials.ContainsKey(GameModel.TutorialType.GrayGolem))
            {
                return false;
            }
            if (levelIndex == 5 && !tutorials.ContainsKey(GameModel.TutorialType.BlueGolem))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hints are off during the same steps that restrict swaps; later chain steps such as Block
        /// or Skull allow hints.
        /// </summary>
        public static bool IsHintAllowed(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if ((levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap)) ||
                (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock)) ||
                (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp)))
            {
                return false;
            }

            if (levelIndex == 4 && !tutorials.ContainsKey(GameModel.TutorialType.GrayGolem))
            {
                return false;
            }
            if (levelIndex == 5 && !tutorials.ContainsKey(GameModel.TutorialType.BlueGolem))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Puts the selection back on the scripted cell when the level's opening step is still
        /// pending; otherwise it leaves the selection unchanged.
        /// </summary>
        public static void RestoreSelection(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap))
            {
                ShowSelection(context, 3, 3);
            }
            if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock))
            {
                ShowSelection(context, 3, 3);
            }
            if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp))
            {
                ShowSelection(context, 3, 4);
            }
        }

        /// <summary>
        /// Selects the cell in the context, tints the selection sprite with the item's group colour
        /// at full alpha and makes it visible.
        /// </summary>
        static void ShowSelection(GameContext context, int x, int y)
        {
            var pos = new Point(x, y);
            context.SetSelection(pos);
            var selection = MainModel.Instance.Selection;
            selection.transform.localPosition = GridModel.WorldPos(pos);
            var color = context.MapItemStyles[context.Grid[pos].GroupId].Color;
            color.a = 1f;
            selection.color = color;
            selection.gameObject.SetActive(true);
        }

        public static void OnSwapBegin(GameContext context)
        {
        }

        /// <summary>
        /// Any swap that ends on levels 0 to 3 marks the earliest pending step of that level as
        /// done and shows the next one. The ContainsKey checks keep Add from ever seeing a
        /// duplicate key.
        /// </summary>
        public static void OnSwapEnd(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Swap))
            {
                tutorials.Add(GameModel.TutorialType.Swap, true);
                OnContinue(context);
            }
            else if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Block))
            {
                tutorials.Add(GameModel.TutorialType.Block, true);
                OnContinue(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Lock))
            {
                tutorials.Add(GameModel.TutorialType.Lock, true);
                OnContinue(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.LockVictory))
            {
                tutorials.Add(GameModel.TutorialType.LockVictory, true);
                OnContinue(context);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Spider))
            {
                tutorials.Add(GameModel.TutorialType.Spider, true);
                OnContinue(context);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.SpiderVictory))
            {
                tutorials.Add(GameModel.TutorialType.SpiderVictory, true);
                OnContinue(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.PowerUp))
            {
                tutorials.Add(GameModel.TutorialType.PowerUp, true);
                OnContinue(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Skull))
            {
                tutorials.Add(GameModel.TutorialType.Skull, true);
                OnContinue(context);
            }
        }

        /// <summary>
        /// The golem steps on levels 4 and 5 are completed by pressing the golem button rather than
        /// by a swap.
        /// </summary>
        public static void OnGolemButton(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var player = context.Player;
            var tutorials = player.CompletedTutorials;

            if (levelIndex == 4 && !tutorials.ContainsKey(GameModel.TutorialType.GrayGolem))
            {
                tutorials.Add(GameModel.TutorialType.GrayGolem, true);
                OnContinue(context);
            }
            else if (levelIndex == 5 && !tutorials.ContainsKey(GameModel.TutorialType.BlueGolem))
            {
                tutorials.Add(GameModel.TutorialType.BlueGolem, true);
                OnContinue(context);
            }
        }

        /// <summary>
        /// Magic is available from level index 3 onward, whatever the tutorial state.
        /// </summary>
        public static bool IsMagicAllowed(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            return levelIndex >= 3;
        }
    }
}
