/*
 * Wraps a pooled prop GameObject. It caches its transform and the tk2dSprite components on the
 * child objects named exactly "Front" and "Back".
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class StaticPropView
	{
		public readonly GameObject GameObject;

		public readonly Transform Transform;

		public readonly tk2dSprite FrontSprite;

		public readonly tk2dSprite BackSprite;

		public StaticPropView(GameObject gameObject)
		{
			GameObject = gameObject;
			Transform = gameObject.transform;
			for (int i = 0; i < Transform.childCount; i++)
			{
				Transform child = Transform.GetChild(i);
				if (child.name.Equals("Front"))
				{
					FrontSprite = child.GetComponent<tk2dSprite>();
				}
				else if (child.name.Equals("Back"))
				{
					BackSprite = child.GetComponent<tk2dSprite>();
				}
			}
			// A missing child only logs a warning and leaves that sprite field null.
			// StaticPropController would then fail when it styles the view.
			if (FrontSprite == null || BackSprite == null)
			{
				Debug.LogWarning("FrontSprite == null || BackSprite == null");
			}
		}
	}
}
