/*
 * Loads the saved database on its first update, then moves on to language setup.
 */
using Assets.Scripts.Common;

namespace Assets.Scripts.Runtime
{
	public class InitializeFacebookMobileState : GameState
	{
		public override void Update(float deltaTime)
		{
			Persistence.LoadDatabase();
			MainModel.Instance.SetState(new InitializeLanguageState());
		}
	}
}
