/*
 * Shown when a level is lost. On entry it records the failed attempt in the player's stats, locks
 * item swaps, shows the lose panel with the given reason, binds restart and quit, saves the game,
 * and sends a "Lose" analytics event with the level id. Restart and quit both go through
 * QuitState, which leads either to the main menu or to a new play of the same level index.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.Scripts.Runtime
{
	public class LoseGameState : GameState
	{
		private readonly GameContext context;

		private readonly string loseReason;

		public LoseGameState(GameContext context, string loseReason)
		{
			this.context = context;
			this.loseReason = loseReason;
		}

		public override void PostInitialize()
		{
			context.Player.UpdateStats(false, 0, 0f, 0, false, context.Grid.CountBlockStats());
			// Swaps are locked so the board cannot be changed while the lose panel is open.
			context.Grid.ItemSwapLocked = true;
			MainModel.Instance.Menu.HideAll();
			GameMenuBinding gameMenu = MainModel.Instance.Menu.GameMenu;
			gameMenu.PanelLose.SetActive(true);
			gameMenu.LabelLoseReason.text = loseReason;
			UIEventListener.Get(gameMenu.ButtonLoseRestart).onClick = OnRestartClicked;
			UIEventListener.Get(gameMenu.ButtonLoseQuit).onClick = OnQuitClicked;
			context.SaveGame();
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Level", context.LevelId);
			Analytics.CustomEvent("Lose", dictionary);
		}

		public override void Update(float deltaTime)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnRestartClicked(null);
			}
		}

		public override void Destroy()
		{
			GameMenuBinding gameMenu = MainModel.Instance.Menu.GameMenu;
			UIEventListener.Get(gameMenu.ButtonLoseRestart).onClick = null;
			UIEventListener.Get(gameMenu.ButtonLoseQuit).onClick = null;
		}

		public override void OnBack()
		{
			// The back action is treated as quitting to the main menu.
			OnQuitClicked(null);
		}

		private void OnQuitClicked(GameObject go)
		{
			// The first accepted action sets ignoreEvents, so a second click or key press cannot
			// start a second QuitState.
			if (!ignoreEvents)
			{
				if (go != null)
				{
					PlayButtonSound();
				}
				ignoreEvents = true;
				MainModel.Instance.SetState(new QuitState(context, new MainMenuState(), true));
			}
		}

		private void OnRestartClicked(GameObject go)
		{
			if (!ignoreEvents)
			{
				if (go != null)
				{
					PlayButtonSound();
				}
				ignoreEvents = true;
				MainModel.Instance.SetState(new QuitState(context, new StartPlayingState(context.LevelIndex, false), true));
			}
		}
	}
}
