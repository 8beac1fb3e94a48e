/*
 * Holds a two-second victory pause after the last field is cleared: it locks swaps, clears the
 * hint and selection, shows the victory overlay, then counts down frame time and switches to
 * WinGameState.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
	public class PreWinGameState : GameState
	{
		private readonly GameContext context;
		private float time;

		public PreWinGameState(GameContext context)
		{
			this.context = context;
			time = 2f;
		}

		public override void PostInitialize() 
		{
			context.Grid.ItemSwapLocked = true;
			context.ResetHint();
			context.Selection = Point.Invalid;
			MainModel.Instance.Selection.gameObject.SetActive(false);
			MainModel.Instance.Menu.GameMenu.PanelOverlay.SetActive(true);
			MainModel.Instance.Menu.GameMenu.LabelOverlayVictory.SetActive(true);
		}

		public override void Update(float deltaTime)
		{
			time -= deltaTime;
			if (time > 0f)
			{
				return;
			}

			MainModel.Instance.SetState(new WinGameState(context));
		}
	}
}
