/*
 * Lists the calculation files of the active document and reports every change of selection through
 * two static events. Load must be called to bind the list; it takes the active document's file
 * collection at that moment and does not follow later document switches by itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyreRex.Models;

namespace SyreRex.Views
{
    /// <summary>
    /// Lists the calculation files of the active document; its selection is the document's selected
    /// file, both ways.
    /// </summary>
    public partial class CalculationsOverviewView : UserControl
    {
        /// <summary>
        /// The events are static, so a subscriber hears from every instance of this view, and its
        /// handlers stay referenced until they are removed.
        /// </summary>
        public static event EventHandler CalculationFileSelected;
        public static event EventHandler CalculationFileDeselected;

        public CalculationsOverviewView()
        {
            InitializeComponent();
        }

        public void Load()
        {
            // With no active document the DataContext becomes null and the list shows nothing.
            DataContext = SyreRexModule.CurrentInstance.WordApplicationViewModel.ActiveDocumentViewModel?.BelnonixFiles;
        }

        private void CalculationFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection that is not a BelnonixFile, including an empty one, counts as a
            // deselection.
            if (_calculationFilesListBox.SelectedItem is BelnonixFile file)
                CalculationFileSelected?.Invoke(this, new CalculationFileSelectedEventArguments(file));
            else
                CalculationFileDeselected?.Invoke(this, EventArgs.Empty);
        }

        private void Properties_Click(object sender, RoutedEventArgs e)
        {
            if (!(_calculationFilesListBox.SelectedItem is BelnonixFile file))
                return;

            // ShowDialog is modal: the task pane waits until the properties window is closed, and
            // the window has a fixed size fitted to its content.
            new Window
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Title = "Eigenschappen " + file,
                Content = new FilePropertiesView(),
                DataContext = new FilePropertiesViewModel(file)
            }.ShowDialog();
        }
    }

    public class CalculationFileSelectedEventArguments : EventArgs
    {
        public CalculationFileSelectedEventArguments(BelnonixFile calculationFile)
        {
            CalculationFile = calculationFile;
        }

        public BelnonixFile CalculationFile { get; }
    }
}
