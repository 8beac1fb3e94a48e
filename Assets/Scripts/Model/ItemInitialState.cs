/*
 * Item state with no behaviour that is not busy and is written into a saved game.
 */
namespace Assets.Scripts.Model
{
	public class ItemInitialState : ItemState
	{
		public ItemInitialState(ItemController controller) : base(controller)
		{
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
