/*
 * Destroys one item. On entry it consumes the item, plays the wipe animation in its group's colour
 * at the cell, and plays the explode sound. After delay seconds have passed, it detaches the item
 * and releases its view. This state is not saved.
 */
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemSimpleDestroyState : ItemConsumingState
	{
		public ItemSimpleDestroyState(ItemController controller, float delay, bool byMagic, bool mana) : base(controller)
		{
			this.delay = delay;
			this.byMagic = byMagic;
			this.mana = mana;
		}

		public override void PostInitialize()
		{
			this.ConsumeItem(this.byMagic, this.mana);
			GameStyleItem style = this.controller.Context.MapItemStyles[this.controller.GroupId];
			// GridModel.WorldPos gives play-field local space, so TransformPoint turns it into the
			// world position the pool writes to transform.position.
			Vector3 position = MainModel.Instance.PlayField.transform.TransformPoint(GridModel.WorldPos(this.controller.X, this.controller.Y));
			MainModel.Instance.ItemWipePool.SafeActivate(position, style.Color);
			Sounds.PlaySound(style.SoundExplode);
		}

		public override void Update(float deltaTime)
		{
			this.delay -= deltaTime;
			if (this.delay > 0f)
			{
				return;
			}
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

		private float delay;

		private readonly bool byMagic;

		private readonly bool mana;
	}
}
