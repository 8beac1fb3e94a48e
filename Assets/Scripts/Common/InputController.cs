/*
 * Reads only the first touch each frame, hands its phase to the current InputState as a down, move
 * or up in screen coordinates, and then updates that state. A Stationary touch produces no call.
 * SetInputState goes through GenericState.SwitchState.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Hands the screen touches to the current input state.
    /// </summary>
    public class InputController
    {
        private InputState state;

        public void SetInputState(InputState newState)
        {
            GenericState.SwitchState(ref this.state, newState);
        }

        public void Update(float deltaTime)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        this.state.OnTouchDown(touch.position);
                        break;
                    case TouchPhase.Moved:
                        this.state.OnTouchMove(touch.position);
                        break;
                    case TouchPhase.Ended:
                    // A canceled touch is reported the same way as a lifted finger.
                    case TouchPhase.Canceled:
                        this.state.OnTouchUp(touch.position);
                        break;
                }
            }

            // state is used without a null check, so SetInputState has to run before the first
            // Update.
            this.state.Update(deltaTime);
        }
    }
}
