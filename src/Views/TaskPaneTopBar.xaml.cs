/*
 * Drives the task pane's top bar: it lists the installed applications for a new calculation and
 * forwards each button to the active document's view model. It also enables the buttons as the
 * file selection and file count change. Load must be called after construction to subscribe to
 * selection events and to hook the current document's file list.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyreRex.DataObjects;
using SyreRex.Services;
using SyreRex.Models;
using SyreRex.Properties;

namespace SyreRex.Views
{
    public partial class TaskPaneTopBar : UserControl
    {
        public CalculationsOverviewView calculationsOverviewView = null;

        public TaskPaneTopBar()
        {
            InitializeComponent();

            // Each image is decoded from a bitmap resource through GetImageFromPng, which disposes
            // the bitmap it receives.
            _imageEdit.Source = GetImageFromPng(Properties.Resources.edit);
            _imageDelete.Source = GetImageFromPng(Properties.Resources.delete);

            _imageShowBeginning.Source = GetImageFromPng(Properties.Resources.ShowBeginning);
            _imageShowEnd.Source = GetImageFromPng(Properties.Resources.ShowEnd);

            _imageAddHeader.Source = GetImageFromPng(Properties.Resources.KopToevoegen);
            _imageRefresh.Source = GetImageFromPng(Properties.Resources.Refresh);
            _imageRefreshAll.Source = GetImageFromPng(Properties.Resources.SynchronizeAll);

            // Only installed applications are listed, and the list is filled once, here in the
            // constructor.
            foreach (ApplicationData ad in ApplicationsService.GetBelnonixApplications())
            {
                if (ad.IsInstalled)
                    comboBoxNieuwBerekening.Items.Add(ad);
            }

            // All file buttons start disabled. The selection handlers enable them, and Refresh
            // enables refresh-all when files exist.
            buttonBewerken.IsEnabled = false;
            buttonVerwijderen.IsEnabled = false;

            buttonToonBegin.IsEnabled = false;
            buttonToonEind.IsEnabled = false;

            buttonAddHeader.IsEnabled = false;
            buttonRefresh.IsEnabled = false;
            buttonRefreshAll.IsEnabled = false;
        }

        public void Load()
        {
            Refresh();
            // These are static events, so each call to Load adds one more pair of handlers.
            CalculationsOverviewView.CalculationFileSelected += CalculationsOverviewView_CalculationFileSelected;
            CalculationsOverviewView.CalculationFileDeselected += CalculationsOverviewView_CalculationFileDeselected;
        }

        internal void Refresh()
        {
            if (GetActiveDocumentViewModel() != null)
            {
                buttonRefreshAll.IsEnabled = GetActiveDocumentViewModel().BelnonixFiles.CalculationFiles.Count > 0;
                // Refresh-all follows the list hooked here: it is enabled exactly when that list
                // holds at least one file.
                GetActiveDocumentViewModel().BelnonixFiles.CalculationFiles.CollectionChanged += CalculationFiles_CollectionChanged;
            }
        }

        private void CalculationFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<BelnonixFile> fileList = sender as System.Collections.ObjectModel.ObservableCollection<BelnonixFile>;
            // A sender of another type gives null, and null > 0 is false, so the button is
            // disabled. Removing the only file, for example, gives Count 0 and also disables it.
            buttonRefreshAll.IsEnabled = fileList?.Count > 0;
        }

        private void CalculationsOverviewView_CalculationFileDeselected(object sender, System.EventArgs e)
        {
            buttonBewerken.IsEnabled = false;
            buttonVerwijderen.IsEnabled = false;
            buttonToonBegin.IsEnabled = false;
            buttonToonEind.IsEnabled = false;
            buttonRefresh.IsEnabled = false;
            buttonAddHeader.IsEnabled = false;
        }

        private void CalculationsOverviewView_CalculationFileSelected(object sender, System.EventArgs e)
        {
            // Only events carrying CalculationFileSelectedEventArguments enable the buttons; other
            // arguments leave them as they are.
            if (e is CalculationFileSelectedEventArguments)
            {
                buttonBewerken.IsEnabled = true;
                buttonVerwijderen.IsEnabled = true;
                buttonToonBegin.IsEnabled = true;
                buttonToonEind.IsEnabled = true;
                buttonRefresh.IsEnabled = true;
                buttonAddHeader.IsEnabled = true;
            }
        }

        /// <summary>
        /// The bitmap is disposed after saving, so a caller must pass one it no longer needs.
        /// </summary>
        private static ImageSource GetImageFromPng(System.Drawing.Bitmap bmp)
        {

            ImageSource imageSource = null;
            using (bmp)
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                imageSource = System.Windows.Media.Imaging.BitmapFrame.Create(ms);
            }

            return imageSource;
        }




        private static BelnonixWordDocumentViewModel GetActiveDocumentViewModel()
        {
            return GetWordApplicationViewModel().ActiveDocumentViewModel;
        }

        private static BelnonixWordApplicationViewModel GetWordApplicationViewModel()
        {
            return SyreRexModule.CurrentInstance.WordApplicationViewModel;
        }

        /// <summary>
        /// The sender is the drop-down Popup, and its TemplatedParent is the combo box whose
        /// selection is read.
        /// </summary>
        private void comboBoxNieuwBerekening_DropDownClosed(object sender, System.EventArgs e)
        {

            // A choice is cleared once read, so closing the list without choosing leaves
            // SelectedValue null, and nothing starts.
            ApplicationData request = (((sender as System.Windows.Controls.Primitives.Popup)?.TemplatedParent as ComboBox)?.SelectedValue as ApplicationData);
            if (request is null)
                return;
            comboBoxNieuwBerekening.SelectedItem = null;

            // Readiness is checked on the first application in a freshly fetched list with an
            // equal extension, not on the combo box item itself.
            ApplicationData applicationData = ApplicationsService
                .GetBelnonixApplications()
                .FirstOrDefault(ApplicationsService.ApplicationWithEqualFileExtension(request.Extension));

            // Comparing with true treats a missing match like an application that is not ready, so
            // nothing starts in either case.
            if (applicationData?.IsReadyToStart() == true)
                GetActiveDocumentViewModel()?.Start(applicationData);
        }

        private void buttonBewerken_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.EditSelectedFile();
        }

        private void buttonVerwijderen_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.DeleteSelectedFile();
        }

        private void buttonToonBegin_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.ShowBeginningSelectedFile();
        }

        private void buttonToonEind_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.ShowEndSelectedFile();
        }

        private void ButtonAddheader_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.TryAddHeaderAboveSelectedFile();
        }
        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            GetActiveDocumentViewModel()?.TryRefreshSelectedFile();
        }

        private void ButtonRefreshAll_Click(object sender, RoutedEventArgs e)
        {
            // Acts on every file, not only the selected one, which is why this button is enabled
            // by file count rather than by selection.
            GetActiveDocumentViewModel()?.RefreshAllFiles();
        }
    }
}
