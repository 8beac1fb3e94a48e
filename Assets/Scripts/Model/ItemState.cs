using Assets.Scripts.Common;

namespace Assets.Scripts.Model
{
    public abstract class ItemState : GenericState
    {
        protected readonly ItemController controller;

        protected ItemState(ItemController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// A busy item is neither matched nor moved by the player.
        /// </summary>
        public virtual bool IsBusy { get { return false; } }

        /// <summary>
        /// Whether the item is written into a saved game.
        /// </summary>
        public abstract bool IsSerializable { get; }
    }
}
