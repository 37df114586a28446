/*
 * Lets the user drop a file onto the canvas to add it to the active document. Entering a drag
 * shows a highlight rectangle, and leaving or dropping hides it again. The drop hands the file
 * name to the active document view model, which is reached through the module's current Word
 * application view model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SyreRex.Models;
using SyreRex.Properties;

namespace SyreRex.Views
{
    public partial class DragCanvasView : UserControl
    {
        /// <summary>
        /// Set while a drop is being handled, so that a drop arriving in the meantime is ignored.
        /// </summary>
        private bool _drag = false;

        public DragCanvasView()
        {
            this.InitializeComponent();
            this.AllowDrop = true;
            this.DragEnter += DragCanvasView_DragEnter;
            this.DragLeave += DragCanvasView_DragLeave;
            this.Drop += DragCanvasView_Drop;
        }

        private static BelnonixWordApplicationViewModel GetWordApplicationViewModel()
        {
            return SyreRexModule.CurrentInstance.WordApplicationViewModel;
        }



        private void DragCanvasView_DragLeave(object sender, DragEventArgs e)
        {
            SetBackToOriginalBrushes();
        }

        private void DragCanvasView_DragEnter(object sender, DragEventArgs e)
        {
            _rectDragCanvas1.Visibility = Visibility.Visible;
        }

        private void SetBackToOriginalBrushes()
        {
            // Invoking through the rectangle's Dispatcher runs the visibility change on the thread
            // that owns the rectangle.
            _rectDragCanvas1.Dispatcher.Invoke(() => _rectDragCanvas1.Visibility = Visibility.Hidden);
        }

        private void DragCanvasView_Drop(object sender, DragEventArgs e)
        {
            if (_drag) return;
            _drag = true;

            // Only the first dropped file is used; a drop without a "FileNameW" payload, such as
            // text, gives no name and links nothing.
            string fileName = (e.Data.GetData("FileNameW") as string[])?.FirstOrDefault();

            // With no active document nothing is added, but the highlight is still hidden below.
            if (fileName != null)
                GetWordApplicationViewModel().ActiveDocumentViewModel?.AddFile(fileName);

            _drag = false;
            SetBackToOriginalBrushes();
        }
    }
}
