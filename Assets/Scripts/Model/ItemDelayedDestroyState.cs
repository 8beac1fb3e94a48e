/*
 * Counts delayTime down on each update, then hands the item to ItemDestroySelectionState with the
 * same byMagic and mana flags. A delay of zero or less switches on the first update. The base
 * class keeps the item busy, and this state is never saved.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemDelayedDestroyState : ItemConsumingState
	{
		public ItemDelayedDestroyState(ItemController controller, float delayTime, bool byMagic, bool mana) : base(controller)
		{
			this.delayTime = delayTime;
			this.byMagic = byMagic;
			this.mana = mana;
		}

		public override void Update(float deltaTime)
		{
			this.delayTime -= deltaTime;
			if (this.delayTime <= 0f)
			{
				this.controller.SetState(new ItemDestroySelectionState(this.controller, this.byMagic, this.mana));
			}
		}

		public override bool IsSerializable
		{
			get
			{
				return false;
			}
		}

		private float delayTime;

		private readonly bool byMagic;

		private readonly bool mana;
	}
}
