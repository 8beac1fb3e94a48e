/*
 * Runs an active level each frame: it reads gamepad shortcuts, advances input and the game
 * context, animates the selection marker, saves periodically and refreshes the moves bar. Once the
 * grid is ready and no actions are running, it checks for a cleared field and for running out of
 * swaps, switching to PreWinGameState or LoseGameState. The InputController is created fresh for a
 * new game, or handed back from PauseState so its state carries through pausing.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public class PlayingState : GameState
	{
		private readonly GameContext context;
		private readonly InputController input;
		private Transform selectionTransform;
		private float serializationTime;
		
		public PlayingState(GameContext context)
		{
			this.context = context;
			input = new InputController();
		}

		public PlayingState(GameContext context, InputController input)
		{
			this.context = context;
			this.input = input;
		}

		public override void PostInitialize() 
		{
			this.selectionTransform = MainModel.Instance.Selection.transform;
			input.SetInputState(new ResetInputState(input, context));
			serializationTime = Constants.SerializationTime;
			var m = MainModel.Instance;
			m.Menu.HideAll();
			var menu = m.Menu.GameMenu;
			menu.PanelGame.SetActive(true);
			// Each golem highlight lights up only when the stored mana reaches that golem's cost.
			menu.BlueGolemHighlight.SetActive(context.Player.CurrentGame.BlueMana >= Constants.BlueGolemMana);
			menu.LabelBlueMana.text = StringPool.GetSimpleNumber(context.Player.CurrentGame.BlueMana);
			menu.GrayGolemHighlight.SetActive(context.Player.CurrentGame.GrayMana >= Constants.GrayGolemMana);
			menu.LabelGrayMana.text = StringPool.GetSimpleNumber(context.Player.CurrentGame.GrayMana);
			UIEventListener.Get(menu.ButtonPause).onClick = OnPauseClicked;
			UIEventListener.Get(menu.ButtonBlueGolem).onClick = OnBlueGolemClicked;
			UIEventListener.Get(menu.ButtonGrayGolem).onClick = OnGrayGolemClicked;
			// Forced so the bar and stars are drawn on entry even when the rounded percentage has
			// not changed.
			UpdateMovesProgress(true);
			TutorialController.OnContinue(context);
		}

		public override void Destroy()
		{
			var menu = MainModel.Instance.Menu.GameMenu;
			UIEventListener.Get(menu.ButtonPause).onClick = null;
			UIEventListener.Get(menu.ButtonBlueGolem).onClick = null;
			UIEventListener.Get(menu.ButtonGrayGolem).onClick = null;
		}

		public override void Update(float deltaTime)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton0))
			{
				OnGrayGolemClicked(null);
			}

			if (Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				OnBlueGolemClicked(null);
			}

			if (Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				OnPauseClicked(null);
			}

			input.Update(deltaTime);
			var time = Time.time;
			context.Update(deltaTime, time);
			// Spins the marker at 100 degrees per second and pulses its scale between 0.9 and 1.0;
			// PingPong over time / 5 with length 0.1 completes one cycle per second.
			selectionTransform.localEulerAngles += new Vector3(0f, 0f, -100f * deltaTime);
			var scale = 0.9f + Mathf.PingPong(time / 5f, 0.1f);
			selectionTransform.localScale = new Vector3(scale, scale, scale);
			UpdateSerialization(deltaTime);
			UpdateMovesProgress(false);

			// Outcomes are judged only on a settled board, so a cascade still in progress cannot
			// end the level early.
			if (!context.Grid.IsReady || context.ActionsInProgress)
			{
				return;
			}

			if (CheckVictory(this.context))
			{
				MainModel.Instance.SetState(new PreWinGameState(context));
				return;
			}

			if (context.Player.CurrentGame.SwapLimit <= 0 && context.IsSwapLimited)
			{
				MainModel.Instance.SetState(new LoseGameState(context, Localization.Get("Lose Mana")));
			}
		}

		/// <summary>
		/// Returns true only when the last field is done, and has side effects: if no dynamic, back
		/// or front prop remains in any cell, it advances FieldIndex. When more fields are left, it
		/// spawns the next field's props and bumps WorldVersion. With FieldCount 3 and FieldIndex
		/// 2, clearing gives 3 &gt;= 3 and the level is won; with FieldIndex 0, the index becomes 1
		/// and new props appear.
		/// </summary>
		public static bool CheckVictory(GameContext context)
		{
			var backProps = context.Grid.BackProps;
			var frontProps = context.Grid.FrontProps;
			var dynamicProps = context.Grid.DynamicProps;
			for (var i = 0; i < dynamicProps.Length; i++)
			{
				if (dynamicProps[i] != null || backProps[i] != null || frontProps[i] != null)
				{
					return false;
				}
			}
            
			if (++context.Player.CurrentGame.FieldIndex >= context.FieldCount) // Level completed
			{
				return true;
			}

			Sounds.PlaySound("PropRespawn");
			context.GenerateProps(context.Player.CurrentGame.FieldIndex);
			context.Grid.WorldVersion++;
			return false;
		}

		public override void OnBack()
		{
			if (ignoreEvents)
			{
				return;
			}

			OnPauseClicked(null);
		}

		private void UpdateSerialization(float deltaTime)
		{
			// Counts down from Constants.SerializationTime, then saves the game, tries to load an
			// interstitial ad and restarts the countdown.
			this.serializationTime -= deltaTime;
			if (this.serializationTime > 0f)
			{
				return;
			}

			this.serializationTime = Constants.SerializationTime;
			context.SaveGame();

			MainModel.Instance.AdSupport.TryLoadInterstitial();
		}

		private void OnGrayGolemClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
			}
			context.GrayGolem.Activate();
		}

		private void OnBlueGolemClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
				
			}

			context.BlueGolem.Activate();
		}

		private void OnPauseClicked(GameObject go)
		{
			if (ignoreEvents)
			{
				return;
			}

			if (go != null)
			{
				PlayButtonSound();
			}

			this.ignoreEvents = true;
			MainModel.Instance.SetState(new PauseState(context, this.input));
		}

		private float visibleMovesProgress;

		/// <summary>
		/// Shows the remaining swaps as a rounded percentage: SwapLimit 15 of SwapCount 20 gives 75
		/// and a bar value of 0.75. Used swaps, here 5, dim a row of stars to half grey once they
		/// exceed BestSwapCount or GoodSwapCount. Unless forced, it redraws only when the rounded
		/// percentage changes.
		/// </summary>
		private void UpdateMovesProgress(bool forced)
		{
			var swapLimit = (float)context.Player.CurrentGame.SwapLimit;
			var currentProgress = Mathf.Round((swapLimit * 100f / context.SwapCount));
			if (Mathf.Approximately(currentProgress, visibleMovesProgress) && !forced)
			{
				return;
			}

			visibleMovesProgress = currentProgress;
			var menu = MainModel.Instance.Menu.GameMenu;
			menu.ProgressBarMoves.value = currentProgress / 100f;
			var swapCounter = context.SwapCount - context.Player.CurrentGame.SwapLimit;
			for (var i = 0; i < menu.StarsBest.Length; i++)
			{
				menu.StarsBest[i].color = swapCounter > context.BestSwapCount
					? new Color(0.5f, 0.5f, 0.5f, 0.5f)
					: Color.white;
			}

			for (var i = 0; i < menu.StarsGood.Length; i++)
			{
				menu.StarsGood[i].color = swapCounter > context.GoodSwapCount
					? new Color(0.5f, 0.5f, 0.5f, 0.5f)
					: Color.white;
			}
		}
	}
}
