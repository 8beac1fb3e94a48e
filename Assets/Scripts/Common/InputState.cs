/*
 * Base of the input states: it keeps the InputController that owns it, so a subclass can move the
 * controller to another state, and it gives empty touch handlers that a subclass overrides for the
 * events it uses.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// An input state; touches come in screen coordinates.
    /// </summary>
    public abstract class InputState : GenericState
    {
        protected readonly InputController controller;

        protected InputState(InputController controller)
        {
            this.controller = controller;
        }

        public virtual void OnTouchDown(Vector2 pos)
        {
        }

        public virtual void OnTouchMove(Vector2 pos)
        {
        }

        public virtual void OnTouchUp(Vector2 pos)
        {
        }
    }
}
