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

		public override void Update(float deltaTime)
		{
			GridModel grid = this.controller.Grid;
			ItemController itemController = null;
			for (int i = this.controller.Y + 1; i < 8; i++)
			{
				if ((itemController = grid[this.controller.X, i]) != null)
				{
					break;
				}
			}
			Vector2 vector = GridModel.WorldPos(this.controller.X, this.controller.Y);
			Vector2 vector2 = vector;
			if (itemController != null)
			{
				vector2.y = Mathf.Max(itemController.Position.y + 0.6f, vector.y);
				if (this.controller.Position.y < vector2.y)
				{
					return;
				}
			}
			if (this.controller.MoveTo(deltaTime, vector2, 10f))
			{
				if (vector2 != vector)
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

		private bool IsRowFallReady(int y)
		{
			for (int i = 0; i < 8; i++)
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

		private bool IsColReadyBottom(int x)
		{
			bool flag = true;
			for (int i = 0; i < 8; i++)
			{
				ItemController itemController = this.controller.Grid[x, i];
				if (itemController != null)
				{
					flag = false;
					if (itemController.IsBusy)
					{
						return false;
					}
				}
				else if (!flag)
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
