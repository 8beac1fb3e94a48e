/*
 * Holds one board item's data (group, cell, flags, effect, position) and passes its behaviour to
 * the current ItemState, which starts as ItemInitialState and is switched through SetState. IsBusy
 * and IsSerializable come from that state. Each frame, Update runs the state and animates the
 * effect overlay, and MoveTo and SetViewPosition keep the main view and the effect view placed
 * together.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemController
	{
		public int GroupId;

		public int X;

		public int Y;

		public bool IsSwapped;

		public bool IsMatched;

		public EffectType Effect;

		public readonly GridModel Grid;

		public Vector2 Position;

		public ItemView View;

		public ItemView EffectView;

		public readonly GameContext Context;

		private ItemState state;

		public ItemController(int groupId, GridModel grid, GameContext context)
		{
			this.GroupId = groupId;
			this.Context = context;
			this.Grid = grid;
			this.SetState(new ItemInitialState(this));
		}

		public bool IsBusy
		{
			get
			{
				return this.state.IsBusy;
			}
		}

		public bool IsSerializable
		{
			get
			{
				return this.state.IsSerializable;
			}
		}

		/// <summary>
		/// The overlay spins at 100 degrees per unit of deltaTime and its scale swings between 0.9
		/// and 1.0; with time / 5 fed to PingPong, one rise takes 0.5 time units.
		/// </summary>
		public void Update(float deltaTime, float time)
		{
			if (this.state != null)
			{
				this.state.Update(deltaTime);
			}
			if (this.EffectView != null)
			{
				this.EffectView.Transform.localEulerAngles += new Vector3(0f, 0f, 100f * deltaTime);
				float scale = 0.9f + Mathf.PingPong(time / 5f, 0.1f);
				this.EffectView.Transform.localScale = new Vector3(scale, scale, scale);
			}
		}

		/// <summary>
		/// Advances by at most deltaTime * velocity and returns true once exactly at destination;
		/// MoveTowards lands on the destination when it is within one step, so the equality does
		/// become true. View must be attached.
		/// </summary>
		public bool MoveTo(float deltaTime, Vector2 destination, float velocity)
		{
			this.Position = Vector2.MoveTowards(this.Position, destination, deltaTime * velocity);
			this.View.Transform.localPosition = this.Position;
			if (this.EffectView != null)
			{
				this.EffectView.Transform.localPosition = this.Position + ItemController.EffectPosition(this.Effect);
			}
			return this.Position == destination;
		}

		public void SetViewPosition(Vector2 pos)
		{
			this.View.Transform.localPosition = pos;
			if (this.EffectView != null)
			{
				this.EffectView.Transform.localPosition = pos + ItemController.EffectPosition(this.Effect);
			}
		}

		public void SetState(ItemState newState)
		{
			GenericState.SwitchState<ItemState>(ref this.state, newState);
		}

		public void AttachView(ItemView view)
		{
			this.View = view;
			view.MainSprite.SetSprite(this.Context.MapItemStyles[this.GroupId].Sprite);
		}

		/// <summary>
		/// Picks the sprite from the current Effect, so Effect has to be set before this call.
		/// </summary>
		public void AttachEffectView(ItemView view)
		{
			this.EffectView = view;
			this.EffectView.MainSprite.SetSprite(this.Context.MapEffectStyles[this.Effect].Sprite);
		}

		/// <summary>
		/// Returns the same offset whatever the effect type.
		/// </summary>
		public static Vector2 EffectPosition(EffectType effectType)
		{
			return new Vector2(0.15f, -0.15f);
		}

		/// <summary>
		/// Skull and Lock get small offsets; any other prop type sits at the centre.
		/// </summary>
		public static Vector2 PropPosition(PropType propType)
		{
			if (propType == PropType.Skull)
			{
				return new Vector2(0.12f, 0.12f);
			}
			if (propType != PropType.Lock)
			{
				return Vector2.zero;
			}
			return new Vector2(0.12f, 0.1f);
		}
	}
}
