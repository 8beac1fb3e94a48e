/*
 * Finds the objects a map screen needs by child names. MapButtonBinding takes one level button's
 * label and its "Star 1", "Star 2", "Star 3" and "Lock" children. MapMenuBinding's
 * InitializeChapters records each chapter button's "Completed" and "Lock" children.
 * InitializeButtons creates the level buttons in rows of three inside the scroll view. Both
 * initializers run only once: they return at once when their arrays already exist.
 */
using System;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class MapButtonBinding
	{
		public readonly GameObject GameObject;
		public readonly UILabel Label;
		public readonly GameObject Star1;
		public readonly GameObject Star2;
		public readonly GameObject Star3;
		public readonly GameObject SpriteLock;

		public MapButtonBinding(GameObject gameObject)
		{
			GameObject = gameObject;
			// The first label found on the button or under it is taken as its caption.
			Label = gameObject.GetComponentInChildren<UILabel>();
			for (var i = 0; i < gameObject.transform.childCount; i++)
			{
				Transform child = gameObject.transform.GetChild(i);
				var name = child.name;
				if (name == "Star 1")
				{
					Star1 = child.gameObject;
				}
				else if (name == "Star 2")
				{
					Star2 = child.gameObject;
				}
				else if (name == "Star 3")
				{
					Star3 = child.gameObject;
				}
				else if (name == "Lock")
				{
					SpriteLock = child.gameObject;
				}
			}
		}
	}

	[Serializable]
	public class MapMenuBinding
	{
		public GameObject PanelChapter;
		public GameObject[] ButtonSelectChapter;
		public GameObject ButtonChapterPlay;
		public GameObject ButtonChapterBack;

		public GameObject PanelLevel;
		public UIScrollView ScrollView;
		public UICenterOnChild CenterOnChild;
		public GameObject ButtonLevelPlay;
		public GameObject ButtonLevelBack;
		public GameObject ButtonLevelPrefab;
		public float ButtonLevelTop;
		public Vector2 ButtonLevelOffset;

		/// <summary>
		/// Built at runtime, not loaded from scene data.
		/// </summary>
		[NonSerialized] [HideInInspector]
		public GameObject[] ChapterCompleted;
		[NonSerialized] [HideInInspector]
		public GameObject[] ChapterLocked;
		[NonSerialized] [HideInInspector]
		public MapButtonBinding[] Buttons;

		public void HideAll()
		{
			this.PanelChapter.SetActive(false);
			this.PanelLevel.SetActive(false);
		}

		public void InitializeChapters()
		{
			if (this.ChapterCompleted != null)
			{
				return;
			}

			this.ChapterLocked = new GameObject[this.ButtonSelectChapter.Length];
			this.ChapterCompleted = new GameObject[this.ButtonSelectChapter.Length];
			for (var index = 0; index < ChapterCompleted.Length; index++)
			{
				Transform buttonTransform = this.ButtonSelectChapter[index].transform;
				for (var i = 0; i < buttonTransform.childCount; i++)
				{
					Transform child = buttonTransform.GetChild(i);
					if (child.name == "Completed")
					{
						this.ChapterCompleted[index] = child.gameObject;
					}
					else if (child.name == "Lock")
					{
						this.ChapterLocked[index] = child.gameObject;
					}
				}
			}
		}

		public void InitializeButtons()
		{
			if (Buttons != null)
			{
				return;
			}

			Buttons = new MapButtonBinding[Constants.LevelsPerChapter];
			var y = this.ButtonLevelTop;
			for (int v = 0; v < Buttons.Length; )
			{
				for (var h = 0; h < 3; h++)
				{
					var go = GameObject.Instantiate(this.ButtonLevelPrefab);
					go.transform.parent = this.ScrollView.transform;
					go.transform.localScale = Vector3.one;
					// The three buttons of a row sit at -offset.x, 0 and +offset.x, and each row
					// is offset.y lower. With top 600 and offset (200, 150), the fifth button (v =
					// 4) lands at x = 0, y = 450.
					go.transform.localPosition = new Vector3((h - 1) * this.ButtonLevelOffset.x, y);
					// Lets a drag that starts on a button scroll the level list.
					go.GetComponentInChildren<UIDragScrollView>().scrollView = this.ScrollView;
					this.Buttons[v++] = new MapButtonBinding(go);
				}

				y -= this.ButtonLevelOffset.y;
			}
		}
	}
}
