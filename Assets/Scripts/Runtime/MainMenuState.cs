/*
 * Drives the main menu screen as one game state: on entry it hides every other panel and the play
 * field, shows the main menu, binds each button to a handler and paints the toggles from saved
 * player settings. The toggle handlers flip a setting, save the database and repaint through
 * UpdateInterface. Play, Twitter and Back set ignoreEvents before leaving, so later clicks are
 * dropped. Destroy must clear the same bindings PostInitialize made, because the menu objects
 * outlive this state.
 */
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class MainMenuState : GameState
	{
		public MainMenuState() {}

		public override void PostInitialize() 
		{
			MainModel.Instance.Menu.HideAll();
			MainModel.Instance.PlayField.SetActive(false);
			var menu = MainModel.Instance.Menu.MainMenu;
			menu.Panel.SetActive(true);
			UIEventListener.Get(menu.ButtonPlay).onClick = OnPlayClicked;
			UIEventListener.Get(menu.ButtonSound.gameObject).onClick = OnSoundClicked;
			UIEventListener.Get(menu.ButtonMusic.gameObject).onClick = OnMusicClicked;
			UIEventListener.Get(menu.ButtonRate).onClick = OnRateClicked;
			UIEventListener.Get(menu.ButtonHints).onClick = OnHintsClicked;
			UIEventListener.Get(menu.ButtonAds).onClick = OnAdsClicked;

			// Unity's object truth test skips the Twitter button when none is assigned in the
			// scene; Destroy repeats the same check so binding and unbinding stay paired.
			if (menu.ButtonTwitter)
			{
				UIEventListener.Get(menu.ButtonTwitter).onClick = OnTwitterClicked;
			}

			UpdateInterface();
		}

		/// <summary>
		/// Sets both vote flags and saves them before RateHelper.Rate runs.
		/// </summary>
		private static void OnRateClicked(GameObject go)
		{
			Persistence.Database.Player.DisabledVote = true;
			Persistence.Database.Player.CastedVote = true;
			Persistence.SaveDatabase();

			RateHelper.Rate();
		}

		/// <summary>
		/// Repaints every toggle from Persistence.Database: on or off sprite names for sound and
		/// music; for hints, a gold gradient with a yellow tint when on or flat grey with a white
		/// tint when off, plus the localized hints text; and the ads label text.
		/// </summary>
		private static void UpdateInterface()
		{
			var menu = MainModel.Instance.Menu.MainMenu;
			menu.ButtonSound.spriteName = Persistence.Database.Player.SoundOn ? "ButtonSound" : "ButtonSoundOff";
			menu.ButtonMusic.spriteName = Persistence.Database.Player.MusicOn ? "ButtonMusic" : "ButtonMusicOff";
			bool hintsOn = Persistence.Database.Player.HintsOn;
			menu.LabelHints.gradientTop = hintsOn ? new Color32(255, 190, 0, 255) : new Color32(204, 204, 204, 255);
			menu.LabelHints.gradientBottom = hintsOn ? new Color32(255, 255, 0, 255) : new Color32(204, 204, 204, 255);
			MainModel.Instance.Menu.MainMenu.LabelHints.color = hintsOn ? new Color32(255, 210, 0, 255) : new Color32(255, 255, 255, 255);
			menu.LabelHints.text = Localization.Get(hintsOn ? "Hints On" : "Hints Off");
			menu.LabelAds.text = Persistence.Database.InterstitialEnabled ? "ADS [ ]" : "ADS -";
		}

		public override void Update(float deltaTime)
		{
			// Gamepad button 7 acts as Play; passing null makes OnPlayClicked skip the click
			// sound.
			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnPlayClicked(null);
			}
		}

		public override void Destroy()
		{
			var menu = MainModel.Instance.Menu.MainMenu;
			UIEventListener.Get(menu.ButtonPlay).onClick = null;
			UIEventListener.Get(menu.ButtonSound.gameObject).onClick = null;
			UIEventListener.Get(menu.ButtonMusic.gameObject).onClick = null;
			UIEventListener.Get(menu.ButtonRate).onClick = null;
			UIEventListener.Get(menu.ButtonHints).onClick = null;
			UIEventListener.Get(menu.ButtonAds).onClick = null;

			if (menu.ButtonTwitter)
			{
				UIEventListener.Get(menu.ButtonTwitter).onClick = null;
			}
		}
		
		private void OnPlayClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			// A null sender means the call came from the gamepad rather than a tap, so no click
			// sound plays.
			if (go != null)
			{
				PlayButtonSound();
			}

			this.ignoreEvents = true;
			MainModel.Instance.SetState(new SelectChapterState());
		}
		
		private void OnSoundClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			Persistence.Database.Player.SoundOn = !Persistence.Database.Player.SoundOn;
			Persistence.SaveDatabase();
			UpdateInterface();
		}

		private void OnMusicClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			Persistence.Database.Player.MusicOn = !Persistence.Database.Player.MusicOn;
			Persistence.SaveDatabase();
			UpdateInterface();
		}

		private void OnHintsClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			Persistence.Database.Player.HintsOn = !Persistence.Database.Player.HintsOn;
			Persistence.SaveDatabase();
			UpdateInterface();
		}

		private void OnAdsClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			PlayButtonSound();
			Persistence.Database.InterstitialEnabled = !Persistence.Database.InterstitialEnabled;
			Persistence.SaveDatabase();
			UpdateInterface();
		}

		private void OnTwitterClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			UnityEngine.Analytics.Analytics.CustomEvent("Twitter", new System.Collections.Generic.Dictionary<string, object>());
			PlayButtonSound();
			this.ignoreEvents = true;
			MainModel.Instance.SetState(new TweetState());
		}

		/// <summary>
		/// Back on the main menu closes the application; ignoreEvents blocks a second press while
		/// quitting.
		/// </summary>
		public override void OnBack()
		{
			if (ignoreEvents)
			{
				return;
			}

			this.ignoreEvents = true;
			Application.Quit();
		}
	}
}
