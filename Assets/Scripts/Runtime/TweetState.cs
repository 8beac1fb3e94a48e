/*
 * Shows the message-posting panel, wires its buttons and input, and starts sign-in with this state
 * as the callback receiver. Sign-in results come back through SetSubmitStatus and OnAuthFailed,
 * while cancel, back or auth cancellation return to the main menu. Destroy unhooks every handler
 * and the callback so later input can't drive this state.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Common;
using static Assets.Scripts.Common.Persistence;

namespace Assets.Scripts.Runtime
{
	public class TweetState : GameState, ITwitterCallback
	{
		public override void PostInitialize()
		{
			MainModel.Instance.Menu.HideAll();
			
			var menu = MainModel.Instance.Menu.MainMenu;

			menu.PanelTwitter.SetActive(true);
			
			UIEventListener.Get(menu.ButtonTweetSubmit).onClick = OnTweet;
			UIEventListener.Get(menu.ButtonTweetBack).onClick = OnCancel;
			UIEventListener.Get(menu.InputTweet.gameObject).onSubmit = OnTweet;

			// Replaces each typed character with its upper-case form, so the message is always
			// entered in capitals.
			menu.InputTweet.onValidate = (text, charindex, addedchar) => 
			{
				return char.ToUpper(addedchar);
			};

			// The callback is registered before SignIn starts, so results reported during sign-in
			// reach this state.
			MainModel.Instance.Twitter.SetCallback(this);
			MainModel.Instance.Twitter.SignIn();
		}
		
		public override void Destroy()
		{
			var menu = MainModel.Instance.Menu.MainMenu;
			UIEventListener.Get(menu.ButtonTweetSubmit).onClick = null;
			UIEventListener.Get(menu.ButtonTweetBack).onClick = null;
			UIEventListener.Get(menu.InputTweet.gameObject).onSubmit = null;
			menu.InputTweet.onValidate = null;

			MainModel.Instance.Twitter.SetCallback(null);
		}

		void OnTweet(GameObject go)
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

			MainModel.Instance.Twitter.Tweet(MainModel.Instance.Menu.MainMenu.InputTweet.value);
			MainModel.Instance.SetState(new MainMenuState());
		}

		void OnCancel(GameObject go)
		{
			OnAuthCancel();
		}

		public void SetSubmitStatus(bool enabled)
		{
			Debug.Log("Submit: " + enabled);
			
			var menu = MainModel.Instance.Menu.MainMenu;
			menu.ButtonTweetSubmit.SetActive(enabled);

			menu.InputTweet.enabled = enabled;
			menu.InputTweet.value = enabled? "CHECK THIS GAME OUT!" : string.Empty;
		}

		public void OnAuthCancel()
		{
			// Guards against a second transition when cancel and back both fire; only the first
			// one creates a MainMenuState.
			if (ignoreEvents)
			{
				return;
			}

			ignoreEvents = true;

			MainModel.Instance.SetState(new MainMenuState());
		}

		public override void OnBack()
		{
			if (ignoreEvents)
			{
				return;
			}

			ignoreEvents = true;

			MainModel.Instance.SetState(new MainMenuState());
		}

		public void OnAuthFailed()
		{
			var menu = MainModel.Instance.Menu.MainMenu;
			menu.InputTweet.value = "ERROR";
		}
	}

}
