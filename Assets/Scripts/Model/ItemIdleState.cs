/*
 * Resting item state: not busy, does nothing each frame, and is saved.
 */
namespace Assets.Scripts.Model
{
	public class ItemIdleState : ItemState
	{
		public ItemIdleState(ItemController controller) : base(controller)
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
