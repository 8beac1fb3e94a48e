namespace Assets.Scripts.Model
{
    /// <summary>
    /// Something on the board that is updated from GridModel.UpdateList until it removes itself.
    /// </summary>
    public interface IUpdateItem
    {
        void Update(float deltaTime);

        void Cleanup();
    }
}
