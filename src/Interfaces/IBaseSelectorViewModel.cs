using System.Collections.Generic;
using System.Windows.Input;

namespace SyreRex.Interfaces
{
    /// <summary>
    /// The model of a window in which the user picks one of its items; SelectCallback confirms the pick.
    /// </summary>
    public interface IBaseSelectorViewModel<TData> : IModel
    {
        IEnumerable<TData> Items { get; }
        TData SelectedItem { get; set; }
        ICommand SelectCallback { get; set; }
    }
}
