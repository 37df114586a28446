/*
 * Offers the list from StylesService for selection. Items stays null until Initialize runs. Only
 * SelectCallback raises a change notification; Items and SelectedItem raise none.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRex.DataObjects;
using SyreRex.Infrastructural;
using SyreRex.Interfaces;
using SyreRex.Services;

namespace SyreRex.Models
{
    /// <summary>
    /// Lets the user pick one of StylesService's styles for a header.
    /// </summary>
    public class StyleSelectorViewModel : PropertyChangedBase, IBaseSelectorViewModel<StyleData>
    {
        ICommand _selectCallback;

        public IEnumerable<StyleData> Items { get; private set; }

        public StyleData SelectedItem { get; set; }

        public ICommand SelectCallback
        {
            get { return _selectCallback; }
            set
            {
                _selectCallback = value;
                NotifyOfPropertyChange(nameof(SelectCallback));
            }
        }

        public void Initialize()
        {
            Items = StylesService.GetList();
        }
    }
}
