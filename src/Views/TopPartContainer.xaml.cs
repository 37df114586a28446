using System.Windows.Controls;

namespace SyreRex.Views
{
    /// <summary>
    /// The top part of the task pane: the buttons above the list of calculation files.
    /// </summary>
    public partial class TopPartContainer : UserControl
    {
        public TopPartContainer()
        {
            InitializeComponent();
            _taskPaneTopBar.calculationsOverviewView = _calculationsOverviewView;
        }

        public void Load()
        {
            _taskPaneTopBar.Load();
            _calculationsOverviewView.Load();
        }
    }
}
