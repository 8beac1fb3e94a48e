/*
 * Tears down a finished or abandoned game, then hands over to a state chosen by the caller.
 * Entering restores the system sleep timeout, destroys the context, clears the current game,
 * optionally removes the level's saved game and saves the database. The first Update then switches
 * to nextState.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
	public class QuitState : GameState
	{
		private readonly GameContext context;
		private readonly GameState nextState;
		private readonly bool deleteSaveGame;
		
		public QuitState(GameContext context, GameState nextState, bool deleteSaveGame)
		{
			this.nextState = nextState;
			this.deleteSaveGame = deleteSaveGame;
			this.context = context;
		}

		public override void PostInitialize()
		{
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
			context.Destroy();
			context.Player.CurrentGame = null;
			if (deleteSaveGame)
			{
				context.Player.SavedGames.Remove(context.LevelId);
			}
				
			Persistence.SaveDatabase();
		}

		public override void Update(float deltaTime)
		{
			MainModel.Instance.SetState(nextState);
		}
	}
}
