/*
 * Puts an item's view back on the board in one step. PostInitialize resets the main sprite to
 * white, shows the item and any effect view, places the view at Position, and plays the fall sound
 * when asked. It then switches straight to ItemFallState or ItemIdleState, which SwitchState
 * permits inside PostInitialize.
 */
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemRespawnState : ItemState
	{
		public ItemRespawnState(ItemController controller, bool fall, bool sound) : base(controller)
		{
			this.fall = fall;
			this.sound = sound;
		}

		public override void PostInitialize()
		{
			if (!this.fall)
			{
				// Without a fall the item appears directly on its cell; with a fall it keeps the
				// Position it already has.
				this.controller.Position = GridModel.WorldPos(this.controller.X, this.controller.Y);
			}
			this.controller.View.MainSprite.color = Color.white;
			this.controller.View.GameObject.SetActive(true);
			if (this.controller.EffectView != null)
			{
				this.controller.EffectView.GameObject.SetActive(true);
			}
			this.controller.SetViewPosition(this.controller.Position);
			if (this.sound)
			{
				Sounds.PlaySound(this.controller.Context.GameStyle.ItemFallSound);
			}
			if (this.fall)
			{
				this.controller.SetState(new ItemFallState(this.controller));
			}
			else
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

		private readonly bool fall;

		private readonly bool sound;
	}
}
