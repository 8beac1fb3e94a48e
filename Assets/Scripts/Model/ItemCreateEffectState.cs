/*
 * Turns an item that stays on the board into a special one. It clears the swap and match flags,
 * sets the effect, attaches an effect view at the item's position and counts the item as consumed
 * with mana. On the next update the item goes back to idle.
 */
using GameModel;
using UnityEngine;
using Assets.Scripts.Runtime;

namespace Assets.Scripts.Model
{
	public class ItemCreateEffectState : ItemConsumingState
	{
		public ItemCreateEffectState(ItemController controller, EffectType effectType) : base(controller)
		{
			this.effectType = effectType;
		}

		public override void PostInitialize()
		{
			this.controller.IsSwapped = false;
			this.controller.IsMatched = false;
			this.controller.Effect = this.effectType;
			this.controller.AttachEffectView(MainModel.Instance.EffectPool.Pop());
			this.controller.EffectView.GameObject.SetActive(true);
			this.controller.EffectView.Transform.localPosition = this.controller.Position + ItemController.EffectPosition(this.effectType);
			this.ConsumeItem(false, true);
		}

		public override void Update(float deltaTime)
		{
			this.controller.SetState(new ItemIdleState(this.controller));
		}

		public override bool IsSerializable
		{
			get
			{
				return true;
			}
		}

		private readonly EffectType effectType;
	}
}
