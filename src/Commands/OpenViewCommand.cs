using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreRex.Interfaces;

namespace SyreRex.Commands
{
    /// <summary>
    /// Opens a view in a modal, fixed-size window with a fresh model as its DataContext.
    /// </summary>
    public class OpenViewCommand<TView, TModel> : ICommand where TView : UserControl, IView, new()
                                                              where TModel : IModel, new()
    {
        public Action OnExecuted { get; set; }

        #region Protected Properties

        protected Window Window { get; set; }
        protected TModel Model { get; set; }
        protected string Title { get; set; }

        #endregion

        #region Methods

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// Blocks until the window closes; OnExecuted runs only afterwards, however the window was
        /// closed.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            Initialize();

            // Show window.
            Window.ShowDialog();
            OnExecuted?.Invoke();
        }

        /// <summary>
        /// Overrides must call the base first, because it creates the Window and the Model they
        /// use.
        /// </summary>
        protected virtual void Initialize()
        {
            // Create window.
            Window = new Window();

            // Set title, if set.
            if (!string.IsNullOrEmpty(Title))
                Window.Title = Title;

            // Create view and model.
            TView view = new TView();
            // The model is initialised before it becomes the DataContext, so bindings see its
            // ready state.
            Model = new TModel();
            Model.Initialize();

            // Create binding between view and model.
            view.DataContext = Model;

            // Set the view as content of the window.
            Window.Content = view;

            // Size the window to the content.
            Window.SizeToContent = SizeToContent.WidthAndHeight;

            // Center window on the screen and make sure it cannot be resized.
            Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Window.ResizeMode = ResizeMode.NoResize;
        }

        #endregion



        #region ICommand Members

        /// <summary>
        /// Always enabled; CanExecuteChanged is never raised.
        /// </summary>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
