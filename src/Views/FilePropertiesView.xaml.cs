using System.Windows.Controls;

namespace SyreRex.Views
{
    /// <summary>
    /// Interaction logic for FilePropertiesView.xaml
    /// </summary>
    public partial class FilePropertiesView : UserControl
    {
        /// <summary>
        /// All fields are read-only; values come from bindings or code outside this view.
        /// </summary>
        public FilePropertiesView()
        {
            InitializeComponent();
        }
    }
}
