/*
 * Handles a touch-down when no drag or swap input is active. If a cell is already selected, the
 * touched cell is orthogonally adjacent to it, and both cells are interactable, it starts a swap.
 * Otherwise it passes the touch to TouchInputState, starting from the same screen position.
 */
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class IdleInputState : Assets.Scripts.Common.InputState
	{
		private readonly GameContext context;

		public IdleInputState(Assets.Scripts.Common.InputController controller, GameContext context)
			: base(controller)
		{
			this.context = context;
		}

		public override void OnTouchDown(Vector2 pos)
		{
			Common.Point selection = context.Selection;
			if (!selection.IsValid)
			{
				controller.SetInputState(new TouchInputState(controller, context, pos));
				return;
			}
			// The screen position is converted to world space with the main camera and then to a
			// grid cell.
			Common.Point point = GridModel.GridPos(MainModel.Instance.MainCamera.ScreenToWorldPoint(pos));
			if (IsSelectionNearby(point.X, point.Y) && context.Grid.CanInteract(point.X, point.Y) && context.Grid.CanInteract(selection.X, selection.Y))
			{
				ItemSwapState.BeginSwap(context.Grid[context.Selection], context.Grid[point]);
			}
			else
			{
				controller.SetInputState(new TouchInputState(controller, context, pos));
			}
		}

		private bool IsSelectionNearby(int x, int y)
		{
			Common.Point selection = context.Selection;
			if (!selection.IsValid)
			{
				return false;
			}
			// True only when exactly one coordinate differs by 1. For selection (3,4), the cells
			// (4,4) and (3,5) pass, but the diagonal (4,5) and the cell (3,4) itself fail.
			return ((x == selection.X + 1 || x == selection.X - 1) && y == selection.Y) || ((y == selection.Y + 1 || y == selection.Y - 1) && x == selection.X);
		}
	}
}
