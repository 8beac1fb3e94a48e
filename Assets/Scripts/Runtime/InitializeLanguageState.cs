/*
 * On its first Update it reads the device locale's language through Android Java calls made on the
 * activity's UI thread. It blocks the Unity thread until that value arrives, maps it to a
 * Localization language name, and then moves to pool setup.
 */
using System.Threading;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class InitializeLanguageState : GameState
	{
		private string lang;

		public override void Update(float deltaTime)
		{
			SetupAndroidLanguage();
			MainModel.Instance.SetState(new InitializePoolsState());
		}

		private void SetupLanguage(string lang)
		{
			Debug.Log("Locale: " + lang);
			// Matching is exact and case-sensitive, so a value such as "RU" is not matched. Any
			// unmatched value falls back to English.
			switch (lang)
			{
			case "ru":
			case "ru-RU":
			case "ru_RU":
			case "rus":
			case "Russian":
				Localization.language = "Russian";
				break;
			case "es":
			case "es-ES":
			case "Spanish":
			case "Español":
			case "es_ES":
				Localization.language = "Spanish";
				break;
			case "pt-PT":
			case "pt-BR":
			case "pt_PT":
			case "pt_BR":
			case "pt":
				Localization.language = "Portuguese";
				break;
			case "it-IT":
			case "it_IT":
			case "it":
				Localization.language = "Italian";
				break;
			case "de-DE":
			case "de_DE":
			case "de":
				Localization.language = "German";
				break;
			case "fr-FR":
			case "fr_FR":
			case "fr-CA":
			case "fr_CA":
			case "fr":
				Localization.language = "French";
				break;
			default:
				Localization.language = "English";
				break;
			}
		}

		private void SetupAndroidLanguage()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(SetupAndroidLanguageUiThread));
			// This waits under the shared lock until the UI-thread callback sets lang. The while
			// check also covers the case where the callback has already run before the lock is
			// taken, so no pulse is ever missed.
			lock (Constants.Lock)
			{
				while (lang == null)
				{
					Monitor.Wait(Constants.Lock);
				}
				SetupLanguage(lang);
			}
		}

		private void SetupAndroidLanguageUiThread()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject resources = activity.Call<AndroidJavaObject>("getResources", new object[0]);
			AndroidJavaObject configuration = resources.Call<AndroidJavaObject>("getConfiguration", new object[0]);
			AndroidJavaObject locale = configuration.Get<AndroidJavaObject>("locale");
			lock (Constants.Lock)
			{
				// Setting lang and pulsing inside the same lock ensures the waiting thread sees
				// the value once it wakes.
				lang = locale.Call<string>("getLanguage", new object[0]);
				Monitor.Pulse(Constants.Lock);
			}
		}
	}
}
