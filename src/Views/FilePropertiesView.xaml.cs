using System.Windows;
using System.Windows.Controls;
using SyreRex.Models;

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

        /// <summary>
        /// Lets the user point the file at its new location when it was moved.
        /// </summary>
        private void Browse(object sender, RoutedEventArgs e)
        {
            (DataContext as FilePropertiesViewModel)?.OpenFileDialog();
        }
    }
}
