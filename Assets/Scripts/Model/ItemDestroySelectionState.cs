/*
 * Decides how a doomed item leaves. A plain item moves to ItemSimpleDestroyState after
 * DestroyDelay. An item with an effect first fires it, clears its own effect, waits
 * MagicDestroyDelay in ItemDelayedDestroyState and adds score for everything it took. Each static
 * effect marks every non-busy item in its area for delayed magic destruction and runs
 * ConsumeByMagic on every cell, so props are cleared even where there is no item.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemDestroySelectionState : ItemConsumingState
	{
		public ItemDestroySelectionState(ItemController controller, bool byMagic, bool mana) : base(controller)
		{
			this.byMagic = byMagic;
			this.mana = mana;
		}

		/// <summary>
		/// DestroyedCount starts at 1 for this item, because it is already busy in this state and
		/// its own effect skips it. Clearing Effect before the delay matters: when the delay ends
		/// the item comes back here with Effect None and takes the plain path instead of firing
		/// again. Effects other than the four listed still take the delayed path and score 1.
		/// </summary>
		public override void PostInitialize()
		{
			this.DestroyedCount = 1;
			switch (this.controller.Effect)
			{
			case EffectType.NineCells:
				this.DestroyedCount += ItemDestroySelectionState.NineCellsMagicEffect(this.controller.Context, this.controller.X, this.controller.Y, this.mana, true);
				break;
			case EffectType.Horizontal:
				this.DestroyedCount += ItemDestroySelectionState.HorizontalMagicEffect(this.controller.Context, this.controller.Y, this.mana, true);
				break;
			case EffectType.Vertical:
				this.DestroyedCount += ItemDestroySelectionState.VerticalMagicEffect(this.controller.Context, this.controller.X, this.mana, true);
				break;
			case EffectType.BothLines:
				this.DestroyedCount += ItemDestroySelectionState.CrossMagicEffect(this.controller.Context, this.controller.X, this.controller.Y, this.mana);
				break;
			}
			if (this.controller.Effect == EffectType.None)
			{
				this.controller.SetState(new ItemSimpleDestroyState(this.controller, Constants.DestroyDelay, this.byMagic, this.mana));
				return;
			}
			this.controller.Effect = EffectType.None;
			this.controller.SetState(new ItemDelayedDestroyState(this.controller, Constants.MagicDestroyDelay, this.byMagic, this.mana));
			this.controller.Context.AddScore(GridModel.WorldPos(this.controller.X, this.controller.Y), this.DestroyedCount);
		}

		public static int CrossMagicEffect(GameContext context, int x, int y, bool mana)
		{
			// The crossing cell is counted only once, because the vertical pass puts that item
			// into a busy state and the horizontal pass then skips it.
			return ItemDestroySelectionState.VerticalMagicEffect(context, x, mana, true) + ItemDestroySelectionState.HorizontalMagicEffect(context, y, mana, true);
		}

		/// <summary>
		/// Busy items are skipped, so items already on their way out are neither triggered again
		/// nor counted; the returned count is what gets scored.
		/// </summary>
		public static int VerticalMagicEffect(GameContext context, int x, bool mana, bool sound)
		{
			float worldX = GridModel.WorldPos(x, 0).x;
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.Vertical].SafeActivate(playField.transform.TransformPoint(new Vector3(worldX, 0f)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.VerticalEffectSound);
			}
			int count = 0;
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				ItemController itemController = context.Grid[x, i];
				if (itemController != null && !itemController.IsBusy)
				{
					itemController.SetState(new ItemDelayedDestroyState(itemController, Constants.MagicDestroyDelay, true, mana));
					count++;
				}
				ItemConsumingState.ConsumeByMagic(context, x, i);
			}
			return count;
		}

		public static int HorizontalMagicEffect(GameContext context, int y, bool mana, bool sound)
		{
			float worldY = GridModel.WorldPos(0, y).y;
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.Horizontal].SafeActivate(playField.transform.TransformPoint(new Vector3(0f, worldY)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.HorizontalEffectSound);
			}
			int count = 0;
			for (int i = 0; i < Constants.GridWidth; i++)
			{
				ItemController itemController = context.Grid[i, y];
				if (itemController != null && !itemController.IsBusy)
				{
					itemController.SetState(new ItemDelayedDestroyState(itemController, Constants.MagicDestroyDelay, true, mana));
					count++;
				}
				ItemConsumingState.ConsumeByMagic(context, i, y);
			}
			return count;
		}

		/// <summary>
		/// Covers the 3 x 3 block around (x, y), clamped to indices 0..7. Example: (0, 7) covers x
		/// 0..1 and y 6..7, which is four cells.
		/// </summary>
		public static int NineCellsMagicEffect(GameContext context, int x, int y, bool mana, bool sound)
		{
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.NineCells].SafeActivate(playField.transform.TransformPoint(GridModel.WorldPos(x, y)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.NineCellsEffectSound);
			}
			int count = 0;
			for (int i = Mathf.Max(0, y - 1); i <= Mathf.Min(y + 1, 7); i++)
			{
				for (int j = Mathf.Max(0, x - 1); j <= Mathf.Min(x + 1, 7); j++)
				{
					ItemController itemController = context.Grid[j, i];
					if (itemController != null && !itemController.IsBusy)
					{
						itemController.SetState(new ItemDelayedDestroyState(itemController, Constants.MagicDestroyDelay, true, mana));
						count++;
					}
					ItemConsumingState.ConsumeByMagic(context, j, i);
				}
			}
			return count;
		}

		public override bool IsSerializable
		{
			get
			{
				return false;
			}
		}

		private readonly bool byMagic;

		private readonly bool mana;

		/// <summary>
		/// Number of items this destruction took, including the item itself.
		/// </summary>
		public int DestroyedCount;
	}
}
