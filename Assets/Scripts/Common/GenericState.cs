namespace Assets.Scripts.Common
{
    /// <summary>
    /// A state of the game, of the input or of a board item.
    /// </summary>
    public abstract class GenericState
    {
        public virtual void Initialize()
        {
        }

        public virtual void PostInitialize()
        {
        }

        public virtual void Update(float deltaTime)
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// The new state is initialized before the old one is destroyed; in PostInitialize it is already the current state and may switch again.
        /// </summary>
        public static void SwitchState<T>(ref T state, T newState) where T : GenericState
        {
            newState.Initialize();
            if (state != null)
            {
                state.Destroy();
            }

            state = newState;
            newState.PostInitialize();
        }
    }
}
