/*
 * Owns the live state of one level. It builds per-style lookup maps, the match and movement
 * controllers, the two golems and the swap-limit targets. Update ticks, in order, the match
 * controller, the movement detector, grid items, the update list and the golems, then reshuffles
 * the board when the grid is ready but no move remains. The board is either generated fresh
 * through GenerateItems and GenerateProps or rebuilt from a saved game through RestoreGameField.
 * Destroy returns every pooled view and then SafeChecks warns if any pool is not full again.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class GameContext
    {
        public readonly string LevelId;
        public readonly int LevelIndex;
        public readonly GridModel Grid = new GridModel();
        /// <summary>
        /// Point.Invalid means nothing is selected.
        /// </summary>
        public Point Selection;

        public GameStyleSpecific GameStyle;
        public readonly PlayerData Player;
        public readonly bool IsSwapLimited;
        public readonly int SwapCount;
        public readonly int BestSwapCount;
        public readonly int GoodSwapCount;
        public readonly int FieldCount;
        public readonly MonsterController GrayGolem;
        public readonly MonsterController BlueGolem;
        public int DestroyedItems;

        public readonly Dictionary<int, GameStyleItem> MapItemStyles = new Dictionary<int, GameStyleItem>();
        public readonly Dictionary<EffectType, GameStyleItem> MapEffectStyles = new Dictionary<EffectType, GameStyleItem>();
        public readonly Dictionary<PropType, GameStyleItem> MapPropStyles = new Dictionary<PropType, GameStyleItem>();

        /// <summary>
        /// Group ids of the current style, used to pick random item kinds. A duplicate GroupId
        /// makes MapItemStyles.Add throw after the id has already been appended here.
        /// </summary>
        private readonly List<int> groupIds;

        private readonly MovementDetector movementDetector;
        private readonly MatchThreeController matchThreeController;
        private readonly GameLevelModel levelModel;

        public GameContext(GameStyle gameStyle, GameLevelModel levelModel, int levelIndex)
        {
            this.LevelId = levelModel.LevelId;
            this.levelModel = levelModel;
            this.LevelIndex = levelIndex;
            this.Selection = Point.Invalid;
            this.movementDetector = new MovementDetector(this);
            this.matchThreeController = new MatchThreeController(this.Grid, this);
            this.groupIds = new List<int>();
            this.InitItems(gameStyle);
            this.InitEffects(gameStyle);
            this.InitProps(gameStyle);
            GameStyleSpecific[] gameStyles = MainModel.Instance.ItemSetup.GameStyles;
            // The last matching style wins. If none matches, GameStyle stays null.
            foreach (GameStyleSpecific style in gameStyles)
                if (style.GameStyle == gameStyle) this.GameStyle = style;
            this.Player = Persistence.Database.Player;
            // A SwapLimit of zero or below means swaps are unlimited.
            this.IsSwapLimited = levelModel.SwapLimit > 0;
            this.SwapCount = levelModel.SwapLimit;
            this.BestSwapCount = levelModel.BestSwapLimit;
            // Sits 60% of the way from best to limit, with integer truncation. Example: limit 20
            // and best 10 give 10*60/100+10 = 16, while limit 15 and best 10 give 3+10 = 13.
            this.GoodSwapCount = (levelModel.SwapLimit - levelModel.BestSwapLimit) * 60 / 100 + levelModel.BestSwapLimit;
            this.FieldCount = levelModel.Fields.Length;
            this.GrayGolem = new MonsterController(
                    MainModel.Instance.GrayGolem,
                    EffectType.Warden,
                    ManaType.Gray,
                    this);
            this.BlueGolem = new MonsterController(
                    MainModel.Instance.BlueGolem,
                    EffectType.KnightTower,
                    ManaType.Blue,
                    this);
            // Run at the start of a level, so views a previous level left out of the pools show up
            // as warnings here.
            this.SafeChecks();
        }

        /// <summary>
        /// Static and shared by all contexts. DiscardItems fills it and HandleNoMoves passes it to
        /// GenerateItems, so effects survive a reshuffle.
        /// </summary>
        private static readonly Dictionary<EffectType, int> MapEffectCount = new Dictionary<EffectType, int>();
        private void InitProps(GameStyle gameStyle)
        {
            foreach (GameStyleItem style in MainModel.Instance.ItemSetup.Props)
                if (style.GameStyle == gameStyle)
                    this.MapPropStyles.Add(style.PropType, style);
        }
        private void InitEffects(GameStyle gameStyle)
        {
            foreach (GameStyleItem style in MainModel.Instance.ItemSetup.Effects)
                if (style.GameStyle == gameStyle)
                    this.MapEffectStyles.Add(style.EffectType, style);
        }

        private void InitItems(GameStyle gameStyle)
        {
            ItemSetup itemSetup = MainModel.Instance.ItemSetup;
            foreach (GameStyleItem style in itemSetup.Items)
            {
                if (style.GameStyle != gameStyle) continue;
                if (style.GroupId <= 0) throw new ArgumentException("group Id must not be <= 0");
                this.groupIds.Add(style.GroupId);
                this.MapItemStyles.Add(style.GroupId, style);
            }
        }

        public void Update(float deltaTime, float time)
        {
            this.matchThreeController.Update(deltaTime);
            this.movementDetector.Update(deltaTime);
            this.UpdateItems(deltaTime, time);
            this.GrayGolem.Update(deltaTime);
            this.BlueGolem.Update(deltaTime);
            // Reshuffles only when the grid is idle and the detector sees neither moves nor holes.
            if (this.Grid.IsReady && !this.movementDetector.HasMoves && !this.movementDetector.HolesDetected)
                this.HandleNoMoves();
        }
        private void UpdateItems(float deltaTime, float time)
        {
            for (int i = 0; i < this.Grid.Items.Length; i++)
            {
                ItemController item = this.Grid.Items[i];
                if (item == null) continue;
                item.Update(deltaTime, time);
            }
            // The next node is saved first, because an element may unlink itself during its
            // Update.
            for (LinkedListNode<IUpdateItem> node = this.Grid.UpdateList.First; node != null; )
            {
                LinkedListNode<IUpdateItem> next = node.Next;
                node.Value.Update(deltaTime);
                node = next;
            }
        }

        /// <summary>
        /// Refills every cell until the movement detector counts at least 9 moves, then scatters
        /// the requested effects and puts all items into their initialize state.
        /// </summary>
        public void GenerateItems(Dictionary<EffectType, int> effectCount)
        {
            int attempt = 0;
            do
            {
                attempt++;
                this.PrepareCells();
            } while (this.movementDetector.CountMoves(update: false) < 9);
            this.RestoreEffects(effectCount);
            for (int i = 0; i < this.Grid.Items.Length; i++)
                this.Grid.Items[i].SetState(new ItemInitializeState(this.Grid.Items[i]));
        }

        /// <summary>
        /// Rebuilds props and items from the saved CurrentGame. A cell whose GroupId is not in this
        /// style's map stays empty, and Grid.WorldVersion is bumped once for each such cell.
        /// </summary>
        public void RestoreGameField()
        {
            GameData gameData = this.Player.CurrentGame;
            for (int i = 0; i < gameData.Cells.Length; i++)
            {
                SerializedCell cell = gameData.Cells[i];
                this.CreateProps(i, cell.PropType);

                if (!this.MapItemStyles.ContainsKey(cell.GroupId))
                {
                    this.Grid.WorldVersion++;
                    continue;
                }
                ItemController item = new ItemController(cell.GroupId, this.Grid, this);
                item.X = i % Constants.GridWidth;
                // Example: i = 19 gives X = 3 and Y = (19-3)/8 = 2.
                item.Y = (i - item.X) / Constants.GridWidth;
                item.Effect = cell.EffectType;
                this.Grid.Items[i] = item;
                item.SetState(new ItemInitializeState(item));
            }
        }
        /// <summary>
        /// Reads one layout from the level. Each array holds a byte per row, and bit x marks column
        /// x. Example: BlockedCells[2] = 5 (binary 101) puts blocks at (0,2) and (2,2). A field
        /// with no props only logs a warning.
        /// </summary>
        public void GenerateProps(int index)
        {
            GameFieldModel field = this.levelModel.Fields[index].Field;
            int totalProps = 0;
            for (int y = 0; y < Constants.GridHeight; y++)
                for (int x = 0; x < Constants.GridWidth; x++)
                {
                    PropType props = 0;
                    if ((field.BlockedCells[y] & (1 << x)) != 0) props |= PropType.Block;
                    if ((field.LockCells[y] & (1 << x)) != 0) props |= PropType.Lock;
                    if ((field.SkullCells[y] & (1 << x)) != 0) props |= PropType.Skull;
                    if ((field.SpiderCells[y] & (1 << x)) != 0) props |= PropType.Spider;
                    if (props != 0) totalProps++;
                    this.CreateProps(y * Constants.GridWidth + x, props);
                }
            if (totalProps == 0) Debug.LogWarning("no props on field: " + index + " in level: " + this.LevelId);
        }
        /// <summary>
        /// Block goes to the back layer and Spider to the dynamic layer. The front layer has one
        /// slot, so Lock takes it over Skull when both bits are set.
        /// </summary>
        private void CreateProps(int i, PropType type)
        {
            int x = i % Constants.GridWidth;
            int y = (i - x) / Constants.GridWidth;
            if ((type & PropType.Block) != 0)
                this.Grid.BackProps[i] = new StaticPropController(x, y, PropType.Block, this);
            if ((type & PropType.Lock) != 0)
                this.Grid.FrontProps[i] = new StaticPropController(x, y, PropType.Lock, this);
            else if ((type & PropType.Skull) != 0)
                this.Grid.FrontProps[i] = new StaticPropController(x, y, PropType.Skull, this);
            if ((type & PropType.Spider) != 0)
                this.Grid.DynamicProps[i] = new DynamicPropController(x, y, PropType.Spider, this);
        }

        /// <summary>
        /// For each effect type, it tries to place Value effects on random cells that have no
        /// effect yet, with at most 2*Value draws. If draws hit occupied cells too often, fewer
        /// effects are restored.
        /// </summary>
        private void RestoreEffects(Dictionary<EffectType, int> effectCount)
        {
            foreach (KeyValuePair<EffectType, int> magic in effectCount)
                for (int appendedEffects = 0, tries = 0;
                    appendedEffects < magic.Value && tries < magic.Value * 2;
                    tries++)
                {
                    int x = Rnd.Range(0, Constants.GridWidth), y = Rnd.Range(0, Constants.GridHeight);
                    ItemController item = this.Grid[y, x];
                    if (item.Effect != 0) continue;
                    item.Effect = magic.Key;
                    appendedEffects++;
                }
        }
        /// <summary>
        /// Gives each cell a random group and redraws it while Grid.CheckNeighbors reports true for
        /// that group at that cell.
        /// </summary>
        private void PrepareCells()
        {
            for (int y = 0; y < Constants.GridHeight; y++)
                for (int x = 0; x < Constants.GridWidth; x++)
                {
                    ItemController item = this.CreateRandomItem(x, y);
                    while (this.Grid.CheckNeighbors(x, y, item.GroupId, checkBusy: false))
                        item.GroupId = this.groupIds[Rnd.Range(0, this.groupIds.Count)];
                }
        }

        /// <summary>
        /// Clears selection and hint, then discards the old items while counting their effects, and
        /// generates a new board that carries the same effect counts.
        /// </summary>
        private void HandleNoMoves()
        {
            this.Selection = Point.Invalid;
            MainModel.Instance.Selection.gameObject.SetActive(false);
            this.ResetHint();
            this.DiscardItems();
            this.GenerateItems(MapEffectCount);
            GC.Collect();
        }

        private void DiscardItems()
        {
            // Cleared first, so the counts reflect only the board being discarded. Example: two
            // items with the same effect give a count of 2.
            MapEffectCount.Clear();
            for (int i = 0; i < this.Grid.Items.Length; i++)
            {
                ItemController item = this.Grid.Items[i];
                if (item == null) continue;
                if (item.Effect != 0)
                {
                    int effectTypeCount;
                    if (MapEffectCount.TryGetValue(item.Effect, out effectTypeCount))
                        MapEffectCount[item.Effect] = effectTypeCount + 1;
                    else MapEffectCount.Add(item.Effect, 1);
                }
                item.SetState(new ItemDiscardState(item));
            }
        }

        public ItemController CreateRandomItem(int x, int y)
        {
            // Stores the new item in the grid as well as returning it.
            return this.Grid[x, y] = new ItemController(this.groupIds[Rnd.Range(0, this.groupIds.Count)], this.Grid, this);
        }

        /// <summary>
        /// Items go first, so anything left in the update list, including exploding props already
        /// taken off the grid, is cleaned through the list. Props follow, and SafeChecks then
        /// verifies the pools.
        /// </summary>
        public void Destroy()
        {
            this.DestroyItems();
            this.DestroyProps();
            GC.Collect();
            this.SafeChecks();
        }
        private void DestroyProps()
        {
            // Uses the item array length as the cell count for all three prop arrays.
            for (int i = 0; i < this.Grid.Items.Length; i++)
            {
                if (this.Grid.BackProps[i] != null) this.Grid.BackProps[i].Cleanup();
                if (this.Grid.FrontProps[i] != null) this.Grid.FrontProps[i].Cleanup();
                if (this.Grid.DynamicProps[i] != null) this.Grid.DynamicProps[i].Cleanup();
            }
        }
        private void DestroyItems()
        {
            foreach (ItemController item in this.Grid.Items)
                if (item != null)
                    item.SetState(new ItemCleanupState(item));
            // Saves next before Cleanup, which removes the node from the list.
            for (LinkedListNode<IUpdateItem> node = this.Grid.UpdateList.First; node != null; )
            {
                LinkedListNode<IUpdateItem> next = node.Next;
                node.Value.Cleanup();
                node = next;
            }
        }

        public void ResetSelection(int x, int y)
        {
            // Acts only if (x, y) is the current selection.
            if (this.Selection.X != x || this.Selection.Y != y) return;
            // A hint pointing at the cell being deselected is cleared along with it.
            if (this.movementDetector.Hint == this.Selection) this.movementDetector.ResetHint();
            this.Selection = Point.Invalid;
            MainModel.Instance.Selection.gameObject.SetActive(false);
        }
        public void SetSelection(Point p)
        {
            this.Selection = p;
            if (this.movementDetector.Hint == this.Selection) this.movementDetector.ResetHint();
        }
        public void ResetHint()
        {
            this.movementDetector.ResetHint();
        }

        /// <summary>
        /// Only the count is tallied, and the position is ignored.
        /// </summary>
        public void AddScore(Vector3 pos, int count)
        {
            this.DestroyedItems += count;
        }

        /// <summary>
        /// Logs warnings only and never throws, so a leak shows up in the log without stopping
        /// play.
        /// </summary>
        private void SafeChecks()
        {
            if (!this.Grid.IsReady) Debug.LogWarning("grid is not ready");
            if (this.Grid.UpdateList.Count > 0)
            {
                Debug.LogWarning("update list is not empty");
                foreach (IUpdateItem updateItem in this.Grid.UpdateList)
                    if (updateItem is DynamicPropController)
                        Debug.LogWarning("item in update list: " + updateItem.GetType() + " in state: " + ((DynamicPropController)updateItem).state?.GetType());
                    else Debug.LogWarning("item in update list: " + updateItem.GetType());
            }
            if (MainModel.Instance.ItemPool.Count != Constants.ItemPoolSize)
                Debug.LogWarning("item view pool contains " + MainModel.Instance.ItemPool.Count + " items");
            if (MainModel.Instance.EffectPool.Count != Constants.EffectPoolSize)
                Debug.LogWarning("effect pool contains " + MainModel.Instance.EffectPool.Count + " items");
            if (MainModel.Instance.StaticPropPool.Count != Constants.StaticPropPoolSize)
                Debug.LogWarning("static prop pool contains " + MainModel.Instance.StaticPropPool.Count + " items");
            if (MainModel.Instance.DynamicPropPool.Count != Constants.DynamicPropPoolSize)
                Debug.LogWarning("dynamic prop pool contains " + MainModel.Instance.DynamicPropPool.Count + " items");
        }

        /// <summary>
        /// Copies the grid into CurrentGame, stores it under this level's id and persists the whole
        /// database.
        /// </summary>
        public void SaveGame()
        {
            this.Player.UpdateCurrentGame(this.Grid);
            this.Player.SavedGames[this.LevelId] = this.Player.CurrentGame;
            Persistence.SaveDatabase();
        }

        public void SetMatchActionsProgress()
        {
            this.matchThreeController.ActionsInProgress = true;
        }

        public bool ActionsInProgress { get { return this.matchThreeController.ActionsInProgress; } }
    }
}
