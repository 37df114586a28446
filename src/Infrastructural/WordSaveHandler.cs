using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SyreRex.Infrastructural
{
    /// <summary>
    /// Word has no after-save event. This handler takes the save over from Word's before-save event,
    /// saves the document itself and raises its after-save event once the save has finished:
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
        /// Raised only where Word tells an automatic save apart, which its before-save event does not.
        /// </summary>
        public event AfterSaveDelegate AfterAutoSaveEvent;

        void DocumentBeforeSave(Document doc, ref bool saveAsUI, ref bool cancel)
        {
            // The save this handler makes itself, or one that another handler cancelled, passes.
            if (_saving || cancel)
            {
                return;
            }

            cancel = true;
            bool byCode = _handling;
            _saving = true;
            try
            {
                doc.Save();
            }
            finally
            {
                _saving = false;
            }

            bool isClosed = !_application.Documents.OfType<Document>().Contains(doc);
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
    }
}
