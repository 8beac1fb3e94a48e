/*
 * Holds inspector-assigned references to the tutorial overlay and its two golem variants; HideAll
 * deactivates the root and both variant objects.
 */
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	[System.Serializable]
	public class TutorialMenuBinding
	{
		public GameObject TutorialRoot;
		public Transform Sprite;
		public UISprite Arrow;
		public UILabel Label;
		
		public GameObject GrayGolemTutorial;
		public GameObject BlueGolemTutorial;

		public void HideAll()
		{
			TutorialRoot.SetActive(false);
			GrayGolemTutorial.SetActive(false);
			BlueGolemTutorial.SetActive(false);
		}
	}
}
