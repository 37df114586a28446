namespace SyreRex.Interfaces
{
    /// <summary>
    /// A view's model; OpenViewCommand initialises it before the view binds to it.
    /// </summary>
    public interface IModel
    {
        void Initialize();
    }
}
