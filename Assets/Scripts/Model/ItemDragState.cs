/*
 * Item state that marks the item busy and holds the grid busy through the ItemBusy/ItemReady pair
 * in Initialize and Destroy; it moves nothing itself.
 */
namespace Assets.Scripts.Model
{
	public class ItemDragState : ItemState
	{
		public ItemDragState(ItemController controller) : base(controller)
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
