using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SyreRex.Infrastructural
{
    /// <summary>
    /// Word has no after-save event. This handler takes the save over from Word's before-save event,
    /// saves the document itself (through Word's Save As dialog where Word asks a name; an automatic
    /// save is left to Word) and raises its after-save event once the save has finished:
    /// AfterUiSaveEvent for a save the user made, AfterSaveEvent for a save made by code while one of
    /// these events is being handled, so such a save does not start the handler over.
    /// </summary>
    public class WordSaveHandler
    {
        public delegate void AfterSaveDelegate(Document doc, bool isClosed);

        readonly Application _application;
        bool _saving;
        bool _handling;

        public WordSaveHandler(Application application)
        {
            _application = application;
            _application.DocumentBeforeSave += DocumentBeforeSave;
        }

        public event AfterSaveDelegate AfterUiSaveEvent;

        public event AfterSaveDelegate AfterSaveEvent;

        /// <summary>
        /// Raised for an automatic save (AutoRecover, or the recovery copy of a document closed
        /// unsaved), which this handler neither cancels nor makes: Word makes it once this has run.
        /// </summary>
        public event AfterSaveDelegate AfterAutoSaveEvent;

        void DocumentBeforeSave(Document doc, ref bool saveAsUI, ref bool cancel)
        {
            // The save this handler makes itself, or one that another handler cancelled, passes.
            if (_saving || cancel)
            {
                return;
            }

            if (doc.IsInAutosave)
            {
                AfterAutoSaveEvent?.Invoke(doc, IsClosed(doc));
                return;
            }

            cancel = true;
            bool byCode = _handling;
            _saving = true;
            try
            {
                // A save for which Word asks a name goes through its Save As dialog; a cancelled
                // dialog (anything but -1, OK) saved nothing and raises no event.
                if (saveAsUI)
                {
                    if (_application.Dialogs[WdWordDialog.wdDialogFileSaveAs].Show() != -1)
                    {
                        return;
                    }
                }
                else
                {
                    doc.Save();
                }
            }
            finally
            {
                _saving = false;
            }

            bool isClosed = IsClosed(doc);
            _handling = true;
            try
            {
                (byCode ? AfterSaveEvent : AfterUiSaveEvent)?.Invoke(doc, isClosed);
            }
            finally
            {
                _handling = byCode;
            }
        }

        bool IsClosed(Document doc) => !_application.Documents.OfType<Document>().Contains(doc);
    }
}
