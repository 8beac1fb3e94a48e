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
				this.controller.SetState(new ItemSimpleDestroyState(this.controller, 0.2f, this.byMagic, this.mana));
				return;
			}
			this.controller.Effect = EffectType.None;
			this.controller.SetState(new ItemDelayedDestroyState(this.controller, 0.25f, this.byMagic, this.mana));
			this.controller.Context.AddScore(GridModel.WorldPos(this.controller.X, this.controller.Y), this.DestroyedCount);
		}

		public static int CrossMagicEffect(GameContext context, int x, int y, bool mana)
		{
			return ItemDestroySelectionState.VerticalMagicEffect(context, x, mana, true) + ItemDestroySelectionState.HorizontalMagicEffect(context, y, mana, true);
		}

		public static int VerticalMagicEffect(GameContext context, int x, bool mana, bool sound)
		{
			float x2 = GridModel.WorldPos(x, 0).x;
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.Vertical].SafeActivate(playField.transform.TransformPoint(new Vector3(x2, 0f)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.VerticalEffectSound);
			}
			int num = 0;
			for (int i = 0; i < 8; i++)
			{
				ItemController itemController = context.Grid[x, i];
				if (itemController != null && !itemController.IsBusy)
				{
					itemController.SetState(new ItemDelayedDestroyState(itemController, 0.25f, true, mana));
					num++;
				}
				ItemConsumingState.ConsumeByMagic(context, x, i);
			}
			return num;
		}

		public static int HorizontalMagicEffect(GameContext context, int y, bool mana, bool sound)
		{
			float y2 = GridModel.WorldPos(0, y).y;
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.Horizontal].SafeActivate(playField.transform.TransformPoint(new Vector3(0f, y2)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.HorizontalEffectSound);
			}
			int num = 0;
			for (int i = 0; i < 8; i++)
			{
				ItemController itemController = context.Grid[i, y];
				if (itemController != null && !itemController.IsBusy)
				{
					itemController.SetState(new ItemDelayedDestroyState(itemController, 0.25f, true, mana));
					num++;
				}
				ItemConsumingState.ConsumeByMagic(context, i, y);
			}
			return num;
		}

		public static int NineCellsMagicEffect(GameContext context, int x, int y, bool mana, bool sound)
		{
			GameObject playField = MainModel.Instance.PlayField;
			MainModel.Instance.MapMagicPools[EffectType.NineCells].SafeActivate(playField.transform.TransformPoint(GridModel.WorldPos(x, y)), Color.white);
			if (sound)
			{
				Sounds.PlaySound(context.GameStyle.NineCellsEffectSound);
			}
			int num = 0;
			for (int i = Mathf.Max(0, y - 1); i <= Mathf.Min(y + 1, 7); i++)
			{
				for (int j = Mathf.Max(0, x - 1); j <= Mathf.Min(x + 1, 7); j++)
				{
					ItemController itemController = context.Grid[j, i];
					if (itemController != null && !itemController.IsBusy)
					{
						itemController.SetState(new ItemDelayedDestroyState(itemController, 0.25f, true, mana));
						num++;
					}
					ItemConsumingState.ConsumeByMagic(context, j, i);
				}
			}
			return num;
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

		public int DestroyedCount;
	}
}
