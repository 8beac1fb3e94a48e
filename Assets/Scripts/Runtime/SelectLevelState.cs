/*
 * Runs the level picker for one chapter. It fills up to 30 level buttons, each with its 1-based
 * number, a lock when the previous level is not yet unlocked, and up to three stars for unlocked
 * levels. Only unlocked buttons get a click handler. A level click starts that level through
 * StartPlayingState, the play button or joystick button 7 starts the level chosen by FindLevel,
 * and back returns to SelectChapterState. Update waits a few frames and then scrolls the list once
 * to centre on the last unlocked button, and Destroy clears every handler that PostInitialize may
 * have set.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
    public class SelectLevelState : GameState
    {
        /// <summary>
        /// Chapter being shown; its first level index is chapterIndex * 30.
        /// </summary>
        readonly int chapterIndex;

        /// <summary>
        /// Frames counted down in Update before the scroll view is centred.
        /// </summary>
        int centerOnButtonDelay;
        bool centeredOnButton;
        /// <summary>
        /// Slot in mapMenu.Buttons of the last unlocked button; it stays -1 when nothing in the
        /// chapter is unlocked.
        /// </summary>
        int activeButtonIndex;

        public SelectLevelState(int chapterIndex)
        {
            this.chapterIndex = chapterIndex;
            centerOnButtonDelay = 5; // wait 5 frames before centering.
            activeButtonIndex = -1;
        }

        public override void PostInitialize()
        {
            MainModel.Instance.Menu.HideAll();

            var mapMenu = MainModel.Instance.Menu.MapMenu;
            mapMenu.PanelLevel.SetActive(true);
            mapMenu.InitializeButtons();

            const int levelsPerChapter = 30;
            var firstLevelInChapter = chapterIndex * levelsPerChapter;
            var levelUnlocked = Persistence.Database.Player.LevelUnlocked;
            var levels = MainModel.Instance.Map.Levels;

            // The play button shows only when the chapter's first level is playable: always for
            // chapter 0, otherwise when the previous chapter's last level number is at most
            // LevelUnlocked.
            mapMenu.ButtonLevelPlay.SetActive(firstLevelInChapter == 0 || levels[firstLevelInChapter - 1].LevelNumber <= levelUnlocked);

            // Every slot is hidden first, so slots past the end of the level array stay hidden.
            for (var i = 0; i < mapMenu.Buttons.Length; i++)
            {
                mapMenu.Buttons[i].GameObject.SetActive(false);
            }

            // Stops at the button count or at the end of the level array, whichever comes first.
            for (var i = 0; i < mapMenu.Buttons.Length && firstLevelInChapter + i < levels.Length; i++)
            {
                var levelIndex = firstLevelInChapter + i;
                var buttonBinding = mapMenu.Buttons[i];
                buttonBinding.GameObject.SetActive(true);
                // Labels are 1-based, so the level at index 30 shows "31".
                buttonBinding.Label.text = StringPool.GetSimpleNumber(levelIndex + 1);

                // Same rule as the chapter lock: level 0 is always open, and any other level needs
                // the previous level's number to be unlocked.
                bool isLocked = levelIndex > 0 && levels[levelIndex - 1].LevelNumber > levelUnlocked;
                buttonBinding.SpriteLock.SetActive(isLocked);

                int stars;
                // When there is no entry, stars stays 0 and no star is shown.
                Persistence.Database.Player.LevelStars.TryGetValue(levels[levelIndex].LevelId, out stars);
                buttonBinding.Star1.SetActive(!isLocked && stars > 0);
                buttonBinding.Star2.SetActive(!isLocked && stars > 1);
                buttonBinding.Star3.SetActive(!isLocked && stars > 2);

                // Locked buttons get no handler; because slots are visited in order,
                // activeButtonIndex ends on the last unlocked slot.
                if (!isLocked)
                {
                    activeButtonIndex = i;
                    UIEventListener.Get(buttonBinding.GameObject).onClick =
                        go => OnLevelClicked(levelIndex);
                }
            }

            UIEventListener.Get(mapMenu.ButtonLevelPlay).onClick = OnPlayClicked;
            UIEventListener.Get(mapMenu.ButtonLevelBack).onClick = OnBackClicked;
            // Momentum is cleared now, so the centring that Update does later starts from rest.
            mapMenu.CenterOnChild.ResetMomentum();
        }

        public override void Destroy()
        {
            var mapMenu = MainModel.Instance.Menu.MapMenu;

            for (var i = 0; i < mapMenu.Buttons.Length; i++)
            {
                UIEventListener.Get(mapMenu.Buttons[i].GameObject).onClick = null;
            }

            UIEventListener.Get(mapMenu.ButtonLevelPlay).onClick = null;
            UIEventListener.Get(mapMenu.ButtonLevelBack).onClick = null;
        }

        public override void Update(float deltaTime)
        {
            // Joystick button 7 acts as the play button, with no click sound.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.JoystickButton7))
            {
                OnPlayClicked(null);
            }

            if (centeredOnButton)
            {
                return;
            }

            // Starting from 5, the centring runs on the fifth Update call; after that,
            // centeredOnButton makes every call return early.
            centerOnButtonDelay--;
            if (centerOnButtonDelay > 0)
            {
                return;
            }

            centeredOnButton = true;
            // The lower bound turns the initial -1 into 0, so the first button is used when no
            // level in the chapter is unlocked.
            activeButtonIndex = UnityEngine.Mathf.Clamp(activeButtonIndex, 0,
                    MainModel.Instance.Map.Levels.Length - 1);

            var mapMenu = MainModel.Instance.Menu.MapMenu;
            mapMenu.CenterOnChild.CenterOn(mapMenu.Buttons[activeButtonIndex].GameObject.transform);
        }

        public override void OnBack()
        {
            if (ignoreEvents) return;

            ignoreEvents = true;
            MainModel.Instance.SetState(new SelectChapterState());
        }

        void OnBackClicked(UnityEngine.GameObject go)
        {
            if (ignoreEvents) return;

            PlayButtonSound();
            ignoreEvents = true;
            MainModel.Instance.SetState(new SelectChapterState());
        }

        void OnPlayClicked(UnityEngine.GameObject go)
        {
            if (ignoreEvents) return;

            if (go != null)
            {
                PlayButtonSound();
            }

            ignoreEvents = true;
            MainModel.Instance.SetState(new StartPlayingState(FindLevel(chapterIndex), true));
        }

        /// <summary>
        /// Returns a level index inside the chapter. If the chapter's last level is still locked,
        /// it returns the first level whose number exceeds LevelUnlocked. Otherwise it returns the
        /// first level below three stars, falling back to the chapter's last level. Example:
        /// chapter 1 covers indices 30 to 59; if levels[30] through levels[41] are at or below
        /// LevelUnlocked and levels[42] is above it, the result is 42.
        /// </summary>
        public static int FindLevel(int chapterIndex)
        {
            const int levelsPerChapter = 30;
            var firstLevelInChapter = chapterIndex * levelsPerChapter;
            var levels = MainModel.Instance.Map.Levels;
            var lastLevelInChapter = UnityEngine.Mathf.Min(firstLevelInChapter + levelsPerChapter - 1, levels.Length - 1);
            var levelUnlocked = Persistence.Database.Player.LevelUnlocked;

            // Find the next level to be unlocked.
            if (levelUnlocked < levels[lastLevelInChapter].LevelNumber)
            {
                for (var i = firstLevelInChapter; i <= lastLevelInChapter; i++)
                {
                    // Levels that are already unlocked are skipped; the first one still above
                    // LevelUnlocked is the target.
                    if (levels[i].LevelNumber <= levelUnlocked) continue;
                    return i;
                }

                return lastLevelInChapter;
            }

            // Alternatively find the next level with game not completed to 3-stars.
            for (var i = firstLevelInChapter; i <= lastLevelInChapter; i++)
            {
                var currentStars = 0;
                // A level with no stored stars counts as not yet at three stars.
                if (Persistence.Database.Player.LevelStars.TryGetValue(levels[i].LevelId, out currentStars) && currentStars >= 3)
                    continue;

                return i;
            }

            return lastLevelInChapter;
        }

        void OnLevelClicked(int levelIndex)
        {
            if (ignoreEvents) return;

            PlayButtonSound();
            ignoreEvents = true;
            // Passing true for restoreAllowed lets StartPlayingState resume a saved game for this
            // level.
            MainModel.Instance.SetState(new StartPlayingState(levelIndex, true));
        }
    }
}
