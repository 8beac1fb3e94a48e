/*
 * Item state that does nothing each frame, is not busy, and is written into a saved game.
 */
namespace Assets.Scripts.Model
{
	public class ItemDragCompletedState : ItemState
	{
		public ItemDragCompletedState(ItemController controller) : base(controller)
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
