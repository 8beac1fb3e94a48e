/*
 * A modal screen that asks the player to rate the game. It shows a panel and binds three buttons.
 * Each choice records the vote flags, sets LevelVote to the currently unlocked level, saves the
 * user, and moves to the state passed in. Only "yes" also opens the rating. The inherited
 * ignoreEvents flag makes only the first choice count, and Destroy unbinds the buttons.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class BegRateGameState : GameState
	{
		private readonly GameContext context;

		private readonly GameState nextState;

		public BegRateGameState(GameContext context, GameState nextState)
		{
			this.context = context;
			this.nextState = nextState;
		}

		public override void PostInitialize()
		{
			MainModel.Instance.Menu.HideAll();
			MainMenuBinding mainMenu = MainModel.Instance.Menu.MainMenu;
			mainMenu.PanelBegRate.SetActive(true);
			UIEventListener.Get(mainMenu.ButtonBegRateYes).onClick = OnYesClicked;
			UIEventListener.Get(mainMenu.ButtonBegRateNo).onClick = OnNoClicked;
			UIEventListener.Get(mainMenu.ButtonBegRateDisable).onClick = OnNeverClicked;
		}

		public override void Destroy()
		{
			MainMenuBinding mainMenu = MainModel.Instance.Menu.MainMenu;
			// The handlers are cleared so these shared buttons stop calling into this instance
			// once another state is active.
			UIEventListener.Get(mainMenu.ButtonBegRateYes).onClick = null;
			UIEventListener.Get(mainMenu.ButtonBegRateNo).onClick = null;
			UIEventListener.Get(mainMenu.ButtonBegRateDisable).onClick = null;
		}

		public override void OnBack()
		{
			// The back action counts as "not now": vote flags are cleared but prompting is not
			// disabled.
			OnNoClicked(null);
		}

		public override void Update(float deltaTime)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnYesClicked(null);
			}
		}

		/// <summary>
		/// A null go means the call came from back or a joystick button rather than a click, so no
		/// sound is played.
		/// </summary>
		private void OnNoClicked(GameObject go)
		{
			if (!ignoreEvents)
			{
				if (go != null)
				{
					PlayButtonSound();
				}
				ignoreEvents = true;
				context.Player.DisabledVote = false;
				context.Player.CastedVote = false;
				context.Player.LevelVote = context.Player.LevelUnlocked;
				Persistence.SaveUser();
				MainModel.Instance.SetState(nextState);
			}
		}

		private void OnNeverClicked(GameObject go)
		{
			if (!ignoreEvents)
			{
				if (go != null)
				{
					PlayButtonSound();
				}
				ignoreEvents = true;
				// Differs from "no" only in setting DisabledVote. CastedVote stays false because
				// no rating was given.
				context.Player.DisabledVote = true;
				context.Player.CastedVote = false;
				context.Player.LevelVote = context.Player.LevelUnlocked;
				Persistence.SaveUser();
				MainModel.Instance.SetState(nextState);
			}
		}

		private void OnYesClicked(GameObject go)
		{
			if (!ignoreEvents)
			{
				if (go != null)
				{
					PlayButtonSound();
				}
				ignoreEvents = true;
				context.Player.DisabledVote = true;
				context.Player.CastedVote = true;
				context.Player.LevelVote = context.Player.LevelUnlocked;
				Persistence.SaveUser();
				RateHelper.Rate();
				MainModel.Instance.SetState(nextState);
			}
		}
	}
}
