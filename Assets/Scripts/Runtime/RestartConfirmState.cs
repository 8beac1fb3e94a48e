/*
 * Asks whether to restart the level while paused, keeping the same context and input. Yes quits
 * through QuitState with the saved game deleted and starts the same level again. No and Back
 * return to PauseState.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class RestartConfirmState : GameState
	{
		private readonly GameContext context;
		private readonly InputController input;

		public RestartConfirmState(GameContext context, InputController input)
		{
			this.context = context;
			this.input = input;
		}

		public override void PostInitialize()
		{
			MainModel.Instance.Menu.HideAll();
			var menu = MainModel.Instance.Menu.GameMenu;
			menu.PanelRestart.SetActive(true);
			UIEventListener.Get(menu.ButtonRestartNo).onClick = OnRestartNoClicked;
			UIEventListener.Get(menu.ButtonRestartYes).onClick = OnRestartYesClicked;
			// Input stays reset until every touch lifts, as on the pause screen.
			this.input.SetInputState(new ResetInputState(this.input, context));
		}

		public override void Destroy()
		{
			var menu = MainModel.Instance.Menu.GameMenu;
			UIEventListener.Get(menu.ButtonRestartNo).onClick = null;
			UIEventListener.Get(menu.ButtonRestartYes).onClick = null;
		}

		public override void OnBack()
		{
			if (ignoreEvents)
			{
				return;
			}

			OnRestartNoClicked(null);
		}

		private void OnRestartYesClicked(GameObject go)
		{
			if (this.ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			this.ignoreEvents = true;
			// True makes QuitState remove this level's entry from SavedGames before
			// StartPlayingState runs for the same LevelIndex.
			MainModel.Instance.SetState(new QuitState(this.context, new StartPlayingState(context.LevelIndex, false), true));
		}

		private void OnRestartNoClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
			}

			this.ignoreEvents = true;
			MainModel.Instance.SetState(new PauseState(this.context, input));
		}
	}
}
