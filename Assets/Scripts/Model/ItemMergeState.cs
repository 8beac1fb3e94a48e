/*
 * Flies a consumed item toward a merge point while fading it. Consumption (counts, mana, props)
 * happens on entry, but the item keeps its grid slot until MergeDelay passes. It then detaches and
 * joins UpdateList, so updates continue off the grid. Views are released and the node is removed
 * only after both the move and the detach have finished.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemMergeState : ItemConsumingState, IUpdateItem
	{
		public ItemMergeState(ItemController controller, Vector2 target) : base(controller)
		{
			this.target = target;
			this.delay = Constants.MergeDelay;
		}

		public override void PostInitialize()
		{
			this.controller.Position = this.controller.View.Transform.localPosition;
			this.fullDistance = Vector2.Distance(this.controller.View.Transform.localPosition, this.target);
			this.ConsumeItem(false, true);
			this.controller.Context.ResetSelection(this.controller.X, this.controller.Y);
		}

		public override void Update(float deltaTime)
		{
			if (!this.detached)
			{
				this.delay -= deltaTime;
				if (this.delay <= 0f)
				{
					this.DetachWithUpdates();
				}
			}
			// moveFinished stops further MoveTo calls, which would need a View after ReleaseView
			// has cleared it.
			if (!this.moveFinished)
			{
				float distance = Vector2.Distance(this.controller.View.Transform.localPosition, this.target);
				this.controller.View.MainSprite.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), 1f - distance / this.fullDistance);
				this.moveFinished = this.controller.MoveTo(deltaTime, this.target, Constants.ItemMergeVelocity);
			}
			if (!this.moveFinished || !this.detached)
			{
				return;
			}
			this.ReleaseView();
			if (this.node != null)
			{
				this.controller.Grid.UpdateList.Remove(this.node);
				this.node = null;
			}
		}

		private void DetachWithUpdates()
		{
			this.DetachItem();
			this.node = this.controller.Grid.UpdateList.AddLast(this);
			this.detached = true;
		}

		/// <summary>
		/// Forced teardown: detaches if the delay has not done it yet, releases the views and
		/// leaves UpdateList; the null check on node makes repeated calls harmless.
		/// </summary>
		public void Cleanup()
		{
			if (!this.detached)
			{
				this.DetachItem();
			}
			this.ReleaseView();
			if (this.node != null)
			{
				this.controller.Grid.UpdateList.Remove(this.node);
				this.node = null;
			}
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

		private float delay;

		private bool detached;

		private bool moveFinished;

		private LinkedListNode<IUpdateItem> node;
	}
}
