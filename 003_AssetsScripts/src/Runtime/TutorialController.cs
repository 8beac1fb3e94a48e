using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
    public static class TutorialController
    {
        public static void OnStart(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var player = context.Player;
            var tutorials = player.CompletedTutorials;
            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Level1Home);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Level2Lock);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Level3Spider))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Level3Spider);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic))
            {
                Rnd.SetupTutorialSeed(GameModel.TutorialType.Level4Magic);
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

            menu.GameMenu.ButtonGrayGolem.SetActive(levelIndex >= 4);
            menu.GameMenu.ButtonBlueGolem.SetActive(levelIndex >= 5);

            menu.GameMenu.PanelOverlay.SetActive(false);
            menu.TutorialMenu.TutorialRoot.SetActive(false);
            menu.TutorialMenu.GrayGolemTutorial.SetActive(false);
            menu.TutorialMenu.BlueGolemTutorial.SetActive(false);

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home))
            {
                ActivateTutorial(3, 3, "Tutorial Move");
                RestoreSelection(context);
            }
            else if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Block))
            {
                ActivateTutorial(5, 2, "Tutorial Block");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock))
            {
                ActivateTutorial(3, 3, "Tutorial Lock");
                RestoreSelection(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2LockVictory))
            {
                ActivateTutorial(5, 2, "Tutorial Lock Victory");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Level3Spider))
            {
                ActivateTutorial(2, 2, "Tutorial Spider");
                ShowSelection(context, 2, 2);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Level3SpiderVictory))
            {
                ActivateTutorial(5, 2, "Tutorial Spider Victory");
                ShowSelection(context, 5, 2);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic))
            {
                ActivateTutorial(3, 4, "Tutorial Power");
                RestoreSelection(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Turn))
            {
                ActivateTutorial(5, 2, "Tutorial Skull");
                RestoreSelection(context);
            }
            else if (levelIndex == 4 && !tutorials.ContainsKey(GameModel.TutorialType.GrayGolem))
            {
                player.CurrentGame.GrayMana = 80;
                menu.TutorialMenu.GrayGolemTutorial.SetActive(true);
                menu.GameMenu.GrayGolemHighlight.SetActive(true);
                menu.GameMenu.LabelGrayMana.text = StringPool.GetSimpleNumber(player.CurrentGame.GrayMana);
            }
            else if (levelIndex == 5 && !tutorials.ContainsKey(GameModel.TutorialType.BlueGolem))
            {
                player.CurrentGame.BlueMana = 100;
                menu.TutorialMenu.BlueGolemTutorial.SetActive(true);
                menu.GameMenu.BlueGolemHighlight.SetActive(true);
                menu.GameMenu.LabelBlueMana.text = StringPool.GetSimpleNumber(player.CurrentGame.BlueMana);
            }
        }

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
            pos.z = 0f;
            mb.Sprite.transform.position = pos;

            var arrowVector = (pos - mb.Arrow.transform.position).normalized;
            var angle = UnityEngine.Mathf.Atan2(arrowVector.y, arrowVector.x) * UnityEngine.Mathf.Rad2Deg;
            mb.Arrow.transform.rotation = UnityEngine.Quaternion.AngleAxis(angle + 90f, UnityEngine.Vector3.forward);

            mb.Arrow.height = UnityEngine.Mathf.RoundToInt(UnityEngine.Vector2.Distance(mb.Arrow.transform.localPosition, mb.Sprite.transform.localPosition)) - 45;
        }

        public static bool IsSwapAllowed(GameContext context, int x1, int y1, int x2, int y2)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home))
            {
                return
                    (x1 == 3 && y1 == 3 && x2 == 2 && y2 == 3) ||
                    (x1 == 2 && y1 == 3 && x2 == 3 && y2 == 3);
            }
            if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock))
            {
                return
                    (x1 == 3 && y1 == 3 && x2 == 2 && y2 == 3) ||
                    (x1 == 2 && y1 == 3 && x2 == 3 && y2 == 3);
            }
            if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic))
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

        public static bool IsHintAllowed(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if ((levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home)) ||
                (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock)) ||
                (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic)))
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

        public static void RestoreSelection(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home))
            {
                ShowSelection(context, 3, 3);
            }
            if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock))
            {
                ShowSelection(context, 3, 3);
            }
            if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic))
            {
                ShowSelection(context, 3, 4);
            }
        }

        static void ShowSelection(GameContext context, int x, int y)
        {
        }

        public static void OnSwapBegin(GameContext context)
        {
        }

        public static void OnSwapEnd(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            var tutorials = context.Player.CompletedTutorials;

            if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Home))
            {
                tutorials.Add(GameModel.TutorialType.Level1Home, true);
                OnContinue(context);
            }
            else if (levelIndex == 0 && !tutorials.ContainsKey(GameModel.TutorialType.Level1Block))
            {
                tutorials.Add(GameModel.TutorialType.Level1Block, true);
                OnContinue(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2Lock))
            {
                tutorials.Add(GameModel.TutorialType.Level2Lock, true);
                OnContinue(context);
            }
            else if (levelIndex == 1 && !tutorials.ContainsKey(GameModel.TutorialType.Level2LockVictory))
            {
                tutorials.Add(GameModel.TutorialType.Level2LockVictory, true);
                OnContinue(context);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Level3Spider))
            {
                tutorials.Add(GameModel.TutorialType.Level3Spider, true);
                OnContinue(context);
            }
            else if (levelIndex == 2 && !tutorials.ContainsKey(GameModel.TutorialType.Level3SpiderVictory))
            {
                tutorials.Add(GameModel.TutorialType.Level3SpiderVictory, true);
                OnContinue(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Magic))
            {
                tutorials.Add(GameModel.TutorialType.Level4Magic, true);
                OnContinue(context);
            }
            else if (levelIndex == 3 && !tutorials.ContainsKey(GameModel.TutorialType.Level4Turn))
            {
                tutorials.Add(GameModel.TutorialType.Level4Turn, true);
                OnContinue(context);
            }
        }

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

        public static bool IsMagicAllowed(GameContext context)
        {
            var levelIndex = context.LevelIndex;
            return levelIndex >= 3;
        }
    }
}
