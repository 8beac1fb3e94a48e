/*
 * Handles one touch on the gem grid, from press to release. PostInitialize maps the screen point
 * to a grid cell and falls back to ResetInputState if that cell cannot be interacted with.
 * Otherwise it selects the cell, unless it is already selected, and puts the cell's item into a
 * drag state. OnTouchMove drags the item along the dominant axis, clamped to one cell and to the
 * board. OnTouchUp picks a neighbouring cell from the drag offset, either begins a swap or snaps
 * the item back, and then returns to ResetInputState. Destroy snaps the item back if the state
 * ends without a touch-up.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
    public class TouchInputState : InputState
    {
        readonly GameContext context;
        readonly Vector2 touchPos;

        Vector3 worldPos;
        bool wasSelected;
        Transform itemTransform;
        Transform selectionTransform;
        Vector3 itemPos;
        bool touchUpReceived;
        ItemController item;
        /// <summary>
        /// World positions of cells (0,0) and (7,7); the drag clamp treats TopLeft.y as the highest
        /// y and BotRight.y as the lowest.
        /// </summary>
        static readonly Vector2 TopLeft = GridModel.WorldPos(0, 0);
        static readonly Vector2 BotRight = GridModel.WorldPos(7, 7);

        public TouchInputState(InputController controller, GameContext context, Vector2 touchPos)
            : base(controller)
        {
            this.context = context;
            this.touchPos = touchPos;
        }

        public override void PostInitialize()
        {
            worldPos = MainModel.Instance.MainCamera.ScreenToWorldPoint(touchPos);
            var touched = GridModel.GridPos(worldPos);
            if (!context.Grid.CanInteract(touched.X, touched.Y))
            {
                controller.SetInputState(new ResetInputState(controller, context));
                return;
            }

            selectionTransform = MainModel.Instance.Selection.transform;
            // A touch on the already selected cell counts as a deselect; on release, the selection
            // is cleared and its sprite is hidden.
            wasSelected = context.Selection == touched;
            if (!wasSelected)
            {
                UpdateSelection(touched);
            }

            // context.Selection now equals the touched cell, because either it already did or
            // UpdateSelection just set it.
            item = context.Grid[context.Selection];
            itemTransform = item.View.Transform;
            itemPos = itemTransform.localPosition;
            item.SetState(new ItemDragState(item));
        }

        public override void Destroy()
        {
            // When the state ends without OnTouchUp, the dragged item is sent back to its cell.
            if (!touchUpReceived && context.Selection.IsValid && item != null)
            {
                item.SetState(new ItemDragReturnState(item));
            }
        }

        void UpdateSelection(Point pos)
        {
            context.SetSelection(pos);
            selectionTransform.localPosition = GridModel.WorldPos(context.Selection);
            // The selection frame takes the touched item's group colour, forced fully opaque.
            var color = context.MapItemStyles[context.Grid[pos].GroupId].Color;
            color.a = 1f;
            MainModel.Instance.Selection.color = color;
        }

        public override void OnTouchUp(Vector2 pos)
        {
            touchUpReceived = true;

            if (wasSelected)
            {
                context.Selection = Point.Invalid;
            }

            // The selection sprite stays visible only when this touch selected the cell rather
            // than deselected it.
            MainModel.Instance.Selection.gameObject.SetActive(!wasSelected);

            // The drag offset is measured from the item's position when the touch began.
            var target = GetMoveTarget(item.X, item.Y, itemTransform.localPosition - itemPos);
            item.SetState(new ItemDragCompletedState(item));
            if (!target.IsValid || !context.Grid.CanInteract(item.X, item.Y) || !context.Grid.CanInteract(target.X, target.Y))
            {
                // Snap back.
                item.SetState(new ItemDragReturnState(item));
            }
            else
            {
                ItemSwapState.BeginSwap(item, context.Grid[target]);
            }

            controller.SetInputState(new ResetInputState(controller, context));
        }

        public override void OnTouchMove(Vector2 pos)
        {
            // World-space movement since the touch started; only the larger axis is kept, so drags
            // are purely horizontal or vertical.
            var d = MainModel.Instance.MainCamera.ScreenToWorldPoint(pos) - worldPos;

            // Only allow swap in the major direction.
            if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
            {
                d.y = 0;
            }
            else
            {
                d.x = 0;
            }

            itemTransform.localPosition = itemPos + d;

            var localPos = itemTransform.localPosition;

            // Each axis is limited to one ItemSize either side of the start and to the board's
            // edges; e.g. an item in column 0 cannot move left of TopLeft.x.
            localPos.x = Mathf.Clamp(localPos.x, Mathf.Max(itemPos.x - Constants.ItemSize, TopLeft.x), Mathf.Min(itemPos.x + Constants.ItemSize, BotRight.x));
            localPos.y = Mathf.Clamp(localPos.y, Mathf.Max(itemPos.y - Constants.ItemSize, BotRight.y), Mathf.Min(itemPos.y + Constants.ItemSize, TopLeft.y));

            item.SetViewPosition(localPos);
            // The selection frame follows the dragged item.
            selectionTransform.localPosition = localPos;
        }

        /// <summary>
        /// Needs an offset over 0.45 world units and checks right, left, down, then up, with edge
        /// tests keeping the target within 0 to 7. Because grid y grows as world y falls, a
        /// downward drag (negative y) targets y + 1. Example: an offset of (0, -0.5) at (3,3)
        /// returns (3,4).
        /// </summary>
        static Point GetMoveTarget(int x, int y, Vector2 localDifference)
        {
            if (localDifference.x > 0.45f && x < 7)
            {
                return new Point(x + 1, y);
            }

            if (localDifference.x < -0.45f && x > 0)
            {
                return new Point(x - 1, y);
            }

            if (localDifference.y < -0.45f && y < 7)
            {
                return new Point(x, y + 1);
            }

            if (localDifference.y > 0.45f && y > 0)
            {
                return new Point(x, y - 1);
            }

            return Point.Invalid;
        }
    }
}
