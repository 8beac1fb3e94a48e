using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class InitializePoolsState : GameState
	{
		private AnimatedSpritePool[] animationPools;

		private bool itemViewReady;

		private bool effectViewReady;

		private bool staticPropViewReady;

		private bool dynamicPropViewReady;

		public override void PostInitialize()
		{
			MainModel instance = MainModel.Instance;
			instance.ItemPool = new ArrayStack<ItemView>(192);
			instance.StartCoroutine(InitializeItemViewPool());
			instance.EffectPool = new ArrayStack<ItemView>(64);
			instance.StartCoroutine(InitializeEffectViewPool());
			instance.StaticPropPool = new ArrayStack<StaticPropView>(192);
			instance.StartCoroutine(InitializeStaticPropViewPool());
			instance.DynamicPropPool = new ArrayStack<DynamicPropView>(128);
			instance.StartCoroutine(InitializeDynamicPropViewPool());
			instance.MapMagicPools = new Dictionary<EffectType, AnimatedSpritePool>();
			instance.MapPropPools = new Dictionary<PropType, AnimatedSpritePool>();
			InitializeAnimationPools();
			instance.Menu.HideAll();
			instance.Menu.MainMenu.PanelLoading.SetActive(true);
			instance.PlayField.SetActive(false);
		}

		private void InitializeAnimationPools()
		{
			MainModel instance = MainModel.Instance;
			animationPools = instance.GetComponentsInChildren<AnimatedSpritePool>();
			AnimatedSpritePool[] array = animationPools;
			foreach (AnimatedSpritePool animatedSpritePool in array)
			{
				if (animatedSpritePool.EffectType != 0)
				{
					instance.MapMagicPools.Add(animatedSpritePool.EffectType, animatedSpritePool);
				}
				if (animatedSpritePool.PropType != 0)
				{
					instance.MapPropPools.Add(animatedSpritePool.PropType, animatedSpritePool);
				}
				instance.StartCoroutine(animatedSpritePool.Initialize());
			}
		}

		private IEnumerator InitializeItemViewPool()
		{
			MainModel mainModel = MainModel.Instance;
			int i = 0;
			while (i < 192)
			{
				GameObject view = Object.Instantiate(mainModel.ItemSetup.ItemPrefab);
				view.transform.parent = mainModel.PlayField.transform;
				view.SetActive(false);
				view.hideFlags = HideFlags.HideInHierarchy;
				mainModel.ItemPool.Push(new ItemView(view));
				if ((i + 1) % 10 == 0)
				{
					yield return null;
				}
				i++;
			}
			itemViewReady = true;
		}

		private IEnumerator InitializeEffectViewPool()
		{
			MainModel mainModel = MainModel.Instance;
			int i = 0;
			while (i < 64)
			{
				GameObject view = Object.Instantiate(mainModel.ItemSetup.EffectPrefab);
				view.transform.parent = mainModel.PlayField.transform;
				view.SetActive(false);
				view.hideFlags = HideFlags.HideInHierarchy;
				mainModel.EffectPool.Push(new ItemView(view));
				if ((i + 1) % 10 == 0)
				{
					yield return null;
				}
				i++;
			}
			effectViewReady = true;
		}

		private IEnumerator InitializeStaticPropViewPool()
		{
			MainModel mainModel = MainModel.Instance;
			int i = 0;
			while (i < 192)
			{
				GameObject view = Object.Instantiate(mainModel.ItemSetup.StaticPropPrefab);
				view.transform.parent = mainModel.PlayField.transform;
				view.SetActive(false);
				view.hideFlags = HideFlags.HideInHierarchy;
				mainModel.StaticPropPool.Push(new StaticPropView(view));
				if ((i + 1) % 10 == 0)
				{
					yield return null;
				}
				i++;
			}
			staticPropViewReady = true;
		}

		private IEnumerator InitializeDynamicPropViewPool()
		{
			MainModel mainModel = MainModel.Instance;
			int i = 0;
			while (i < 128)
			{
				GameObject view = Object.Instantiate(mainModel.ItemSetup.DynamicPropPrefab);
				view.transform.parent = mainModel.PlayField.transform;
				view.SetActive(false);
				view.hideFlags = HideFlags.HideInHierarchy;
				mainModel.DynamicPropPool.Push(new DynamicPropView(view));
				if ((i + 1) % 10 == 0)
				{
					yield return null;
				}
				i++;
			}
			dynamicPropViewReady = true;
		}

		public override void Update(float deltaTime)
		{
			if (!effectViewReady || !itemViewReady || !staticPropViewReady || !dynamicPropViewReady)
			{
				return;
			}
			AnimatedSpritePool[] array = animationPools;
			foreach (AnimatedSpritePool animatedSpritePool in array)
			{
				if (!animatedSpritePool.IsReady)
				{
					return;
				}
			}
			MainModel.Instance.SetState(new MainMenuState());
		}
	}
}
