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

		private float detectionTime;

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
			detectionTime = 0.1f;
			worldVersion = grid.WorldVersion;
			hintConfigEnabled = Persistence.Database.Player.HintsOn;
		}

		public void Update(float deltaTime)
		{
			detectionTime -= deltaTime;
			if (detectionTime <= 0f)
			{
				detectionTime = 0.1f;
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
			HasMoves = true;
			HolesDetected = false;
			bool isValid = Hint.IsValid;
			if (grid.IsReady)
			{
				int num = CountMoves(true);
				HasMoves = num > 0;
			}
			if (Hint.IsValid)
			{
				MainModel.Instance.Hint.localPosition = GridModel.WorldPos(Hint);
				if (!isValid)
				{
					MainModel.Instance.Hint.gameObject.SetActive(true);
				}
			}
		}

		public int CountMoves(bool update)
		{
			int num = 0;
			bool flag = hintConfigEnabled && update && constantWorldTime > 10f && TutorialController.IsHintAllowed(context);
			int num2 = -1;
			int num3 = -1;
			if (update)
			{
				Hint = Point.Invalid;
			}
			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					ItemController itemController = grid[j, i];
					HolesDetected |= (itemController == null);
					if (itemController != null && !grid.IsMoveLocked(j, i))
					{
						int groupId = itemController.GroupId;
						if (itemController.Effect == EffectType.HyperColor)
						{
							if (num2 == -1 && num3 == -1)
							{
								num2 = j;
								num3 = i;
							}
							num++;
						}
						else if (CheckNeighbors(j - 1, i, j, i, groupId) || CheckNeighbors(j + 1, i, j, i, groupId))
						{
							num++;
							if (update && flag)
							{
								Hint = new Point(j, i);
								flag = false;
							}
						}
						else if (CheckNeighbors(j, i - 1, j, i, groupId) || CheckNeighbors(j, i + 1, j, i, groupId))
						{
							num++;
							if (update && flag)
							{
								Hint = new Point(j, i);
								flag = false;
							}
						}
					}
				}
			}
			if (update && flag && num > 0 && num2 != -1 && num3 != -1)
			{
				Hint = new Point(num2, num3);
			}
			return num;
		}

		private bool CheckNeighbors(int x, int y, int originalX, int originalY, int groupId)
		{
			if (grid.IsMoveLocked(x, y))
			{
				return false;
			}
			int type = GetType(x - 2, y, originalX, originalY);
			int type2 = GetType(x - 1, y, originalX, originalY);
			int type3 = GetType(x + 1, y, originalX, originalY);
			int type4 = GetType(x + 2, y, originalX, originalY);
			if (type == groupId && type2 == groupId)
			{
				return true;
			}
			if (type2 == groupId && type3 == groupId)
			{
				return true;
			}
			if (type3 == groupId && type4 == groupId)
			{
				return true;
			}
			int type5 = GetType(x, y - 2, originalX, originalY);
			int type6 = GetType(x, y - 1, originalX, originalY);
			int type7 = GetType(x, y + 1, originalX, originalY);
			int type8 = GetType(x, y + 2, originalX, originalY);
			if (type5 == groupId && type6 == groupId)
			{
				return true;
			}
			if (type6 == groupId && type7 == groupId)
			{
				return true;
			}
			if (type7 == groupId && type8 == groupId)
			{
				return true;
			}
			return false;
		}

		private int GetType(int x, int y, int originalX, int originalY)
		{
			if (x < 0 || x >= 8 || y < 0 || y >= 8)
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
