/*
 * Holds the main menu's panels, buttons, labels and inputs, filled from serialized scene data.
 * HideAll switches off the loading panel, the main panel and the social panel. It does the same
 * for the Twitter and rate-request panels only when they exist, since Unity's object test is false
 * for a missing or destroyed object.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	[Serializable]
	public class MainMenuBinding
	{
		public GameObject PanelLoading;

		public GameObject Panel;

		public GameObject ButtonPlay;

		public GameObject ButtonRate;

		public UISprite ButtonSound;

		public UISprite ButtonMusic;

		public GameObject ButtonHints;

		public UILabel LabelHints;

		public GameObject ButtonAds;

		public UILabel LabelAds;

		public GameObject PanelSocial;

		public UILabel LabelSocialName;

		public UITexture TextureSocialPortrait;

		public GameObject ButtonTwitter;

		public GameObject PanelTwitter;

		public UIInput InputTweet;

		public GameObject ButtonTweetSubmit;

		public GameObject ButtonTweetBack;

		public GameObject PanelBegRate;

		public GameObject ButtonBegRateYes;

		public GameObject ButtonBegRateNo;

		public GameObject ButtonBegRateDisable;

		public void HideAll()
		{
			PanelLoading.SetActive(false);
			Panel.SetActive(false);
			PanelSocial.SetActive(false);
			if (PanelTwitter)
			{
				PanelTwitter.SetActive(false);
			}
			if (PanelBegRate)
			{
				PanelBegRate.SetActive(false);
			}
		}
	}
}
