/*
 * Restores the normal time scale and shows only the loading panel, with the social portrait and
 * name hidden. After 0.1 seconds of frame time it saves the user and moves to
 * InitializeFacebookMobileState.
 */
using Assets.Scripts.Common;

namespace Assets.Scripts.Runtime
{
	public class PrepareToInitializeState : GameState
	{
		private float time;

		public override void PostInitialize()
		{
			UnityEngine.Time.timeScale = 1f;
			time = 0.1f;
			var menu = MainModel.Instance.Menu;
			menu.MainMenu.TextureSocialPortrait.gameObject.SetActive(false);
			menu.MainMenu.LabelSocialName.gameObject.SetActive(false);
			menu.HideAll();
			MainModel.Instance.PlayField.SetActive(false);
			MainModel.Instance.Menu.MainMenu.PanelLoading.SetActive(true);
		}

		public override void Update(float deltaTime)
		{
			time -= deltaTime;
			if (time > 0f)
			{
				return;
			}

			Persistence.SaveUser();
			MainModel.Instance.SetState(new InitializeFacebookMobileState());
		}
	}
}
