/*
 * Runs one golem's attack in two phases. Activate checks three things: no attack is under way, the
 * golem's mana (gray or blue, by manaType) has reached its threshold, and the grid is ready. It
 * then empties that mana, updates the menu, plays the animation and marks the grid busy. Update
 * runs every frame and waits for the animation to stop. It then frees the grid and strikes a
 * random cell, with the shape chosen by effectType. The attacking flag links the two calls, so
 * Activate does nothing while an attack is pending.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// A golem: once its mana is full, its button makes it strike a random cell. The gray golem
    /// (Warden) strikes the 3x3 around the cell, the blue one (KnightTower) its row and column.
    /// </summary>
    public class MonsterController
    {
        private readonly tk2dSpriteAnimator animator;
        private readonly EffectType effectType;
        private readonly ManaType manaType;
        private readonly GameContext context;
        /// <summary>
        /// Set by Activate and cleared by Update once the animator stops playing.
        /// </summary>
        private bool attacking;

        public MonsterController(tk2dSpriteAnimator animator, EffectType effectType, ManaType manaType, GameContext context)
        {
            this.animator = animator;
            this.effectType = effectType;
            this.manaType = manaType;
            this.context = context;
        }

        public void Update(float deltaTime)
        {
            if (!this.attacking || this.animator.Playing) return;
            this.attacking = false;
            // The grid is released before the strike, so it is no longer marked busy when the
            // strike runs.
            this.context.Grid.Ready();
            this.Strike(Rnd.Range(0, Constants.GridWidth), Rnd.Range(0, Constants.GridHeight));
        }

        public void Activate()
        {
            GameData game = this.context.Player.CurrentGame;
            bool gray = this.manaType == ManaType.Gray;
            int mana = gray ? game.GrayMana : game.BlueMana;
            if (this.attacking || mana < (gray ? Constants.GrayGolemMana : Constants.BlueGolemMana) || !this.context.Grid.IsReady) return;

            GameMenuBinding menu = MainModel.Instance.Menu.GameMenu;
            if (gray) game.GrayMana = 0;
            else game.BlueMana = 0;
            (gray ? menu.LabelGrayMana : menu.LabelBlueMana).text = StringPool.GetSimpleNumber(0);
            (gray ? menu.GrayGolemHighlight : menu.BlueGolemHighlight).SetActive(false);
            TutorialController.OnGolemButton(this.context);
            this.animator.Play();
            this.attacking = true;
            this.context.Grid.Busy();
        }

        private void Strike(int x, int y)
        {
            AnimatedSpritePool pool;
            // With no pool for this effect type, no animation is shown, but the strike still
            // happens.
            if (MainModel.Instance.MapMagicPools.TryGetValue(this.effectType, out pool))
            {
                pool.SafeActivate(MainModel.Instance.PlayField.transform.TransformPoint(GridModel.WorldPos(x, y)), Color.white);
            }
            if (this.effectType == EffectType.Warden)
            {
                ItemDestroySelectionState.NineCellsMagicEffect(this.context, x, y, false, true);
            }
            else
            {
                ItemDestroySelectionState.CrossMagicEffect(this.context, x, y, false);
            }
            this.context.SetMatchActionsProgress();
        }
    }
}
