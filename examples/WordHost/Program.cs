// Does Word's part for the add-in, with the stand-ins in stubs/: opens a document, loads the add-in
// module, shows its ribbon, presses Start and keeps the task pane open until the user closes it.
using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using SyreRex;

namespace WordHost
{
    /// <summary>
    /// Connects the add-in module to a Word application that has one blank document. It then prints
    /// the ribbon's state before and after clicking Start, so the console shows which buttons the
    /// click enabled or pressed. A failed click ends the run with exit code 1; otherwise the
    /// program returns 0 once the task pane closes, or at once if there is no pane.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms expects its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static int Main()
        {
            var word = new Microsoft.Office.Interop.Word.Application();
            word.Documents.Add();

            var module = new SyreRexModule();
            module.ConnectToHost(word);
            // Single throws unless the container holds exactly one ribbon tab.
            var tab = module.GetContainer().Components.OfType<ADXRibbonTab>().Single();
            PrintRibbon(tab);

            // Start is found as the only toggle button across all groups; Single throws if there
            // is none or more than one.
            var start = tab.Controls.SelectMany(g => g.Controls).OfType<ADXRibbonButton>().Single(b => b.ToggleButton);
            try
            {
                start.Click();
            }
            catch (Exception e)
            {
                // GetBaseException reports the innermost cause of a wrapped exception.
                Console.WriteLine($"Start stopped: {e.GetType().Name}: {e.GetBaseException().Message}");
                return 1;
            }
            PrintRibbon(tab);

            var taskPane = module.GetContainer().Components.OfType<ADXWordTaskPanesCollectionItem>().Single().CurrentTaskPaneInstance;
            if (taskPane != null)
            {
                // This blocks until the pane's form closes.
                Application.Run(taskPane);
            }
            return 0;
        }

        static void PrintRibbon(ADXRibbonTab tab)
        {
            Console.WriteLine($"[{tab.Caption}]");
            foreach (ADXRibbonControl group in tab.Controls)
            {
                Console.WriteLine($"  {group.Caption}");
                foreach (ADXRibbonButton button in group.Controls.OfType<ADXRibbonButton>())
                {
                    // Captions that span lines are printed on one line, so "New" + NewLine +
                    // "file" prints as "New file".
                    Console.WriteLine($"    {button.Caption.Replace(Environment.NewLine, " ")}{(button.Enabled ? "" : " (disabled)")}{(button.Pressed ? " (pressed)" : "")}");
                }
            }
        }
    }
}
