/*
 * Groups the four menu bindings so a single HideAll call hides the main, game, map and tutorial
 * menus together.
 */
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class MenuBinding : MonoBehaviour
	{
		public MainMenuBinding MainMenu;
		public GameMenuBinding GameMenu;
		public MapMenuBinding MapMenu;
		public TutorialMenuBinding TutorialMenu;

		public void HideAll()
		{
			this.MainMenu.HideAll();
			this.GameMenu.HideAll();
			this.MapMenu.HideAll();
			this.TutorialMenu.HideAll();
		}
	}
}
