/*
 * Builds the object pools before the menu opens. It creates four view stacks and fills each with a
 * coroutine that instantiates prefabs in batches of ten per frame. It also registers every
 * AnimatedSpritePool found under MainModel by its effect type and prop type, and starts each
 * pool's own setup. Meanwhile it shows the loading panel and hides the play field. Update polls
 * the four ready flags and each animated pool's IsReady, and moves to MainMenuState only when all
 * of them are done.
 */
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
			instance.ItemPool = new ArrayStack<ItemView>(Constants.ItemPoolSize);
			// StartCoroutine runs the coroutine right away up to its first yield, so the first ten
			// views exist before PostInitialize returns.
			instance.StartCoroutine(InitializeItemViewPool());
			instance.EffectPool = new ArrayStack<ItemView>(Constants.EffectPoolSize);
			instance.StartCoroutine(InitializeEffectViewPool());
			instance.StaticPropPool = new ArrayStack<StaticPropView>(Constants.StaticPropPoolSize);
			instance.StartCoroutine(InitializeStaticPropViewPool());
			instance.DynamicPropPool = new ArrayStack<DynamicPropView>(Constants.DynamicPropPoolSize);
			instance.StartCoroutine(InitializeDynamicPropViewPool());
			// Both maps must exist before InitializeAnimationPools runs, because that method adds
			// to them.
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
			foreach (AnimatedSpritePool animatedSpritePool in animationPools)
			{
				if (animatedSpritePool.EffectType != EffectType.None)
				{
					// Dictionary.Add throws on a duplicate key, so at most one child pool may use
					// each EffectType or PropType. A single pool can be registered in both maps.
					instance.MapMagicPools.Add(animatedSpritePool.EffectType, animatedSpritePool);
				}
				if (animatedSpritePool.PropType != PropType.None)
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
			while (i < Constants.ItemPoolSize)
			{
				GameObject view = Object.Instantiate(mainModel.ItemSetup.ItemPrefab);
				view.transform.parent = mainModel.PlayField.transform;
				view.SetActive(false);
				// Each view is parented under PlayField, starts inactive and is hidden from the
				// hierarchy view. Pop callers then activate it.
				view.hideFlags = HideFlags.HideInHierarchy;
				mainModel.ItemPool.Push(new ItemView(view));
				// The coroutine yields after every tenth instance. For example, a size of 25
				// yields after instances 10 and 20 and finishes on the third frame. A size of 0
				// sets the ready flag at once.
				if ((i + 1) % 10 == 0)
				{
					yield return null;
				}
				i++;
			}
			// This flag is set only after the whole loop has finished, which is what Update waits
			// for.
			itemViewReady = true;
		}

		private IEnumerator InitializeEffectViewPool()
		{
			MainModel mainModel = MainModel.Instance;
			int i = 0;
			while (i < Constants.EffectPoolSize)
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
			while (i < Constants.StaticPropPoolSize)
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
			while (i < Constants.DynamicPropPoolSize)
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
			// Any pool that is not ready makes this frame return early, so the check repeats every
			// frame until everything is loaded.
			if (!effectViewReady || !itemViewReady || !staticPropViewReady || !dynamicPropViewReady)
			{
				return;
			}
			foreach (AnimatedSpritePool animatedSpritePool in animationPools)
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
