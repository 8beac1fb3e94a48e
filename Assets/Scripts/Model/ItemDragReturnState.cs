/*
 * Slides an item from where its view currently stands back to its own cell's world position, then
 * makes it idle. While in this state the item is busy, and the grid is held busy from ItemBusy in
 * Initialize until ItemReady in Destroy.
 */
namespace Assets.Scripts.Model
{
	public class ItemDragReturnState : ItemState
	{
		public ItemDragReturnState(ItemController controller) : base(controller)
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
			// Starting from the view's local position makes the slide continue from wherever the
			// drag left the item.
			this.controller.Position = this.controller.View.Transform.localPosition;
		}

		public override void Update(float deltaTime)
		{
			if (this.controller.MoveTo(deltaTime, GridModel.WorldPos(this.controller.X, this.controller.Y), Constants.ItemMoveVelocity))
			{
				this.controller.SetState(new ItemIdleState(this.controller));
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
	}
}
