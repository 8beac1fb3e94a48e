/*
 * Runs when a level is won: records the unlocked level and best star count, updates stats and
 * saves, then shows the win panel with animated stars. Continue, restart, quit and the back key
 * each leave through a QuitState wrapping the next state, and the shared ignoreEvents flag lets
 * only the first of them act. Continue may first detour through a rating request or an
 * interstitial ad. Star coroutines run on MainModel and stop once ignoreEvents or destroyed is
 * set.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using Assets.Scripts.Model;
using System.Collections.Generic;
using static Assets.Scripts.Common.Persistence;

namespace Assets.Scripts.Runtime
{

	public class WinGameState : GameState
	{
		private readonly GameContext context;

		public WinGameState(GameContext context)
		{
			this.context = context;
		}

		public override void PostInitialize()
		{
			var level = MainModel.Instance.Map.Levels[context.LevelIndex];

			// Only raises LevelUnlocked, so replaying an earlier level never lowers progress.
			if (context.Player.LevelUnlocked < level.LevelNumber)
			{
				context.Player.LevelUnlocked = level.LevelNumber;
			}
			
			var swapCount = context.SwapCount - context.Player.CurrentGame.SwapLimit;

			// Fewer extra swaps give more stars: with GoodSwapCount 5 and BestSwapCount 2, a
			// swapCount of 6 gives 1 star, 4 gives 2, and 2 or less gives 3.
			int star = swapCount > context.GoodSwapCount ? 1 : swapCount > context.BestSwapCount ? 2 : 3;

			// Keeps the best result per level; a lower star count on replay leaves the stored
			// value unchanged.
			if (!context.Player.LevelStars.ContainsKey(context.LevelId) || star > context.Player.LevelStars[context.LevelId])
			{
				context.Player.LevelStars[context.LevelId] = star;
			}

			context.Player.UpdateStats(true, 0, 0, star, false, 0);

			context.SaveGame();
			
			MainModel.Instance.Menu.HideAll();
			
			var menu = MainModel.Instance.Menu.GameMenu;
			
			menu.PanelWin.SetActive(true);

			UIEventListener.Get(menu.ButtonWinContinue).onClick = OnContinueClicked;
			UIEventListener.Get(menu.ButtonWinRestart).onClick = OnRestartClicked;
			UIEventListener.Get(menu.ButtonWinQuit).onClick = OnQuitClicked;
			
			for (int i = 0; i < 3; ++i)
			{
				if (i < star)
				{
					// Earned stars appear one after another at 0.25, 0.75 and 1.25 seconds, each
					// shrinking from scale 2 to 1 over one second.
					MainModel.Instance.StartCoroutine(ShowStar(i, 0.25f + 0.5f * i, 2, 1f, 1f));
				}
				else
				{
					menu.Stars[i].SetActive(false);
				}
			}

			Analytics.CustomEvent("Win", new Dictionary<string, object>
			{
				{"Level", context.LevelId},
				{"Stars", star},
			});
		}

		/// <summary>
		/// Set by Destroy so pending star coroutines, which run on MainModel beyond this state's
		/// lifetime, stop touching the UI.
		/// </summary>
		private bool destroyed = false;
		
		public override void Destroy()
		{
			destroyed = true;

			var menu = MainModel.Instance.Menu.GameMenu;

			UIEventListener.Get(menu.ButtonWinContinue).onClick = null;
			UIEventListener.Get(menu.ButtonWinRestart).onClick = null;
			UIEventListener.Get(menu.ButtonWinQuit).onClick = null;
		}

		IEnumerator ShowStar(int index, float delay, float scaleFrom, float scaleTo, float scaleTime)
		{
			var menuBinding = MainModel.Instance.Menu.GameMenu;
			menuBinding.Stars[index].SetActive(false);

			yield return new WaitForSeconds(delay);

			if (ignoreEvents || destroyed)
			{
				yield break;
			}
			
			Sounds.PlaySound("Win Star");

			menuBinding.Stars[index].SetActive(true);

			var star = menuBinding.Stars[index].transform;
			var from = new Vector3(scaleFrom, scaleFrom, scaleFrom);
			var to = new Vector3(scaleTo, scaleTo, scaleTo);

			star.localScale = from;

			float time = 0;
			
			while (time < scaleTime)
			{
				star.localScale = Vector3.Lerp(from, to, time / scaleTime);
				yield return null;
				
				if (ignoreEvents || destroyed)
				{
					yield break;
				}

				time += Time.deltaTime;
			}

			star.localScale = to;
		}

		public override void OnBack()
		{
			OnQuitClicked(null);
		}

		public override void Update(float deltaTime)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnContinueClicked(null);
			}
		}

		private void OnQuitClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			// A null object means the back key called this, so no button sound plays.
			if (go != null)
			{
				PlayButtonSound();
			}

			ignoreEvents = true;

			if (Database.InterstitialEnabled)
			{
				MainModel.Instance.AdSupport.ShowInterstitial();
			}
			
			MainModel.Instance.SetState(new QuitState(context, new MainMenuState(), true));
		}

		private void OnRestartClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			PlayButtonSound();

			ignoreEvents = true;
			
			MainModel.Instance.SetState(new QuitState(context, new StartPlayingState(context.LevelIndex, false), true));
		}

		private void OnContinueClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
			}

			ignoreEvents = true;
			
			// ignoreEvents is already set, so when the rating screen takes over, the ad and normal
			// continue are skipped.
			if (CheckVote())
			{
				return;
			}

			// Interstitials on continue are shown only from level index 7 onward.
			if (Database.InterstitialEnabled && context.LevelIndex >= 7)
			{
				MainModel.Instance.AdSupport.ShowInterstitial();
			}
			
			MainModel.Instance.SetState(new QuitState(context, GetContinueState(), true));
		}

		private bool CheckVote()
		{
			if (context.Player.DisabledVote || context.Player.CastedVote)
			{
				return false;
			}

			// Rating is requested once LevelUnlocked reaches 200 and is at least 100 above
			// LevelVote; for example, LevelVote 250 needs LevelUnlocked 350.
			if (context.Player.LevelUnlocked < 200)
			{
				return false;
			}
			
			if (context.Player.LevelUnlocked < context.Player.LevelVote + 100)
			{
				return false;
			}
			
			MainModel.Instance.SetState(new QuitState(context, new BegRateGameState(context, GetContinueState()), true));
			
			return true;
		}
		
		private GameState GetContinueState()
		{
			var levels = MainModel.Instance.Map.Levels;

			// Continues with the next level by index when one exists; past the last level, the
			// start level comes from the chapter and level lookups.
			if (context.LevelIndex + 1 < levels.Length)
			{
				return new StartPlayingState(context.LevelIndex + 1, true);
			}

			var chapter = SelectChapterState.FindChapter();
			var level = SelectLevelState.FindLevel(chapter);

			return new StartPlayingState(level, true);
		}
	}

}
