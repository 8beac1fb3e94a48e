/*
 * Slides an item off the board toward row 8 of its column while fading it out, then releases it.
 * On entry it leaves its grid slot at once and registers in the grid's UpdateList, so it keeps
 * moving after the grid no longer holds it.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemDiscardState : ItemConsumingState, IUpdateItem
	{
		public ItemDiscardState(ItemController controller) : base(controller)
		{
			this.target = GridModel.WorldPos(controller.X, 8);
		}

		public override void PostInitialize()
		{
			this.controller.Position = this.controller.View.Transform.localPosition;
			this.fullDistance = Vector2.Distance(this.controller.View.Transform.localPosition, this.target);
			this.controller.Context.ResetSelection(this.controller.X, this.controller.Y);
			this.DetachItem();
			if (this.controller.EffectView != null)
			{
				this.controller.EffectView.GameObject.SetActive(false);
				MainModel.Instance.EffectPool.Push(this.controller.EffectView);
				this.controller.EffectView = null;
			}
			this.node = this.controller.Grid.UpdateList.AddLast(this);
		}

		/// <summary>
		/// Alpha follows the share of the distance covered: opaque at the start, 0.5 halfway and
		/// transparent at the target. The item moves at velocity 10.
		/// </summary>
		public override void Update(float deltaTime)
		{
			float distance = Vector2.Distance(this.controller.View.Transform.localPosition, this.target);
			this.controller.View.MainSprite.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), 1f - distance / this.fullDistance);
			if (this.controller.MoveTo(deltaTime, this.target, 10f))
			{
				this.Cleanup();
			}
		}

		/// <summary>
		/// Also reachable through IUpdateItem; returns the view to its pool and leaves UpdateList.
		/// </summary>
		public void Cleanup()
		{
			this.ReleaseView();
			this.controller.Grid.UpdateList.Remove(this.node);
		}

		public override bool IsSerializable
		{
			get
			{
				return false;
			}
		}

		private readonly Vector2 target;

		private float fullDistance;

		private LinkedListNode<IUpdateItem> node;
	}
}
