/*
 * Shows the item-selection dialog for a selector model and hands the chosen item to a callback.
 */
using SyreRex.Interfaces;
using SyreRex.Views;

namespace SyreRex.Commands
{
    public class OpenSelectItemCommand<TModel, TData> : OpenViewCommand<SelectItemView, TModel> where TModel: IBaseSelectorViewModel<TData>,  new()
        where TData : IIdNameData
    {
        private System.Action<TData> SelectCallback { get; set; } 
        
        public OpenSelectItemCommand(System.Action<TData> callback)
        {
            SelectCallback = callback;
        }

        public override void Execute(object parameter)
        {
            Initialize();

            // Selecting passes Model.SelectedItem to the callback and then closes the dialog.
            // Unlike the base Execute, OnExecuted is never invoked.
            DelegateCommand selectCommand = new DelegateCommand((object x) => { SelectCallback.Invoke(Model.SelectedItem); Window.Close (); });
            Model.SelectCallback = selectCommand;

            // Show window.
            Window.ShowDialog();
        }
    }
}
