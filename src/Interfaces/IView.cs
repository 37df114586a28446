namespace SyreRex.Interfaces
{
    /// <summary>
    /// A view that OpenViewCommand shows in its window.
    /// </summary>
    public interface IView
    {
    }
}
