using System.Windows.Controls;
using SyreRex.Interfaces;

namespace SyreRex.Views
{
    /// <summary>
    /// Interaction logic for NewCalculationView.xaml
    /// </summary>
    public partial class NewCalculationView : UserControl, IView
    {
        public NewCalculationView()
        {
            InitializeComponent();
            // Puts the caret in the name box once the view is shown, so the user can type the
            // calculation name at once.
            Loaded += (sender, e) => this.txtName.Focus();
        }
    }
}
