/*
 * Drives one animated cell prop, such as a spider, through a small state machine. Respawn fades
 * the prop in, then it goes Idle; Explode and Block switch to their own states. A state that needs
 * per-frame ticks adds the controller to Grid.UpdateList, and UnlinkFromUpdates removes it. The
 * view is taken from DynamicPropPool on construction and is returned by Cleanup, which also clears
 * the grid slot and sets state to null so all later calls do nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class DynamicPropController : IUpdateItem
    {
        public readonly PropType PropType;
        public readonly GameContext Context;
        public DynamicPropView View;
        public readonly int X;
        public readonly int Y;

        /// <summary>
        /// Handle into Grid.UpdateList. It is non-null only while the controller is registered, and
        /// each registering state first requires the previous one to have unlinked.
        /// </summary>
        private LinkedListNode<IUpdateItem> node;
        /// <summary>
        /// Internal so GameContext.SafeChecks can log the state type of a leftover controller.
        /// </summary>
        internal State state;

        public DynamicPropController(int x, int y, PropType propType, GameContext context)
        {
            this.X = x;
            this.Y = y;
            this.PropType = propType;
            this.Context = context;
            this.View = MainModel.Instance.DynamicPropPool.Pop();
            this.View.GameObject.SetActive(true);
            this.View.Transform.localPosition = GridModel.WorldPos(this.X, this.Y) + ItemController.PropPosition(PropType);
            this.state = new RespawnState(this);
        }

        public void Update(float deltaTime)
        {
            if (this.state != null) this.state.Update(deltaTime);
        }

        public void Cleanup()
        {
            if (this.View != null)
            {
                this.View.GameObject.SetActive(false);
                MainModel.Instance.DynamicPropPool.Push(this.View);
                this.View = null;
            }
            // The slot is cleared only if it still holds this controller, because ExplodeState has
            // already nulled it and a newer prop may now occupy the cell.
            if (ReferenceEquals(this.Context.Grid.DynamicProps[this.Y * Constants.GridWidth + this.X], this))
                this.Context.Grid.DynamicProps[this.Y * Constants.GridWidth + this.X] = null;
            // GameContext walks the update list with a saved next node, so unlinking from inside
            // Update does not break its loop.
            this.UnlinkFromUpdates();
            this.state = null;
        }

        public void Explode()
        {
            if (this.state != null) this.state.Explode();
        }

        public void Block()
        {
            if (this.state != null) this.state.Block();
        }

        private void UnlinkFromUpdates()
        {
            if (this.node == null) return;
            this.Context.Grid.UpdateList.Remove(this.node);
            this.node = null;
        }

        internal abstract class State
        {
            protected readonly DynamicPropController controller;
            public abstract void Update(float deltaTime);
            public abstract void Explode();
            public abstract void Block();

            protected State(DynamicPropController controller)
            {
                this.controller = controller;
            }

        }
        /// <summary>
        /// The only state entered on construction. It starts at zero alpha and registers for ticks.
        /// </summary>
        private class RespawnState : State
        {
            private readonly Color startColor;
            private readonly Color targetColor;
            private float respawnTime = Constants.PropRespawnTime;

            public RespawnState(DynamicPropController controller)
                : base(controller)
            {
                GameStyleItem gameStyle = controller.Context.MapPropStyles[controller.PropType];
                controller.View.SpriteAnimator.Play(gameStyle.AnimationIdle);
                controller.View.MainSprite.scale = new Vector3(gameStyle.Scale, gameStyle.Scale, gameStyle.Scale);
                this.startColor = gameStyle.Color;
                this.startColor.a = 0f;
                this.targetColor = gameStyle.Color;
                controller.View.MainSprite.color = this.startColor;
                controller.node = controller.Context.Grid.UpdateList.AddLast(controller);
            }

            public override void Update(float deltaTime)
            {
                this.respawnTime -= deltaTime;
                // Lerps from target toward start by the remaining fraction. Example: with 0.25 of
                // 0.5 seconds left, the ratio is 0.5, so alpha is halfway.
                this.controller.View.MainSprite.color = Color.Lerp(this.targetColor, this.startColor, this.respawnTime / Constants.PropRespawnTime);
                if (this.respawnTime > 0) return;
                // Snaps to the exact colour, because the last frame's ratio can fall below zero.
                this.controller.View.MainSprite.color = this.targetColor;
                this.controller.UnlinkFromUpdates();
                this.controller.state = new IdleState(this.controller);
            }

            public override void Explode()
            {
                // Unlinks before ExplodeState registers again, so the controller never holds two
                // nodes in the list.
                this.controller.UnlinkFromUpdates();
                this.controller.View.MainSprite.color = this.targetColor;
                this.controller.state = new ExplodeState(this.controller);
            }

            public override void Block()
            {
                this.controller.UnlinkFromUpdates();
                this.controller.View.MainSprite.color = this.targetColor;
                this.controller.state = new BlockState(this.controller);
            }
        }
        /// <summary>
        /// Idle receives no ticks, so its Explode and Block do not need to unlink first.
        /// </summary>
        private class IdleState : State
        {
            public IdleState(DynamicPropController controller)
                : base(controller)
            {
                GameStyleItem gameStyle = controller.Context.MapPropStyles[controller.PropType];
                controller.View.SpriteAnimator.Play(gameStyle.AnimationIdle);
                controller.View.MainSprite.color = gameStyle.Color;
            }

            public override void Update(float deltaTime)
            {
            }

            public override void Explode()
            {
                this.controller.state = new ExplodeState(this.controller);
            }

            public override void Block()
            {
                this.controller.state = new BlockState(this.controller);
            }
        }
        private class ExplodeState : State
        {
            private float explodeDelay;
            private readonly Color startColor;
            private readonly Color endColor;

            public ExplodeState(DynamicPropController controller)
                : base(controller)
            {
                GameStyleItem gameStyle = controller.Context.MapPropStyles[controller.PropType];
                controller.View.SpriteAnimator.Play(gameStyle.AnimationExplode);
                // Total fade time of 2.5 seconds. It must match the divisor in Update, or the fade
                // will start partly transparent or end early.
                this.explodeDelay = 2f + 0.5f;
                controller.node = controller.Context.Grid.UpdateList.AddLast(controller);
                // Frees the grid cell at once, so the cell reads as empty while the explosion
                // still plays.
                controller.Context.Grid.DynamicProps[controller.Y * Constants.GridWidth + controller.X] = null;
                this.startColor = controller.View.MainSprite.color;
                this.endColor = this.startColor;
                this.endColor.a = 0f;
                Sounds.PlaySound(gameStyle.SoundExplode);
            }

            public override void Update(float deltaTime)
            {
                // The fade only starts once the explode animation has finished.
                if (this.controller.View.SpriteAnimator.Playing) return;
                this.explodeDelay -= deltaTime;
                this.controller.View.MainSprite.color = Color.Lerp(this.endColor, this.startColor, this.explodeDelay / 2.5f);
                if (this.explodeDelay > 0) return;
                this.controller.Cleanup();
            }

            /// <summary>
            /// Repeat Explode or Block requests are ignored while exploding, so the fade runs to
            /// Cleanup.
            /// </summary>
            public override void Explode() { }
            public override void Block() { }
        }
        private class BlockState : State
        {
            public BlockState(DynamicPropController controller)
                : base(controller)
            {
                GameStyleItem gameStyle = controller.Context.MapPropStyles[controller.PropType];
                controller.View.SpriteAnimator.Play(gameStyle.AnimationBlock);
                controller.node = controller.Context.Grid.UpdateList.AddLast(controller);
                Sounds.PlaySound(gameStyle.SoundBlock);
            }

            public override void Update(float deltaTime)
            {
                // Returns to Idle and leaves the update list as soon as the block animation ends.
                if (this.controller.View.SpriteAnimator.Playing) return;
                this.controller.UnlinkFromUpdates();
                this.controller.state = new IdleState(this.controller);
            }

            public override void Explode() { }
            public override void Block() { }
        }
    }
}
