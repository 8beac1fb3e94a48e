/*
 * A map prop fixed at one grid cell, using a small state machine. On construction it takes a
 * pooled view, styles it from the context's style table, and fades it in while registered in the
 * grid's update list. When the fade ends it unregisters itself and switches to a state that does
 * nothing. Cleanup returns the view to the pool, clears the grid slots this prop still occupies,
 * removes any update-list node, and drops the state so later Update calls do nothing.
 */
using Assets.Scripts.Runtime;
using GameModel;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class StaticPropController : IUpdateItem
	{
		private abstract class State
		{
			protected readonly StaticPropController controller;

			public abstract void Update(float deltaTime);

			protected State(StaticPropController controller)
			{
				this.controller = controller;
			}
		}

		private class RespawnState : State
		{
			private float respawnTime = Constants.PropRespawnTime;

			private readonly Color startColor;

			private readonly Color targetColor;

			/// <summary>
			/// The constructor does all the view setup and relies on controller.View already being
			/// popped. It starts both sprites at the style colour with alpha 0.
			/// </summary>
			public RespawnState(StaticPropController controller)
				: base(controller)
			{
				GameStyleItem gameStyleItem = controller.Context.MapPropStyles[controller.PropType];
				startColor = gameStyleItem.Color;
				startColor.a = 0f;
				targetColor = gameStyleItem.Color;
				// A background is used only when the style names a non-empty sprite. Without one,
				// BackSprite is hidden and never recoloured.
				controller.hasBackground = (gameStyleItem.Background != null && gameStyleItem.Background.Length > 0);
				controller.View.BackSprite.gameObject.SetActive(controller.hasBackground);
				if (controller.hasBackground)
				{
					controller.View.BackSprite.SetSprite(gameStyleItem.Background);
					controller.View.BackSprite.scale = new Vector3(gameStyleItem.Scale, gameStyleItem.Scale, gameStyleItem.Scale);
					controller.View.BackSprite.color = startColor;
				}
				controller.View.FrontSprite.SetSprite(gameStyleItem.Sprite);
				controller.View.FrontSprite.scale = new Vector3(gameStyleItem.Scale, gameStyleItem.Scale, gameStyleItem.Scale);
				controller.View.FrontSprite.color = startColor;
				controller.View.GameObject.SetActive(true);
				controller.View.Transform.localPosition = GridModel.WorldPos(controller.X, controller.Y) + ItemController.PropPosition(controller.PropType);
				// The node is kept so that this entry can be removed in constant time, either at
				// the end of the fade or in Cleanup.
				controller.node = controller.Context.Grid.UpdateList.AddLast(controller);
			}

			public override void Update(float deltaTime)
			{
				respawnTime -= deltaTime;
				if (controller.hasBackground)
				{
					// The ratio runs from 1 down to 0 as time passes, so Lerp moves from
					// startColor toward the target. For example, halfway through gives 0.5, which
					// is half alpha. The back sprite fades toward white, not toward the style
					// colour.
					controller.View.BackSprite.color = Color.Lerp(Color.white, startColor, respawnTime / Constants.PropRespawnTime);
				}
				controller.View.FrontSprite.color = Color.Lerp(targetColor, startColor, respawnTime / Constants.PropRespawnTime);
				// On the final frame respawnTime can go below 0. Unity's Color.Lerp clamps that,
				// and the exact end colours are then set explicitly.
				if (respawnTime <= 0f)
				{
					if (controller.hasBackground)
					{
						controller.View.BackSprite.color = Color.white;
					}
					controller.View.FrontSprite.color = targetColor;
					if (controller.node != null)
					{
						controller.Context.Grid.UpdateList.Remove(controller.node);
						controller.node = null;
					}
					controller.state = new IdleState(controller);
				}
			}
		}

		private class IdleState : State
		{
			public IdleState(StaticPropController controller)
				: base(controller)
			{
			}

			public override void Update(float deltaTime)
			{
			}
		}

		public readonly PropType PropType;

		public readonly GameContext Context;

		public StaticPropView View;

		public readonly int X;

		public readonly int Y;

		private bool hasBackground;

		private LinkedListNode<IUpdateItem> node;

		private State state;

		/// <summary>
		/// The view must be popped before RespawnState is created, because that constructor uses
		/// View immediately.
		/// </summary>
		public StaticPropController(int x, int y, PropType propType, GameContext context)
		{
			X = x;
			Y = y;
			PropType = propType;
			Context = context;
			View = MainModel.Instance.StaticPropPool.Pop();
			state = new RespawnState(this);
		}

		public void Update(float deltaTime)
		{
			if (state != null)
			{
				state.Update(deltaTime);
			}
		}

		public void Cleanup()
		{
			if (View != null)
			{
				View.GameObject.SetActive(false);
				MainModel.Instance.StaticPropPool.Push(View);
				View = null;
			}
			// Slots are indexed row-major as Y * GridWidth + X. A slot is cleared only if it still
			// points at this controller, so a prop that has since replaced it in that cell is left
			// untouched.
			if (ReferenceEquals(Context.Grid.BackProps[Y * Constants.GridWidth + X], this))
			{
				Context.Grid.BackProps[Y * Constants.GridWidth + X] = null;
			}
			if (ReferenceEquals(Context.Grid.FrontProps[Y * Constants.GridWidth + X], this))
			{
				Context.Grid.FrontProps[Y * Constants.GridWidth + X] = null;
			}
			if (node != null)
			{
				Context.Grid.UpdateList.Remove(node);
				node = null;
			}
			state = null;
		}
	}
}
