/*
 * Acts as the scene-wide singleton that owns every inspector reference, the object pools and the
 * current game state. Awake claims the single Instance, hides the menus and the play field, caps
 * the frame rate at 60 and adds the ad component; Start enters the first state. Each frame, Update
 * passes frame time to the state, routes Escape to its OnBack and drifts the background moon.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Runtime
{
	public class MainModel : MonoBehaviour
	{
		public ItemSetup ItemSetup;
		public GameMapModel Map;
		[HideInInspector]
		public AdSupport AdSupport { get; private set; }

		public Sounds Sounds;

		public Camera MainCamera;
		public Camera BackgroundCamera;
		public Camera InterfaceCamera;
		public GameObject PlayField;
		public tk2dSprite Selection;
		public Transform Hint;
		public tk2dSpriteAnimator GrayGolem;
		public tk2dSpriteAnimator BlueGolem;
		public AnimatedSpritePool ItemWipePool;
		public MenuBinding Menu;
		public GameObject Background;
		public Transform Moon;

		[System.NonSerialized] [HideInInspector]
		public ArrayStack<ItemView> ItemPool;
		[System.NonSerialized] [HideInInspector]
		public ArrayStack<ItemView> EffectPool;
		[System.NonSerialized] [HideInInspector]
		public ArrayStack<StaticPropView> StaticPropPool;
		[System.NonSerialized] [HideInInspector]
		public ArrayStack<DynamicPropView> DynamicPropPool;
		[System.NonSerialized] [HideInInspector]
		public System.Collections.Generic.Dictionary<GameModel.EffectType, AnimatedSpritePool> MapMagicPools;
		[System.NonSerialized] [HideInInspector]
		public System.Collections.Generic.Dictionary<GameModel.PropType, AnimatedSpritePool> MapPropPools;
		[System.NonSerialized]
		[HideInInspector]
		public ITwitter Twitter;
		public static MainModel Instance { get; private set; }
		[System.NonSerialized] [HideInInspector]
		private GameState state;

		private void Awake()
		{
			// A second copy destroys its own GameObject and keeps the first one as Instance.
			if (Instance != null)
			{
				Debug.LogError("Duplicate MainModel instance");
				Destroy(gameObject);
				return;
			}

			Instance = this;
			Menu.HideAll();
			PlayField.SetActive(false);
			Application.targetFrameRate = 60;
			AdSupport = gameObject.AddComponent<AdSupport>();
			Handheld.ClearShaderCache();
			
			Twitter = new TwitterAndroidWeb();
		}

		private void Start()
		{
			this.SetState(new PrepareToInitializeState());
		}

		private void Update()
		{
			var dt = Time.deltaTime;
			if (state != null)
			{
				state.Update(dt);
			}

			if (Input.GetKeyDown(KeyCode.Escape) && state != null)
			{
				state.OnBack();
			}

			// Slides the moon right at 0.1 units per second toward x = 10 and wraps it to 0 near
			// the end; at 60 fps that is about 0.0017 per frame, so a full crossing takes about
			// 100 seconds.
			Vector2 p = Vector2.MoveTowards(Moon.localPosition, new Vector2(10f, Moon.localPosition.y), 0.1f * dt);
			if (p.x >= 9.99f)
			{
				p.x = 0f;
			}

			Moon.localPosition = p;
		}

		public void SetState(GameState newState)
		{
			// The field is passed by reference so SwitchState can replace the stored current
			// state.
			GenericState.SwitchState(ref state, newState);
		}

		private void OnTwitterAuthCallback(string url)
		{
			Twitter.AuthCallback(url);
		}

		private void OnTwitterAuthCancel(string a)
		{
			Twitter.AuthCancel();
		}
	}
}
