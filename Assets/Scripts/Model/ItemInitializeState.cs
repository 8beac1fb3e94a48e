/*
 * Prepares a new item one row above the top of its column and attaches views from the pools. It
 * waits while the nearest item below in the column is still above the top row, then counts down
 * ItemFirstRespawnDelay and moves on to ItemRespawnState. The item stays busy and serializable
 * throughout.
 */
using UnityEngine;
using GameModel;
using Assets.Scripts.Runtime;

namespace Assets.Scripts.Model
{
	public class ItemInitializeState : ItemState
	{
		public ItemInitializeState(ItemController controller) : base(controller)
		{
		}

		public override void Initialize()
		{
			this.controller.Grid.ItemBusy();
		}

		public override void PostInitialize()
		{
			this.controller.Position = GridModel.WorldPos(this.controller.X, -1);
			this.delay = Constants.ItemFirstRespawnDelay;
			this.controller.AttachView(MainModel.Instance.ItemPool.Pop());
			if (this.controller.Effect != EffectType.None)
			{
				this.controller.AttachEffectView(MainModel.Instance.EffectPool.Pop());
			}
		}

		public override void Destroy()
		{
			this.controller.Grid.ItemReady();
		}

		public override void Update(float deltaTime)
		{
			GridModel grid = this.controller.Grid;
			ItemController itemController = null;
			for (int i = this.controller.Y + 1; i < Constants.GridHeight; i++)
			{
				if ((itemController = grid[this.controller.X, i]) != null)
				{
					break;
				}
			}
			// The delay does not run while waiting, so it only starts once the way into the board
			// is clear.
			if (itemController != null && itemController.Position.y > Top)
			{
				return;
			}
			this.delay -= deltaTime;
			if (this.delay <= 0f)
			{
				this.controller.SetState(new ItemRespawnState(this.controller, true, false));
			}
		}

		public override bool IsBusy
		{
			get
			{
				return true;
			}
		}

		public override bool IsSerializable
		{
			get
			{
				return true;
			}
		}

		private float delay;

		/// <summary>
		/// World y of row 0, computed once.
		/// </summary>
		private static readonly float Top = GridModel.WorldPos(0, 0).y;
	}
}
