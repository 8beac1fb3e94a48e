/*
 * Shows the pause panel over a running game and keeps the same GameContext and InputController, so
 * play can continue unchanged. Entering resets input and saves the game. Resume returns to
 * PlayingState and Restart asks for confirmation. Quit and Back go to the main menu through
 * QuitState with the saved game kept.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class PauseState : GameState
	{
		private readonly GameContext context;
		private readonly InputController input;

		public PauseState(GameContext context, InputController input)
		{
			this.context = context;
			this.input = input;
		}

		public override void PostInitialize()
		{
			MainModel.Instance.Menu.HideAll();
			var menu = MainModel.Instance.Menu.GameMenu;
			menu.PanelPause.SetActive(true);
			UIEventListener.Get(menu.ButtonPauseResume).onClick = OnResumeClicked;
			UIEventListener.Get(menu.ButtonPauseQuit).onClick = OnQuitClicked;
			UIEventListener.Get(menu.ButtonPauseRestart).onClick = OnRestartClicked;
			// Input stays reset until every touch has ended, so play resumes only from a fresh
			// touch.
			this.input.SetInputState(new ResetInputState(this.input, this.context));
			this.context.SaveGame();
		}

		public override void Destroy()
		{
			var menu = MainModel.Instance.Menu.GameMenu;
			UIEventListener.Get(menu.ButtonPauseResume).onClick = null;
			UIEventListener.Get(menu.ButtonPauseQuit).onClick = null;
			UIEventListener.Get(menu.ButtonPauseRestart).onClick = null;
		}

		public override void Update(float deltaTime)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnResumeClicked(null);
			}
		}

		public override void OnBack()
		{
			if (ignoreEvents)
			{
				return;
			}

			OnQuitClicked(null);
		}

		private void OnRestartClicked(GameObject go)
		{
			if (this.ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			this.ignoreEvents = true;
			MainModel.Instance.SetState(new RestartConfirmState(this.context, this.input));
		}

		private void OnQuitClicked(GameObject go)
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
			// False leaves this level's entry in SavedGames untouched.
			MainModel.Instance.SetState(new QuitState(this.context, new MainMenuState(), false));
		}

		private void OnResumeClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
			}

			// Set before switching so a second click during the switch is ignored.
			this.ignoreEvents = true;
			MainModel.Instance.SetState(new PlayingState(context, input));
		}
	}
}
