/*
 * Runs the chapter picker. It shows the chapter panel and marks each of the nine chapters as
 * completed or locked, based on the player's LevelUnlocked value. It wires the buttons so that a
 * chapter click, the play button or joystick button 7 moves to SelectLevelState, and back returns
 * to MainMenuState. A chapter is a fixed block of 30 consecutive entries in the map's level array.
 * FindChapter picks the chapter holding the next level to unlock or, once everything is unlocked,
 * the first level below three stars. Every transition sets ignoreEvents before switching state so
 * that later clicks are dropped, and Destroy clears the handlers that PostInitialize installed.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
    public class SelectChapterState : GameState
    {
        /// <summary>
        /// Number of chapter slots handled; ButtonSelectChapter, ChapterCompleted and ChapterLocked
        /// are indexed up to this count.
        /// </summary>
        const int Chapters = 9;

        public override void PostInitialize()
        {
            MainModel.Instance.Menu.HideAll();

            var mapMenu = MainModel.Instance.Menu.MapMenu;
            mapMenu.InitializeChapters();
            mapMenu.PanelChapter.SetActive(true);

            var levelUnlocked = Persistence.Database.Player.LevelUnlocked;
            var levels = MainModel.Instance.Map.Levels;
            const int levelsPerChapter = 30;

            for (var i = 0; i < Chapters; i++)
            {
                // Copied on each pass so every lambda captures its own chapter number instead of
                // the shared loop variable.
                var chapterIndex = i;
                UIEventListener.Get(mapMenu.ButtonSelectChapter[i]).onClick =
                    go => OnChapterClicked(chapterIndex);

                int firstLevelInChapter = i * levelsPerChapter;
                // Clamped to the last level so that a final, shorter chapter still finds its end;
                // e.g. with 250 levels, chapter 8 runs from index 240 to 249, not 269.
                int lastLevelInChapter = UnityEngine.Mathf.Min(firstLevelInChapter + levelsPerChapter - 1, levels.Length - 1);

                // A chapter shows as completed once LevelUnlocked reaches the level number of its
                // last entry.
                mapMenu.ChapterCompleted[i].SetActive(levelUnlocked >= levels[lastLevelInChapter].LevelNumber);
                // Chapter 0 is never locked; any other chapter stays locked until the last level
                // of the previous chapter is unlocked, e.g. chapter 1 needs
                // levels[29].LevelNumber.
                mapMenu.ChapterLocked[i].SetActive(firstLevelInChapter > 0 && levelUnlocked < levels[firstLevelInChapter - 1].LevelNumber);
            }

            UIEventListener.Get(mapMenu.ButtonChapterPlay).onClick = OnPlayClicked;
            UIEventListener.Get(mapMenu.ButtonChapterBack).onClick = OnBackClicked;
        }

        public override void Destroy()
        {
            var mapMenu = MainModel.Instance.Menu.MapMenu;

            for (var i = 0; i < Chapters; i++)
            {
                UIEventListener.Get(mapMenu.ButtonSelectChapter[i]).onClick = null;
            }

            UIEventListener.Get(mapMenu.ButtonChapterPlay).onClick = null;
            UIEventListener.Get(mapMenu.ButtonChapterBack).onClick = null;
        }

        public override void OnBack()
        {
            if (ignoreEvents) return;

            ignoreEvents = true;
            MainModel.Instance.SetState(new MainMenuState());
        }

        public override void Update(float deltaTime)
        {
            // Joystick button 7 acts as the play button; passing null tells OnPlayClicked to skip
            // the click sound.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.JoystickButton7))
            {
                OnPlayClicked(null);
            }
        }

        void OnBackClicked(UnityEngine.GameObject go)
        {
            if (ignoreEvents) return;

            PlayButtonSound();
            ignoreEvents = true;
            MainModel.Instance.SetState(new MainMenuState());
        }

        void OnPlayClicked(UnityEngine.GameObject go)
        {
            if (ignoreEvents) return;

            // A null sender means the call came from the joystick path in Update, so no button
            // sound is played.
            if (go != null)
            {
                PlayButtonSound();
            }

            ignoreEvents = true;
            MainModel.Instance.SetState(new SelectLevelState(FindChapter()));
        }

        /// <summary>
        /// Returns the chapter index that the play button opens. Example: if levels[0] through
        /// levels[44] all have numbers at or below LevelUnlocked and levels[45] does not, the loop
        /// returns 45 / 30 = 1.
        /// </summary>
        public static int FindChapter()
        {
            var map = MainModel.Instance.Map;
            var levelUnlocked = Persistence.Database.Player.LevelUnlocked;

            const int levelsPerChapter = 30;

            // Find the next level to be unlocked.
            if (levelUnlocked < map.Levels[map.Levels.Length - 1].LevelNumber)
            {
                for (var i = 0; i < map.Levels.Length; i++)
                {
                    if (levelUnlocked >= map.Levels[i].LevelNumber) continue;
                    return i / levelsPerChapter;
                }

                return Chapters - 1;
            }

            // Alternatively find the next level with game not completed to 3-stars.
            for (var i = 0; i < map.Levels.Length; i++)
            {
                var currentStars = 0;
                // A level with no stored stars fails TryGetValue and counts as unfinished.
                if (Persistence.Database.Player.LevelStars.TryGetValue(map.Levels[i].LevelId, out currentStars) && currentStars >= 3)
                    continue;

                return i / levelsPerChapter;
            }

            // Reached when every level has three stars, so play falls back to the last chapter.
            return Chapters - 1;
        }

        void OnChapterClicked(int chapterIndex)
        {
            if (ignoreEvents) return;

            PlayButtonSound();
            ignoreEvents = true;
            MainModel.Instance.SetState(new SelectLevelState(chapterIndex));
        }
    }
}
