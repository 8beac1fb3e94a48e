/*
 * Holds the board as flat 64-slot arrays indexed y * GridWidth + x: one array for items and three
 * for prop layers (back, front, dynamic), so GridWidth * GridHeight must not exceed 64. Match
 * queries walk runs of same-group items in both directions from a cell, and also test fixed L and
 * T shapes, all through MatchItem. Interaction checks combine bounds, the ItemSwapLocked flag,
 * whether the item is busy and front Lock props. Item states open and close busy periods through
 * paired Busy/Ready calls whose counters drive IsReady and AllItemsReady, and static helpers
 * convert between cells and play-field positions.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class GridModel : IGridModel
	{
		public GridModel()
		{
		}

		/// <summary>
		/// True when the cell holds an item of groupId that, if checkBusy is set, is not busy and,
		/// if checkHyper is set, does not carry HyperColor. There is no bounds check, so callers
		/// must keep x and y on the board.
		/// </summary>
		private bool MatchItem(int x, int y, int groupId, bool checkBusy, bool checkHyper)
		{
			ItemController itemController = this.Items[y * Constants.GridWidth + x];
			return itemController != null && itemController.GroupId == groupId && (!checkBusy || !itemController.IsBusy) && (!checkHyper || itemController.Effect != EffectType.HyperColor);
		}

		/// <summary>
		/// Needs the cell itself to match, plus a run of at least three items counting this cell
		/// along either its row or its column.
		/// </summary>
		public bool CheckNeighbors(int x, int y, int groupId, bool checkBusy)
		{
			return this.MatchItem(x, y, groupId, checkBusy, true) && (this.CountAdjHorizontal(x, y, groupId, checkBusy).Count >= 3 || this.CountAdjVertical(x, y, groupId, checkBusy).Count >= 3);
		}

		/// <summary>
		/// Steps from (x, y) by direction (+1 right, -1 left) until an edge or a non-matching cell.
		/// It counts matches, tracks min and max x (-1 meaning unset), notes whether any item has
		/// an effect and keeps the x of the last swapped item it met.
		/// </summary>
		private CountResult CountAdjHorizontal(int direction, int x, int y, int groupId, bool checkBusy)
		{
			CountResult countResult = new CountResult(0);
			while (x >= 0 && x < Constants.GridWidth)
			{
				if (!this.MatchItem(x, y, groupId, checkBusy, true))
				{
					break;
				}
				ItemController itemController = this.Items[y * Constants.GridWidth + x];
				countResult.HasSpecial |= (itemController.Effect != EffectType.None);
				countResult.Count++;
				if (countResult.MaxIndex < x || countResult.MaxIndex == -1)
				{
					countResult.MaxIndex = x;
				}
				if (countResult.MinIndex > x || countResult.MinIndex == -1)
				{
					countResult.MinIndex = x;
				}
				if (itemController.IsSwapped)
				{
					countResult.SwapIndex = x;
				}
				x += direction;
			}
			return countResult;
		}

		/// <summary>
		/// The rightward walk includes x and the leftward one starts at x - 1, so the cell is not
		/// counted twice; the two-argument CountResult joins the halves. Example: matches at x =
		/// 2..5 and a call at x = 3 give a right walk over 3, 4, 5 (Count 3) and a left walk over 2
		/// (Count 1).
		/// </summary>
		public CountResult CountAdjHorizontal(int x, int y, int groupId, bool checkBusy)
		{
			if (!this.MatchItem(x, y, groupId, checkBusy, true))
			{
				return new CountResult(0);
			}
			CountResult lhs = this.CountAdjHorizontal(1, x, y, groupId, checkBusy);
			// At x = 0 there is nothing to the left, so that half is empty.
			CountResult rhs = (x > 0) ? this.CountAdjHorizontal(-1, x - 1, y, groupId, checkBusy) : new CountResult(0);
			return new CountResult(lhs, rhs);
		}

		/// <summary>
		/// Same walk as the horizontal one, along the column, with y in place of x.
		/// </summary>
		private CountResult CountAdjVertical(int direction, int x, int y, int groupId, bool checkBusy)
		{
			CountResult countResult = new CountResult(0);
			while (y >= 0 && y < Constants.GridHeight)
			{
				if (!this.MatchItem(x, y, groupId, checkBusy, true))
				{
					break;
				}
				ItemController itemController = this.Items[y * Constants.GridWidth + x];
				countResult.HasSpecial |= (itemController.Effect != EffectType.None);
				countResult.Count++;
				if (countResult.MaxIndex < y || countResult.MaxIndex == -1)
				{
					countResult.MaxIndex = y;
				}
				if (countResult.MinIndex > y || countResult.MinIndex == -1)
				{
					countResult.MinIndex = y;
				}
				if (itemController.IsSwapped)
				{
					countResult.SwapIndex = y;
				}
				y += direction;
			}
			return countResult;
		}

		/// <summary>
		/// Vertical counterpart of the public horizontal count: the +1 walk includes y and the -1
		/// walk starts at y - 1.
		/// </summary>
		public CountResult CountAdjVertical(int x, int y, int groupId, bool checkBusy)
		{
			if (!this.MatchItem(x, y, groupId, checkBusy, true))
			{
				return new CountResult(0);
			}
			CountResult lhs = this.CountAdjVertical(1, x, y, groupId, checkBusy);
			CountResult rhs = (y > 0) ? this.CountAdjVertical(-1, x, y - 1, groupId, checkBusy) : new CountResult(0);
			return new CountResult(lhs, rhs);
		}

		/// <summary>
		/// pattern holds flat (dx, dy) pairs. Every cell must be on the board, must match groupId
		/// while not busy and not HyperColor, and must carry no effect; otherwise the whole shape
		/// fails. Example: {0,0, 1,0, 0,1} tests (x,y), (x+1,y) and (x,y+1). The last swapped cell
		/// found goes into the result.
		/// </summary>
		private PatternResult CheckPattern(int x, int y, int groupId, int[] pattern)
		{
			int swapX = -1;
			int swapY = -1;
			for (int i = 0; i < pattern.Length; i++)
			{
				// i is advanced here and again by the loop, so each pass consumes one pair.
				int cellX = x + pattern[i++];
				int cellY = y + pattern[i];
				if (cellX < 0 || cellX >= Constants.GridWidth || cellY < 0 || cellY >= Constants.GridHeight)
				{
					return new PatternResult(false);
				}
				if (!this.MatchItem(cellX, cellY, groupId, true, true))
				{
					return new PatternResult(false);
				}
				ItemController itemController = this.Items[cellY * Constants.GridWidth + cellX];
				if (itemController.Effect != EffectType.None)
				{
					return new PatternResult(false);
				}
				if (itemController.IsSwapped)
				{
					swapX = cellX;
					swapY = cellY;
				}
			}
			return new PatternResult(true, pattern, swapX, swapY);
		}

		/// <summary>
		/// Uses the group of the item at (x, y) and returns the first shape that fits. Every L is
		/// tried before any T, so an L wins when both fit. An empty cell fails at once.
		/// </summary>
		public PatternResult CheckPatterns(int x, int y)
		{
			ItemController itemController = this.Items[y * Constants.GridWidth + x];
			if (itemController == null)
			{
				return new PatternResult(false);
			}
			foreach (int[] pattern in Pattern.AllL)
			{
				PatternResult patternResult = this.CheckPattern(x, y, itemController.GroupId, pattern);
				if (patternResult.Result)
				{
					return patternResult;
				}
			}
			foreach (int[] pattern2 in Pattern.AllT)
			{
				PatternResult patternResult2 = this.CheckPattern(x, y, itemController.GroupId, pattern2);
				if (patternResult2.Result)
				{
					return patternResult2;
				}
			}
			return new PatternResult(false);
		}

		/// <summary>
		/// A cell is usable only when it is on the board, swaps are not locked, it holds an item
		/// that is not busy and no front Lock prop covers it.
		/// </summary>
		public bool CanInteract(int x, int y)
		{
			if (x < 0 || x >= Constants.GridWidth || y < 0 || y >= Constants.GridHeight || this.ItemSwapLocked)
			{
				return false;
			}
			ItemController itemController = this.Items[y * Constants.GridWidth + x];
			return itemController != null && !itemController.IsBusy && !this.IsMoveLocked(x, y);
		}

		public bool IsMoveLocked(int x, int y)
		{
			// Off-board coordinates return false instead of indexing the array.
			return x >= 0 && x < Constants.GridWidth && y >= 0 && y < Constants.GridHeight && this.FrontProps[y * Constants.GridWidth + x] != null && this.FrontProps[y * Constants.GridWidth + x].PropType == PropType.Lock;
		}

		/// <summary>
		/// True if any of the three prop layers at the cell holds propType; off-board cells give
		/// false.
		/// </summary>
		public bool CheckPropType(int x, int y, PropType propType)
		{
			return x >= 0 && x < Constants.GridWidth && y >= 0 && y < Constants.GridHeight && ((this.FrontProps[y * Constants.GridWidth + x] != null && this.FrontProps[y * Constants.GridWidth + x].PropType == propType) || (this.BackProps[y * Constants.GridWidth + x] != null && this.BackProps[y * Constants.GridWidth + x].PropType == propType) || (this.DynamicProps[y * Constants.GridWidth + x] != null && this.DynamicProps[y * Constants.GridWidth + x].PropType == propType));
		}

		public bool HasProps(PropType propType)
		{
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				for (int j = 0; j < Constants.GridWidth; j++)
				{
					if (this.CheckPropType(j, i, propType))
					{
						return true;
					}
				}
			}
			return false;
		}

		public static Vector2 WorldPos(Point p)
		{
			return GridModel.WorldPos(p.X, p.Y);
		}

		/// <summary>
		/// Maps a cell to its centre in play-field space. Grid y grows downward while world y grows
		/// upward, and column and row 4 sit at the origin before the fixed (0.3, -0.3) shift.
		/// Example: (0, 0) gives (-4 * ItemSize + 0.3, 4 * ItemSize - 0.3).
		/// </summary>
		public static Vector2 WorldPos(int x, int y)
		{
			return new Vector2(x - 4, -y + 4) * Constants.ItemSize + new Vector2(0.3f, -0.3f);
		}

		/// <summary>
		/// Inverts WorldPos by removing the shift and the scale, then adding 4.5, so a cell centre
		/// lands on index + 0.5. Example: the centre of (2, 3) becomes (-2, 1) after unscaling and
		/// then (2.5, 3.5). The Point constructor decides how the fraction is dropped.
		/// </summary>
		public static Point GridPos(Vector2 world)
		{
			world = (world - new Vector2(0.3f, -0.3f)) * 1f / Constants.ItemSize;
			return new Point(world.x + 4.5f, 4.5f - world.y);
		}

		/// <summary>
		/// Every cell of the row must hold an item that is not busy; an empty cell makes the row
		/// not ready.
		/// </summary>
		public bool IsRowReady(int y)
		{
			for (int i = 0; i < Constants.GridWidth; i++)
			{
				ItemController itemController = this.Items[y * Constants.GridWidth + i];
				if (itemController == null || itemController.IsBusy)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Column counterpart of IsRowReady.
		/// </summary>
		public bool IsColReady(int x)
		{
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				ItemController itemController = this.Items[i * Constants.GridWidth + x];
				if (itemController == null || itemController.IsBusy)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Ends one item busy period by lowering both counters, and bumps WorldVersion. It must
		/// pair with an earlier ItemBusy, or IsReady and AllItemsReady will not reach zero at the
		/// right time.
		/// </summary>
		public void ItemReady()
		{
			this.busyCount--;
			this.busyItemCount--;
			this.WorldVersion++;
		}

		/// <summary>
		/// Starts one item busy period, which counts toward both IsReady and AllItemsReady.
		/// </summary>
		public void ItemBusy()
		{
			this.busyCount++;
			this.busyItemCount++;
		}

		/// <summary>
		/// Busy and Ready change only the general counter, for busy work not tied to an item; they
		/// too must be balanced.
		/// </summary>
		public void Ready()
		{
			this.busyCount--;
		}

		public void Busy()
		{
			this.busyCount++;
		}

		public bool IsReady
		{
			get
			{
				return this.busyCount == 0;
			}
		}

		public bool AllItemsReady
		{
			get
			{
				return this.busyItemCount == 0;
			}
		}

		public ItemController this[Point p]
		{
			get
			{
				return this.Items[p.Y * Constants.GridWidth + p.X];
			}
			set
			{
				// Storing an item also writes the slot coordinates into it, so X and Y follow the
				// slot it was last stored in through an indexer. Storing null only empties the
				// slot.
				this.Items[p.Y * Constants.GridWidth + p.X] = value;
				if (value != null)
				{
					value.X = p.X;
					value.Y = p.Y;
				}
			}
		}

		public ItemController this[int x, int y]
		{
			get
			{
				return this.Items[y * Constants.GridWidth + x];
			}
			set
			{
				// Same as the Point indexer; neither checks bounds beyond the array itself.
				this.Items[y * Constants.GridWidth + x] = value;
				if (value != null)
				{
					value.X = x;
					value.Y = y;
				}
			}
		}

		/// <summary>
		/// Flattens a cell for saving. GroupId is -1 and EffectType None when the cell is empty or
		/// the item's state is not serializable, and the three prop layers are merged into one
		/// PropType by bitwise OR.
		/// </summary>
		public SerializedCell GetCell(int x, int y)
		{
			ItemController itemController = this.Items[y * Constants.GridWidth + x];
			bool serializable = itemController != null && itemController.IsSerializable;
			StaticPropController backProp = this.BackProps[y * Constants.GridWidth + x];
			StaticPropController frontProp = this.FrontProps[y * Constants.GridWidth + x];
			DynamicPropController dynamicProp = this.DynamicProps[y * Constants.GridWidth + x];
			PropType propType = ((backProp == null) ? 0 : backProp.PropType) | ((frontProp == null) ? 0 : frontProp.PropType) | ((dynamicProp == null) ? PropType.None : dynamicProp.PropType);
			return new SerializedCell
			{
				GroupId = (serializable ? itemController.GroupId : -1),
				EffectType = (serializable ? itemController.Effect : EffectType.None),
				PropType = propType
			};
		}

		public int Width
		{
			get
			{
				return Constants.GridWidth;
			}
		}

		public int Height
		{
			get
			{
				return Constants.GridHeight;
			}
		}

		/// <summary>
		/// Counts occupied prop slots across all three layers, so one cell can add up to three.
		/// </summary>
		public int CountBlockStats()
		{
			int count = 0;
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				for (int j = 0; j < Constants.GridWidth; j++)
				{
					int index = i * Constants.GridWidth + j;
					if (this.BackProps[index] != null)
					{
						count++;
					}
					if (this.FrontProps[index] != null)
					{
						count++;
					}
					if (this.DynamicProps[index] != null)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// While set, CanInteract refuses every cell.
		/// </summary>
		public bool ItemSwapLocked;

		public readonly ItemController[] Items = new ItemController[64];

		/// <summary>
		/// Items that have left Items but still need per-frame updates; the discard and merge
		/// states add and remove their own nodes.
		/// </summary>
		public readonly LinkedList<IUpdateItem> UpdateList = new LinkedList<IUpdateItem>();

		/// <summary>
		/// Prop layers use the same indexing as Items; CheckPropType, GetCell and CountBlockStats
		/// read all three.
		/// </summary>
		public readonly StaticPropController[] BackProps = new StaticPropController[64];

		public readonly StaticPropController[] FrontProps = new StaticPropController[64];

		public readonly DynamicPropController[] DynamicProps = new DynamicPropController[64];

		/// <summary>
		/// Incremented by every ItemReady.
		/// </summary>
		public int WorldVersion;

		/// <summary>
		/// Open busy periods of any kind; IsReady compares this to zero.
		/// </summary>
		private int busyCount;

		/// <summary>
		/// Open item busy periods only; AllItemsReady compares this to zero.
		/// </summary>
		private int busyItemCount;
	}
}
