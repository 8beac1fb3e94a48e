/*
 * Prepares one level for play and hands over to PlayingState on its first Update. Initialize asks
 * the ad support to preload an interstitial. PostInitialize shows the play field, builds a
 * GameContext for the level and places the star markers on the moves bar. It then either restores
 * the saved game for that level, when restoring is allowed and the save has cells, or starts a new
 * game. A new game is stored as the save, seeded for any tutorial, filled with props and items,
 * saved, and reported as a "Start" analytics event.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using GameModel;
using Ctx = Assets.Scripts.Model.GameContext;
using EffDic = System.Collections.Generic.Dictionary<GameModel.EffectType, int>;
using Analytics = UnityEngine.Analytics.Analytics;

namespace Assets.Scripts.Runtime
{
    public class StartPlayingState : GameState
    {
        Ctx context;
        readonly int levelIndex;
        readonly bool restoreAllowed;
        /// <summary>
        /// Shared empty effect table passed to GenerateItems for new games, so item generation gets
        /// no effects.
        /// </summary>
        static readonly EffDic EmptyEffects = new EffDic();

        public StartPlayingState(int levelIndex, bool restoreAllowed)
        {
            this.levelIndex = levelIndex;
            this.restoreAllowed = restoreAllowed;
        }

        public override void Initialize()
        {
            MainModel.Instance.AdSupport.TryLoadInterstitial();
        }

        public override void PostInitialize()
        {
            // Keeps the device screen from dimming while a level is played.
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

            var model = MainModel.Instance;
            model.Menu.HideAll();
            model.PlayField.SetActive(true);

            model.Selection.gameObject.SetActive(false);
            model.Hint.gameObject.SetActive(false);

            var level = model.Map.Levels[levelIndex];
            context = new Ctx(GameStyle.Gems, level, levelIndex);

            UpdateStarsPlacement(context);

            GameData savedGame;
            // A save is reused only when restoring is allowed, an entry exists for this LevelId,
            // the entry is not null and it holds at least one cell; anything else starts fresh.
            if (restoreAllowed && context.Player.SavedGames.TryGetValue(level.LevelId, out savedGame) && savedGame != null && savedGame.Cells.Length > 0)
            {
                // CurrentGame is set from Persistence.Clone of the save rather than the stored
                // object itself.
                context.Player.CurrentGame = Persistence.Clone(savedGame);
                context.RestoreGameField();
            }
            else
            {
                context.Player.CurrentGame = context.Player.NewGame(level.LevelId, level.SwapLimit, 0f);
                // The new game is registered under the level id immediately, so leaving and coming
                // back can restore it.
                context.Player.SavedGames[level.LevelId] = context.Player.CurrentGame;
                // The tutorial seed is set before props and items are generated, so those draws
                // use it.
                TutorialController.OnStart(context);
                context.GenerateProps(context.Player.CurrentGame.FieldIndex);
                context.GenerateItems(EmptyEffects);
                context.SaveGame();

                Analytics.CustomEvent("Start", new Dictionary<string, object>
                {
                    {"Level", context.LevelId},
                });
            }
        }

        void UpdateStarsPlacement(Ctx gameContext)
        {
            var mb = MainModel.Instance.Menu.GameMenu;

            var width = mb.ProgressBarMoves.foregroundWidget.width;
            var position = mb.StarsBestRoot.transform.localPosition;
            // Marker x runs along a bar of width w centred on 0: w * (SwapCount - BestSwapCount) /
            // SwapCount - w / 2. Example: w 200, SwapCount 20 and BestSwapCount 5 give 200 * 0.75
            // - 100 = 50.
            position.x = width * ((float)(gameContext.SwapCount - gameContext.BestSwapCount) / context.SwapCount) - width / 2;
            mb.StarsBestRoot.transform.localPosition = position;

            position = mb.StarsGoodRoot.transform.localPosition;
            position.x = width * ((float)(gameContext.SwapCount - gameContext.GoodSwapCount) / context.SwapCount) - width / 2;
            mb.StarsGoodRoot.transform.localPosition = position;
        }

        public override void Update(float deltaTime)
        {
            // The state lasts a single Update; all setup happens in PostInitialize.
            MainModel.Instance.SetState(new PlayingState(context));
        }
    }
}
