using System.Windows.Controls;
using SyreRex.Interfaces;

namespace SyreRex.Views
{
    /// <summary>
    /// Shows a selector model's items by name; OK confirms the selected one.
    /// </summary>
    public partial class SelectItemView : UserControl, IView
    {
        public SelectItemView()
        {
            InitializeComponent();
        }
    }
}
