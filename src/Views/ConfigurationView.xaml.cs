/*
 * Code-behind for a configuration panel: its buttons pass browsing and saving to the
 * ApplicationConfigurationViewModel found in DataContext, then close the hosting Window.
 */
using System.Windows;
using System.Windows.Controls;
using SyreRex.Models;

namespace SyreRex.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : UserControl
    {

        public ConfigurationView()
        {
            InitializeComponent();
        }

        private void Browse(object sender, RoutedEventArgs e)
        {
            // Does nothing when DataContext is not an ApplicationConfigurationViewModel, because
            // the cast then yields null.
            GetApplicationConfiguration(DataContext)?.OpenFileDialog();
        }

        private static ApplicationConfigurationViewModel GetApplicationConfiguration(object datacontext)
        {
            return datacontext as ApplicationConfigurationViewModel;
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            GetApplicationConfiguration(DataContext)?.SaveConfiguration();
            // Runs even when no view model is present, and only closes something if this control
            // is the direct content of a Window.
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close()
        {
            (Parent as Window)?.Close();
        }
    }
}
