/*
 * Runs the player's swap of two neighbouring items as a pair of linked states. BeginSwap checks
 * the tutorial, clears the hint and the selections, and calls Move. Move trades the two grid cells
 * at once and gives each item a state that refers to the other's, and each state then slides its
 * item to its new cell. Only the leader, item1's state, calls Complete, and it does so once both
 * items have arrived, so the outcome is decided only once. Both states keep their items busy and
 * hold the grid busy until they are replaced.
 */
using Assets.Scripts.Runtime;
using GameModel;

namespace Assets.Scripts.Model
{
	public class ItemSwapState : ItemState
	{
		private ItemSwapState(ItemController controller, bool swapBack) : base(controller)
		{
			this.swapBack = swapBack;
		}

		/// <summary>
		/// Trades two neighbours' cells and slides them there. When both have arrived, the swap stands
		/// if it makes a match or takes a HyperColor item, and costs a move; otherwise they slide back.
		/// </summary>
		public static void BeginSwap(ItemController item1, ItemController item2)
		{
			GameContext context = item1.Context;
			if (!TutorialController.IsSwapAllowed(context, item1.X, item1.Y, item2.X, item2.Y))
			{
				// A refused swap returns only the dragged item to its cell; item2 is left as it
				// was.
				context.ResetSelection(item1.X, item1.Y);
				item1.SetState(new ItemDragReturnState(item1));
				TutorialController.RestoreSelection(context);
				return;
			}
			context.SetMatchActionsProgress();
			TutorialController.OnSwapBegin(context);
			context.ResetHint();
			context.ResetSelection(item1.X, item1.Y);
			context.ResetSelection(item2.X, item2.Y);
			item1.IsSwapped = true;
			item2.IsSwapped = true;
			Sounds.PlaySound(context.GameStyle.SwapSound);
			ItemSwapState.Move(item1, item2, false);
		}

		private static void Move(ItemController item1, ItemController item2, bool swapBack)
		{
			GridModel grid = item1.Grid;
			// item1's coordinates are read before either grid assignment changes the cells.
			int x = item1.X;
			int y = item1.Y;
			grid[item2.X, item2.Y] = item1;
			grid[x, y] = item2;
			ItemSwapState state1 = new ItemSwapState(item1, swapBack);
			ItemSwapState state2 = new ItemSwapState(item2, swapBack);
			state1.partner = state2;
			state2.partner = state1;
			state1.leader = true;
			item1.SetState(state1);
			item2.SetState(state2);
		}

		public override void Initialize()
		{
			this.controller.Grid.ItemBusy();
		}

		public override void Destroy()
		{
			this.controller.Grid.ItemReady();
		}

		public override void PostInitialize()
		{
			this.controller.Position = this.controller.View.Transform.localPosition;
		}

		public override void Update(float deltaTime)
		{
			if (!this.arrived)
			{
				this.arrived = this.controller.MoveTo(deltaTime, GridModel.WorldPos(this.controller.X, this.controller.Y), Constants.ItemMoveVelocity);
			}
			// Each state sets its own arrived flag; checking partner.arrived makes the leader wait
			// for the slower item.
			if (this.leader && this.arrived && this.partner.arrived)
			{
				this.Complete();
			}
		}

		private void Complete()
		{
			ItemController item1 = this.controller;
			ItemController item2 = this.partner.controller;
			item1.SetState(new ItemIdleState(item1));
			item2.SetState(new ItemIdleState(item2));
			// A swap-back ends here with both items idle, so it neither costs a move nor tries
			// again.
			if (this.swapBack)
			{
				return;
			}
			GameContext context = item1.Context;
			bool hyper = item1.Effect == EffectType.HyperColor || item2.Effect == EffectType.HyperColor;
			bool match1 = context.Grid.CheckNeighbors(item1.X, item1.Y, item1.GroupId, false);
			bool match2 = context.Grid.CheckNeighbors(item2.X, item2.Y, item2.GroupId, false);
			// IsSwapped stays true only on an item that forms a match, which lets
			// MatchThreeController put a BothLines effect on the cell the player moved.
			item1.IsSwapped = match1;
			item2.IsSwapped = match2;
			if (hyper)
			{
				context.Player.CurrentGame.SwapLimit--;
				ItemSwapState.DestroyGroup(item1.Effect == EffectType.HyperColor ? item1 : item2, item1.Effect == EffectType.HyperColor ? item2 : item1);
			}
			else if (match1 || match2)
			{
				context.Player.CurrentGame.SwapLimit--;
			}
			else
			{
				// With no HyperColor and no match, the items slide back with swapBack true, and
				// Complete then takes the early return and charges no move.
				ItemSwapState.Move(item1, item2, true);
			}
			TutorialController.OnSwapEnd(context);
		}

		/// <summary>
		/// A HyperColor item swapped with another destroys, by magic, every item of the other's group and itself.
		/// </summary>
		private static void DestroyGroup(ItemController hyper, ItemController other)
		{
			GameContext context = hyper.Context;
			int groupId = other.GroupId;
			hyper.IsSwapped = false;
			other.IsSwapped = false;
			for (int i = 0; i < context.Grid.Items.Length; i++)
			{
				ItemController item = context.Grid.Items[i];
				// Busy items are skipped. The other swapped item is already idle and belongs to
				// groupId, so this scan catches it.
				if (item != null && item != hyper && item.GroupId == groupId && !item.IsBusy)
				{
					ItemConsumingState.ConsumeByMagic(context, item.X, item.Y);
					item.SetState(new ItemDestroySelectionState(item, true, true));
				}
			}
			// The HyperColor item is excluded from the scan and consumed here on its own, even
			// when its GroupId equals groupId.
			ItemConsumingState.ConsumeByMagic(context, hyper.X, hyper.Y);
			hyper.SetState(new ItemDestroySelectionState(hyper, true, true));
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

		private readonly bool swapBack;

		private ItemSwapState partner;

		private bool leader;

		private bool arrived;
	}
}
