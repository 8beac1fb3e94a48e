/*
 * Base for states that take an item off the board. Entering opens an item busy period, leaving
 * closes it, and IsBusy is always true, so other code treats the item as unavailable. ConsumeItem
 * records the consumption in the current game, adds mana when asked and clears props at the cell.
 * A normal match removes Block, Spider and Lock, while magic relies on its callers running
 * ConsumeByMagic on each cell, which removes Skull, Block and Spider. DetachItem and ReleaseView
 * let subclasses empty the grid slot and return the views to their pools.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public abstract class ItemConsumingState : ItemState
	{
		protected ItemConsumingState(ItemController controller) : base(controller)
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

		/// <summary>
		/// Raises this group's count in CollectedItems, creating it at 1 the first time, then adds
		/// mana if requested. When not byMagic, it clears Block, Spider and Lock props at the
		/// item's cell. On the magic path it only checks that no Skull remains, because the magic
		/// effects clear props themselves. ItemsConsumed grows by one either way.
		/// </summary>
		protected void ConsumeItem(bool byMagic, bool mana)
		{
			GameContext context = this.controller.Context;
			Dictionary<int, int> collectedItems = context.Player.CurrentGame.CollectedItems;
			int count;
			if (collectedItems.TryGetValue(this.controller.GroupId, out count))
			{
				collectedItems[this.controller.GroupId] = count + 1;
			}
			else
			{
				collectedItems.Add(this.controller.GroupId, 1);
			}
			if (mana)
			{
				this.UpdateMana(context);
			}
			this.SafetyChecks(byMagic);
			if (!byMagic)
			{
				ItemConsumingState.ConsumeByAny(context, this.controller.X, this.controller.Y);
				ItemConsumingState.ConsumeByMatching(context, this.controller.X, this.controller.Y);
			}
			context.Player.CurrentGame.ItemsConsumed++;
		}

		/// <summary>
		/// Adds one mana of the group's type, capped at the golem threshold, and turns the
		/// highlight on only on the step that reaches the cap. Example with a cap of 10: 9 becomes
		/// 10 and lights the highlight, while 10 stays 10 with no new highlight. Other mana types
		/// change nothing.
		/// </summary>
		private void UpdateMana(GameContext context)
		{
			ManaType manaType = context.MapItemStyles[this.controller.GroupId].ManaType;
			if (manaType == ManaType.Blue)
			{
				int blueMana = context.Player.CurrentGame.BlueMana;
				bool wasFull = blueMana >= Constants.BlueGolemMana;
				context.Player.CurrentGame.BlueMana = Mathf.Min(blueMana + 1, Constants.BlueGolemMana);
				if (blueMana + 1 >= Constants.BlueGolemMana && !wasFull)
				{
					MainModel.Instance.Menu.GameMenu.BlueGolemHighlight.SetActive(true);
				}
				MainModel.Instance.Menu.GameMenu.LabelBlueMana.text = StringPool.GetSimpleNumber(context.Player.CurrentGame.BlueMana);
				return;
			}
			if (manaType == ManaType.Gray)
			{
				int grayMana = context.Player.CurrentGame.GrayMana;
				bool wasFull = grayMana >= Constants.GrayGolemMana;
				context.Player.CurrentGame.GrayMana = Mathf.Min(grayMana + 1, Constants.GrayGolemMana);
				if (grayMana + 1 >= Constants.GrayGolemMana && !wasFull)
				{
					MainModel.Instance.Menu.GameMenu.GrayGolemHighlight.SetActive(true);
				}
				MainModel.Instance.Menu.GameMenu.LabelGrayMana.text = StringPool.GetSimpleNumber(context.Player.CurrentGame.GrayMana);
			}
		}

		/// <summary>
		/// Magic effects call this on every cell they hit, with or without an item. A front Skull
		/// is removed only here; after that, Block and Spider are handled as in any consumption.
		/// </summary>
		public static void ConsumeByMagic(GameContext context, int x, int y)
		{
			int index = y * Constants.GridWidth + x;
			StaticPropController staticPropController = context.Grid.FrontProps[index];
			if (staticPropController != null && staticPropController.PropType == PropType.Skull)
			{
				MainModel.Instance.MapPropPools[PropType.Skull].SafeActivate(MainModel.Instance.PlayField.transform.TransformPoint(GridModel.WorldPos(staticPropController.X, staticPropController.Y)), Color.white);
				Sounds.PlaySound("Skull Wipe");
				staticPropController.Cleanup();
			}
			ItemConsumingState.ConsumeByAny(context, x, y);
		}

		/// <summary>
		/// Clears what any consumption breaks: a back Block is removed with its effect and sound,
		/// and a Spider in the dynamic layer is told to explode.
		/// </summary>
		private static void ConsumeByAny(GameContext context, int x, int y)
		{
			int index = y * Constants.GridWidth + x;
			StaticPropController staticPropController = context.Grid.BackProps[index];
			if (staticPropController != null && staticPropController.PropType == PropType.Block)
			{
				MainModel.Instance.MapPropPools[PropType.Block].SafeActivate(MainModel.Instance.PlayField.transform.TransformPoint(GridModel.WorldPos(staticPropController.X, staticPropController.Y)), Color.white);
				Sounds.PlaySound("Ice Wipe");
				staticPropController.Cleanup();
			}
			DynamicPropController dynamicPropController = context.Grid.DynamicProps[index];
			if (dynamicPropController != null && dynamicPropController.PropType == PropType.Spider)
			{
				dynamicPropController.Explode();
			}
		}

		/// <summary>
		/// A front Lock is removed only through a normal match, not by magic.
		/// </summary>
		private static void ConsumeByMatching(GameContext context, int x, int y)
		{
			int index = y * Constants.GridWidth + x;
			StaticPropController staticPropController = context.Grid.FrontProps[index];
			if (staticPropController != null && staticPropController.PropType == PropType.Lock)
			{
				MainModel.Instance.MapPropPools[PropType.Lock].SafeActivate(MainModel.Instance.PlayField.transform.TransformPoint(GridModel.WorldPos(staticPropController.X, staticPropController.Y)), Color.white);
				Sounds.PlaySound("Lock Wipe");
				staticPropController.Cleanup();
			}
		}

		/// <summary>
		/// Clears the slot and ends a busy period only while the slot still holds this controller.
		/// If another item has moved in or the slot is already empty, nothing changes, so a second
		/// call is harmless.
		/// </summary>
		protected void DetachItem()
		{
			if (!object.ReferenceEquals(this.controller.Grid[this.controller.X, this.controller.Y], this.controller))
			{
				return;
			}
			this.controller.Grid[this.controller.X, this.controller.Y] = null;
			this.controller.Grid.ItemReady();
		}

		/// <summary>
		/// Hands both views back to their pools and nulls them, so a second call does nothing.
		/// </summary>
		protected void ReleaseView()
		{
			if (this.controller.View != null)
			{
				this.controller.View.GameObject.SetActive(false);
				MainModel.Instance.ItemPool.Push(this.controller.View);
				this.controller.View = null;
			}
			if (this.controller.EffectView != null)
			{
				this.controller.EffectView.GameObject.SetActive(false);
				MainModel.Instance.EffectPool.Push(this.controller.EffectView);
				this.controller.EffectView = null;
			}
		}

		/// <summary>
		/// Only on the magic path: warns when a front Skull still covers the cell, which means
		/// ConsumeByMagic was not run there.
		/// </summary>
		private void SafetyChecks(bool byMagic)
		{
			if (!byMagic)
			{
				return;
			}
			StaticPropController staticPropController = this.controller.Context.Grid.FrontProps[this.controller.Y * Constants.GridWidth + this.controller.X];
			if (staticPropController != null && staticPropController.PropType == PropType.Skull)
			{
				Debug.LogWarning("item has been destroyed by magic, but skull is not consumed");
			}
		}
	}
}
