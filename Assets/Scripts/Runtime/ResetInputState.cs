/*
 * An input state that does nothing until no touch is on the screen, then switches the controller
 * to IdleInputState for the same context.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class ResetInputState : InputState
	{
		private readonly GameContext context;

		public ResetInputState(InputController controller, GameContext context)
			: base(controller)
		{
			this.context = context;
		}

		public override void Update(float deltaTime)
		{
			if (Input.touchCount == 0)
			{
				controller.SetInputState(new IdleInputState(controller, context));
			}
		}
	}
}
