/*
 * Removes an item as soon as it enters this state: the item leaves its grid slot if it still holds
 * it, its views go back to their pools, and it is never saved.
 */
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemCleanupState : ItemConsumingState
	{
		public ItemCleanupState(ItemController controller) : base(controller)
		{
		}

		public override void PostInitialize()
		{
			this.DetachItem();
			this.ReleaseView();
		}

		public override bool IsSerializable
		{
			get
			{
				return false;
			}
		}
	}
}
