/*
 * Holds the in-game UI references, which Unity fills through serialization. They are grouped by
 * panel: the HUD, pause, restart confirmation, lose, win and overlay. States call HideAll and then
 * activate only the panel they need.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	[Serializable]
	public class GameMenuBinding
	{
		public GameObject PanelGame;

		public GameObject ButtonPause;

		public GameObject ButtonBlueGolem;

		public GameObject BlueGolemHighlight;

		public UILabel LabelBlueMana;

		public GameObject ButtonGrayGolem;

		public GameObject GrayGolemHighlight;

		public UILabel LabelGrayMana;

		public UIProgressBar ProgressBarMoves;

		public Transform StarsBestRoot;

		public UISprite[] StarsBest;

		public Transform StarsGoodRoot;

		public UISprite[] StarsGood;

		public GameObject PanelPause;

		public GameObject ButtonPauseResume;

		public GameObject ButtonPauseQuit;

		public GameObject ButtonPauseRestart;

		public GameObject PanelRestart;

		public GameObject ButtonRestartYes;

		public GameObject ButtonRestartNo;

		public GameObject PanelLose;

		public UILabel LabelLoseReason;

		public GameObject ButtonLoseRestart;

		public GameObject ButtonLoseQuit;

		public GameObject PanelWin;

		public GameObject[] Stars;

		public GameObject ButtonWinQuit;

		public GameObject ButtonWinRestart;

		public GameObject ButtonWinContinue;

		public GameObject PanelOverlay;

		public GameObject LabelOverlayVictory;

		/// <summary>
		/// Only the top-level panels are switched off, so the buttons and labels inside them hide
		/// with their parent.
		/// </summary>
		public void HideAll()
		{
			PanelGame.SetActive(false);
			PanelPause.SetActive(false);
			PanelRestart.SetActive(false);
			PanelLose.SetActive(false);
			PanelWin.SetActive(false);
			PanelOverlay.SetActive(false);
			// The victory label is turned off explicitly. In Unity a deactivated object stays
			// inactive even after its parent is reactivated.
			LabelOverlayVictory.SetActive(false);
		}
	}
}
