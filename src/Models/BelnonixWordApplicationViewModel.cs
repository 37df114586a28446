/*
 * Tracks the Word application and one view model per document, matching documents to view models
 * by full name. The constructor creates view models for the documents open at that moment.
 * ActiveDocumentViewModel finds the model for the active document. The removal methods drop models
 * whose documents are closing or gone and release their COM document references. The class also
 * holds the RTF import service and the configuration view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;

using SyreRex.Services;
using System.Windows.Media;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;
using Color = System.Windows.Media.Color;
using System.Windows;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SyreRex.Models
{
    public class BelnonixWordApplicationViewModel
    {
        private Word._Application _wordApplication;
        private readonly Collection<BelnonixWordDocumentViewModel> _wordDocumentViewModels;
        private RtfImportService _rtfImportService;
        private ApplicationConfigurationViewModel _applicationConfigurationViewModel;

        internal BelnonixWordApplicationViewModel(Word._Application wordapplication)
        {
            _wordApplication = wordapplication;
            _wordDocumentViewModels = new Collection<BelnonixWordDocumentViewModel>();

            InitializeServices();

            
            // OfType casts the COM Documents enumeration. Only documents open at this moment get
            // view models here.
            foreach (Word.Document document in _wordApplication.Documents.OfType<Word.Document>())
            {
                _wordDocumentViewModels.Add(new BelnonixWordDocumentViewModel(document));
            }

            _applicationConfigurationViewModel = new ApplicationConfigurationViewModel(SyreRexModule.GetSettings());

        }

        #region Services
        private void InitializeServices()
        {
            _rtfImportService = new RtfImportService(this);
            ApplicationsService.Reset();
        }

        public RtfImportService RtfImportService => _rtfImportService;


        #endregion

        public Word._Application WordApplication
        {
            get { return _wordApplication; }
        }
        public Collection<BelnonixWordDocumentViewModel> WordDocumentViewModels
        {
            get { return _wordDocumentViewModels; }
        }

        public BelnonixWordDocumentViewModel ActiveDocumentViewModel
        {
            get
            {
                // Word raises an error when ActiveDocument is read with no documents open, so the
                // count check must come first.
                if (_wordApplication.Documents.Count == 0 || _wordDocumentViewModels.Count == 0)
                {
                    return null;
                }

                Word.Document activeWordDocument = _wordApplication.ActiveDocument;
                // Returns null when the active document has no view model. The view model's Name
                // is compared with the document's FullName.
                return _wordDocumentViewModels.FirstOrDefault(x => x.Name == activeWordDocument.FullName);
            }
        }

        public ApplicationConfigurationViewModel ApplicationConfigurationViewModel
        {
            get { return _applicationConfigurationViewModel; }
            set { _applicationConfigurationViewModel = value; }
        }
        public void RemoveClosingDocumentViewModels(Word.Document document)
        {
            // The closing document is matched by full name; a document without a view model is
            // ignored.
            BelnonixWordDocumentViewModel documentviewmodel = _wordDocumentViewModels.FirstOrDefault(d => d.Name == document.FullName);

			if (documentviewmodel != null)
			{
                
				// Releases the files' bookmark and variable COM references before the view model
				// is dropped and its Document is released.
				documentviewmodel.BelnonixFiles.Clear();

				_wordDocumentViewModels.Remove(documentviewmodel);

				// After this release, the view model's Document must not be used again.
				Marshal.ReleaseComObject(documentviewmodel.Document);
			}
            

		}

        public void RemoveUnusedDocumentViewModels()
        {
            // The sequence is lazy, so each FirstOrDefault below enumerates Word's Documents
            // collection again.
            System.Collections.Generic.IEnumerable<Word.Document> openedWordDocuments = _wordApplication.Documents.OfType<Word.Document>();
            // Removal is deferred to a separate list, because removing from a Collection while a
            // foreach runs over it throws InvalidOperationException.
            System.Collections.Generic.List<BelnonixWordDocumentViewModel> documentToRemove = new System.Collections.Generic.List<BelnonixWordDocumentViewModel>();

            foreach (BelnonixWordDocumentViewModel documentViewModel in _wordDocumentViewModels)
            {
                Word.Document document = openedWordDocuments?.FirstOrDefault(d => d.FullName == documentViewModel.Name);

                if (document == null)
                {
                    documentToRemove.Add(documentViewModel);
                }
            }

            // Only each view model's Document reference is released on this path; its files'
            // bookmark and variable references are not released here.
            documentToRemove.ForEach(d =>
            {
                _wordDocumentViewModels.Remove(d);
                Marshal.ReleaseComObject(d.Document);
            });
        }


    }
}
