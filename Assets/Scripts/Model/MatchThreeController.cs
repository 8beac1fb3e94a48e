/*
 * On each Update, scans every cell and resolves any run of three or more of one group through a
 * resting item, then drops items into holes and creates new ones above them. ActionsInProgress
 * stays true while either step does something. It turns false, and the tutorial selection is
 * restored, only in a frame that finds nothing to do while the grid reports ready. ResolveMatch
 * gathers the connected runs into the reused match list and picks at most one effect from their
 * length and shape. It then destroys the matched items, or merges every item other than the target
 * into the target cell, which becomes the effect item.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// Finds runs of three or more among the items at rest, turns them into effects or destroys them,
    /// and fills the holes from above.
    /// </summary>
    public class MatchThreeController
    {
        // The items falling in at the start count as actions in progress.
        public bool ActionsInProgress = true;

        private readonly GridModel grid;
        private readonly GameContext context;
        private readonly List<ItemController> match = new List<ItemController>();

        public MatchThreeController(GridModel grid, GameContext context)
        {
            this.grid = grid;
            this.context = context;
        }

        public void Update(float deltaTime)
        {
            bool matched = false;
            for (int y = 0; y < Constants.GridHeight; y++)
                for (int x = 0; x < Constants.GridWidth; x++)
                    matched |= this.ResolveMatch(x, y);
            bool holes = this.FillHoles();
            if (matched || holes) this.ActionsInProgress = true;
            else if (this.grid.IsReady && this.ActionsInProgress)
            {
                // The board is at rest: a falling item has dropped the selection, so mark the tutorial's cell again.
                this.ActionsInProgress = false;
                TutorialController.RestoreSelection(this.context);
            }
        }

        private bool ResolveMatch(int x, int y)
        {
            ItemController item = this.grid[x, y];
            // HyperColor items never start a match; they act only through a swap.
            if (item == null || item.IsBusy || item.Effect == EffectType.HyperColor) return false;
            int groupId = item.GroupId;
            CountResult horizontal = this.grid.CountAdjHorizontal(x, y, groupId, true);
            CountResult vertical = this.grid.CountAdjVertical(x, y, groupId, true);
            if (horizontal.Count < 3 && vertical.Count < 3) return false;

            // The match is the runs through this item and the runs crossing them; row and column
            // are the longest of each.
            this.match.Clear();
            // A run shorter than three is replaced by CountResult(0), so row and column hold only
            // real runs and a short line cannot choose an effect below.
            CountResult row = horizontal.Count >= 3 ? horizontal : new CountResult(0);
            CountResult column = vertical.Count >= 3 ? vertical : new CountResult(0);
            int rowY = y, columnX = x;
            if (horizontal.Count >= 3)
            {
                this.AddRow(y, horizontal);
                for (int i = horizontal.MinIndex; i <= horizontal.MaxIndex; i++)
                {
                    // The run through this item is reused instead of counted again.
                    CountResult cross = i == x ? vertical : this.grid.CountAdjVertical(i, y, groupId, true);
                    if (cross.Count < 3) continue;
                    this.AddColumn(i, cross);
                    // Example: a row run at y=2 over x=4..6 and a column run of three through x=5
                    // give row 3 and column 3 with columnX 5, a crossing shape.
                    if (cross.Count > column.Count) { column = cross; columnX = i; }
                }
            }
            if (vertical.Count >= 3)
            {
                this.AddColumn(x, vertical);
                for (int j = vertical.MinIndex; j <= vertical.MaxIndex; j++)
                {
                    CountResult cross = j == y ? horizontal : this.grid.CountAdjHorizontal(x, j, groupId, true);
                    if (cross.Count < 3) continue;
                    this.AddRow(j, cross);
                    if (cross.Count > row.Count) { row = cross; rowY = j; }
                }
            }

            EffectType effect = EffectType.None;
            Point target = Point.Invalid;
            // Effects are made only when the tutorial allows them and no matched item already has
            // an effect; otherwise the whole match is destroyed.
            if (TutorialController.IsMagicAllowed(this.context) && !this.match.Exists(m => m.Effect != EffectType.None))
            {
                PatternResult pattern = this.grid.CheckPatterns(x, y);
                // The order sets priority: five in a line beats the NineCells pattern, which beats
                // a crossing of two lines, which beats a single line of exactly LineCombo. A
                // single line of any other length makes no effect.
                if (row.Count >= 5 || column.Count >= 5)
                {
                    effect = EffectType.HyperColor;
                    target = row.Count >= 5 ? new Point(row.GenerateSwapIndex(), rowY) : new Point(columnX, column.GenerateSwapIndex());
                }
                else if (pattern.Result)
                {
                    effect = EffectType.NineCells;
                    // SwapX of -1 means the pattern named no cell, so the crossing of the longest
                    // row and column is used.
                    target = pattern.SwapX != -1 ? new Point(pattern.SwapX, pattern.SwapY) : new Point(columnX, rowY);
                }
                else if (row.Count >= 3 && column.Count >= 3)
                {
                    effect = EffectType.BothLines;
                    ItemController swapped = this.match.Find(m => m.IsSwapped);
                    // The item the player moved becomes the effect when it is part of the match.
                    target = swapped != null ? new Point(swapped.X, swapped.Y) : new Point(columnX, rowY);
                }
                else if (row.Count == Constants.LineCombo)
                {
                    effect = EffectType.Horizontal;
                    target = new Point(row.GenerateSwapIndex(), rowY);
                }
                else if (column.Count == Constants.LineCombo)
                {
                    effect = EffectType.Vertical;
                    target = new Point(columnX, column.GenerateSwapIndex());
                }
            }

            foreach (ItemController matched in this.match)
            {
                matched.IsSwapped = false;
                if (effect == EffectType.None)
                    matched.SetState(new ItemDestroySelectionState(matched, false, true));
                else if (matched.X != target.X || matched.Y != target.Y)
                    matched.SetState(new ItemMergeState(matched, GridModel.WorldPos(target)));
            }
            if (effect != EffectType.None)
            {
                ItemController effectItem = this.grid[target];
                effectItem.SetState(new ItemCreateEffectState(effectItem, effect));
            }
            // Returning true keeps ActionsInProgress set even when no effect was made.
            return true;
        }

        private void AddRow(int y, CountResult row)
        {
            for (int i = row.MinIndex; i <= row.MaxIndex; i++)
                if (!this.match.Contains(this.grid[i, y])) this.match.Add(this.grid[i, y]);
        }

        private void AddColumn(int x, CountResult column)
        {
            for (int j = column.MinIndex; j <= column.MaxIndex; j++)
                if (!this.match.Contains(this.grid[x, j])) this.match.Add(this.grid[x, j]);
        }

        /// <summary>
        /// In a column with holes and no busy item, the items drop to the bottom and new ones come from the top.
        /// </summary>
        private bool FillHoles()
        {
            bool holes = false;
            for (int x = 0; x < Constants.GridWidth; x++)
            {
                // A column with any busy item waits until that item settles, but its hole still
                // counts and keeps ActionsInProgress true.
                bool hasHole = false, busy = false;
                for (int y = 0; y < Constants.GridHeight; y++)
                {
                    ItemController item = this.grid[x, y];
                    hasHole |= item == null;
                    busy |= item != null && item.IsBusy;
                }
                if (!hasHole) continue;
                holes = true;
                if (busy) continue;
                // free starts at the highest y and marks the next cell to fill. In a column of
                // height 5 with items at y=0 and y=3, the item at 3 moves to 4 and the one at 0
                // moves to 3, and new items are created at 2, 1 and 0.
                int free = Constants.GridHeight - 1;
                for (int y = Constants.GridHeight - 1; y >= 0; y--)
                {
                    ItemController item = this.grid[x, y];
                    if (item == null) continue;
                    if (y != free)
                    {
                        this.grid[x, y] = null;
                        this.grid[x, free] = item;
                        item.SetState(new ItemFallState(item));
                    }
                    free--;
                }
                for (; free >= 0; free--)
                {
                    ItemController item = this.context.CreateRandomItem(x, free);
                    // New items are placed straight into their final cells and start in
                    // ItemInitializeState.
                    item.SetState(new ItemInitializeState(item));
                }
            }
            return holes;
        }
    }
}
