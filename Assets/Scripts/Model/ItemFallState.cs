/*
 * Moves an item down to its own cell after its grid slot has been assigned, staying stacked above
 * any lower item still falling in the same column. The item counts as busy for as long as it is in
 * this state. It becomes idle on arrival and plays the fall sound once its row and column have
 * settled.
 */
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemFallState : ItemState
	{
		public ItemFallState(ItemController controller) : base(controller)
		{
		}

		public override void Initialize()
		{
			this.controller.Grid.ItemBusy();
		}

		public override void Destroy()
		{
			this.controller.Grid.ItemReady();
		}

		public override void PostInitialize()
		{
			this.controller.Context.ResetSelection(this.controller.X, this.controller.Y);
		}

		/// <summary>
		/// The nearest item below in the column limits the target to one ItemSize above that item's
		/// current position, when that is higher than this cell. Example with ItemSize 1: a cell at
		/// y 2 and an item below at y 1.5 give a target of y 2.5, and an item now at y 2.3 waits.
		/// Reaching a raised target keeps this state; only arriving at the real cell makes the item
		/// idle.
		/// </summary>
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
			Vector2 cellPos = GridModel.WorldPos(this.controller.X, this.controller.Y);
			Vector2 target = cellPos;
			if (itemController != null)
			{
				target.y = Mathf.Max(itemController.Position.y + Constants.ItemSize, cellPos.y);
				if (this.controller.Position.y < target.y)
				{
					return;
				}
			}
			if (this.controller.MoveTo(deltaTime, target, Constants.ItemFallVelocity))
			{
				if (target != cellPos)
				{
					return;
				}
				this.controller.SetState(new ItemIdleState(this.controller));
				if (this.IsRowFallReady(this.controller.Y) && this.IsColReadyBottom(this.controller.X))
				{
					Sounds.PlaySound(this.controller.Context.GameStyle.ItemFallSound);
				}
			}
		}

		/// <summary>
		/// Empty cells are ignored; any busy item in the row makes this false.
		/// </summary>
		private bool IsRowFallReady(int y)
		{
			for (int i = 0; i < Constants.GridWidth; i++)
			{
				ItemController itemController = this.controller.Grid[i, y];
				if (itemController != null)
				{
					if (itemController.IsBusy)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Scanning from the top down, once an item is seen every lower cell must be filled, so the
		/// column has no gaps, and no item in it may be busy.
		/// </summary>
		private bool IsColReadyBottom(int x)
		{
			bool noItemAbove = true;
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				ItemController itemController = this.controller.Grid[x, i];
				if (itemController != null)
				{
					noItemAbove = false;
					if (itemController.IsBusy)
					{
						return false;
					}
				}
				else if (!noItemAbove)
				{
					return false;
				}
			}
			return true;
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
	}
}
