/*
 * Polls the grid ten times a second to tell whether any swap can still make a line, and to pick a
 * cell for the hint marker. Update drives the polling and also times how long the grid's
 * WorldVersion has stayed unchanged. The hint is only sought once that time exceeds the hint
 * delay, hints are on, and the tutorial allows it. CountMoves scans every unlocked item. It counts
 * an item as movable when placing it in one of its four neighbours would put it between or beside
 * two of its group. ResetHint clears the hint and restarts the delay.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class MovementDetector
	{
		private const float DetectionTime = 0.1f;

		public bool HasMoves;

		public Point Hint;

		public bool HolesDetected;

		/// <summary>
		/// Seconds left until the next check; reset to DetectionTime each time it runs out.
		/// </summary>
		private float detectionTime;

		/// <summary>
		/// Seconds since the grid's WorldVersion last changed; a change resets it to zero.
		/// </summary>
		private float constantWorldTime;

		private long worldVersion;

		private readonly GameContext context;

		private readonly GridModel grid;

		private readonly bool hintConfigEnabled;

		public MovementDetector(GameContext context)
		{
			this.context = context;
			grid = context.Grid;
			HasMoves = true;
			Hint = Point.Invalid;
			detectionTime = DetectionTime;
			worldVersion = grid.WorldVersion;
			// Read once, so changing the setting has no effect on a detector that already exists.
			hintConfigEnabled = Persistence.Database.Player.HintsOn;
		}

		public void Update(float deltaTime)
		{
			detectionTime -= deltaTime;
			if (detectionTime <= 0f)
			{
				detectionTime = DetectionTime;
				DetectMoves();
			}
			if (worldVersion != grid.WorldVersion)
			{
				constantWorldTime = 0f;
				worldVersion = grid.WorldVersion;
			}
			else
			{
				constantWorldTime += deltaTime;
			}
		}

		private void DetectMoves()
		{
			// While the grid is not ready, the last answer is not kept: HasMoves reads true and
			// HolesDetected false.
			HasMoves = true;
			HolesDetected = false;
			bool hadHint = Hint.IsValid;
			if (grid.IsReady)
			{
				HasMoves = CountMoves(true) > 0;
			}
			if (Hint.IsValid)
			{
				MainModel.Instance.Hint.localPosition = GridModel.WorldPos(Hint);
				// The marker is switched on only when a hint first appears; later checks just move
				// it. ResetHint is where it is switched off.
				if (!hadHint)
				{
					MainModel.Instance.Hint.gameObject.SetActive(true);
				}
			}
		}

		public int CountMoves(bool update)
		{
			int moves = 0;
			// Only a scan with update set can place a hint, and only the first movable item in row
			// order gets it.
			bool findHint = hintConfigEnabled && update && constantWorldTime > Constants.HintDelayTime && TutorialController.IsHintAllowed(context);
			int hyperColorX = -1;
			int hyperColorY = -1;
			if (update)
			{
				Hint = Point.Invalid;
			}
			for (int i = 0; i < Constants.GridHeight; i++)
			{
				for (int j = 0; j < Constants.GridWidth; j++)
				{
					ItemController itemController = grid[j, i];
					HolesDetected |= (itemController == null);
					if (itemController != null && !grid.IsMoveLocked(j, i))
					{
						int groupId = itemController.GroupId;
						if (itemController.Effect == EffectType.HyperColor)
						{
							// Only the first HyperColor item in row order is remembered as a hint
							// to fall back on. Every HyperColor item counts as a move without a
							// neighbour check.
							if (hyperColorX == -1 && hyperColorY == -1)
							{
								hyperColorX = j;
								hyperColorY = i;
							}
							moves++;
						}
						else if (CheckNeighbors(j - 1, i, j, i, groupId) || CheckNeighbors(j + 1, i, j, i, groupId))
						{
							moves++;
							if (update && findHint)
							{
								Hint = new Point(j, i);
								findHint = false;
							}
						}
						else if (CheckNeighbors(j, i - 1, j, i, groupId) || CheckNeighbors(j, i + 1, j, i, groupId))
						{
							moves++;
							if (update && findHint)
							{
								Hint = new Point(j, i);
								findHint = false;
							}
						}
					}
				}
			}
			// The HyperColor cell becomes the hint only when no ordinary move took it.
			if (update && findHint && moves > 0 && hyperColorX != -1 && hyperColorY != -1)
			{
				Hint = new Point(hyperColorX, hyperColorY);
			}
			return moves;
		}

		/// <summary>
		/// Tells whether the item from (originalX, originalY), placed at (x, y), would sit in three
		/// of a kind along a row or column. Its old cell reads as empty, since the item has left
		/// it. Example: an item of group 5 at (3,2) tried at (4,2) matches when (5,2) and (6,2) are
		/// both group 5. (3,2) itself never counts toward that line.
		/// </summary>
		private bool CheckNeighbors(int x, int y, int originalX, int originalY, int groupId)
		{
			if (grid.IsMoveLocked(x, y))
			{
				return false;
			}
			int left2 = GetGroupId(x - 2, y, originalX, originalY);
			int left1 = GetGroupId(x - 1, y, originalX, originalY);
			int right1 = GetGroupId(x + 1, y, originalX, originalY);
			int right2 = GetGroupId(x + 2, y, originalX, originalY);
			if (left2 == groupId && left1 == groupId)
			{
				return true;
			}
			if (left1 == groupId && right1 == groupId)
			{
				return true;
			}
			if (right1 == groupId && right2 == groupId)
			{
				return true;
			}
			int up2 = GetGroupId(x, y - 2, originalX, originalY);
			int up1 = GetGroupId(x, y - 1, originalX, originalY);
			int down1 = GetGroupId(x, y + 1, originalX, originalY);
			int down2 = GetGroupId(x, y + 2, originalX, originalY);
			if (up2 == groupId && up1 == groupId)
			{
				return true;
			}
			if (up1 == groupId && down1 == groupId)
			{
				return true;
			}
			if (down1 == groupId && down2 == groupId)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns -1 for any cell that cannot be part of a match: off the grid, the moving item's
		/// own cell, empty, or HyperColor. A real group id must therefore never be -1.
		/// </summary>
		private int GetGroupId(int x, int y, int originalX, int originalY)
		{
			if (x < 0 || x >= Constants.GridWidth || y < 0 || y >= Constants.GridHeight)
			{
				return -1;
			}
			if (x == originalX && y == originalY)
			{
				return -1;
			}
			ItemController itemController = grid[x, y];
			if (itemController == null || itemController.Effect == EffectType.HyperColor)
			{
				return -1;
			}
			return itemController.GroupId;
		}

		public void ResetHint()
		{
			Hint = Point.Invalid;
			constantWorldTime = 0f;
			MainModel.Instance.Hint.gameObject.SetActive(false);
		}
	}
}
