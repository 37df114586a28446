/*
 * Wraps one Word document with its linked calculation files and the add-in versions stored in its
 * document variables. The constructor builds the file collection and, for a document the build
 * service recognises as an add-in document, rebuilds its contents before returning. Version and
 * FirstVersion live in Document.Variables: the store methods write there and the retrieve methods
 * read them back, so a later view model on the same document sees what an earlier one stored. File
 * actions work on BelnonixFiles and its SelectedItem, and every text import goes through the RTF
 * import service of the module's current instance, which must exist before those calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using SyreRex.Commands;
using SyreRex.DataObjects;
using SyreRex.Services;

namespace SyreRex.Models
{
    /// <summary>
    /// One open Word document, the calculation files linked into it and the add-in versions it records.
    /// </summary>
    public class BelnonixWordDocumentViewModel
    {
        /// <summary>
        /// Reads go through this wrapper in RetrieveVersion, while the store methods write to
        /// Document.Variables directly.
        /// </summary>
        readonly BelnonixVariableCollection _variables;

        public BelnonixWordDocumentViewModel(Document document)
        {
            Document = document;
            Name = document.FullName;
            _variables = new BelnonixVariableCollection(document.Variables);
            // The collection is created before the build service runs, so BuildDocument can fill
            // it; any other document starts with an empty collection.
            BelnonixFiles = new BelnonixFileCollection(this);

            var buildService = new BelnonixWordDocumentViewModelBuildService(this);
            if (buildService.IsWordAddInDocument())
            {
                buildService.BuildDocument();
            }
        }

        public Document Document { get; }

        /// <summary>
        /// The full name the document is tracked under; the module sets it again after a save.
        /// </summary>
        public string Name { get; set; }

        public string FullName => Document.FullName;

        /// <summary>
        /// True once the document is saved to disk and so has a folder for its calculation files.
        /// </summary>
        public bool Saved => !string.IsNullOrEmpty(Document.Path);

        public string ProjectName => Path.GetFileNameWithoutExtension(Document.FullName);

        public BelnonixFileCollection BelnonixFiles { get; }

        public string Version { get; set; }

        public string FirstVersion { get; private set; }

        public bool ContainsTemporaryFiles => BelnonixFiles.ContainsTemporaryFiles;

        static string RunningVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Taken from SyreRexModule.CurrentInstance on each use, so AddFile and the refresh methods
        /// need a running module with its application view model.
        /// </summary>
        static RtfImportService RtfImportService => SyreRexModule.CurrentInstance.WordApplicationViewModel.RtfImportService;

        #region Versions

        public void StoreVersion()
        {
            // An existing variable is updated rather than added again, so calling this twice still
            // leaves one Version variable.
            Version = RunningVersion;
            Variable stored = GetVariable(Consts.Version);
            if (stored == null)
            {
                Document.Variables.Add(Consts.Version, Version);
            }
            else
            {
                stored.Value = Version;
            }
        }

        public void RetrieveVersion()
        {
            // Keeps the current Version when the document stores none.
            Version = _variables.GetVersion() ?? Version;
        }

        public void StoreFirstVersion()
        {
            StoreFirstVersion(RunningVersion);
        }

        public void StoreFirstVersion(string version)
        {
            // Never overwrites: when a first version is already stored, nothing is written and the
            // FirstVersion property stays as it was until RetrieveFirstVersion reads the stored
            // value.
            if (GetVariable(Consts.FirstVersion) == null)
            {
                Document.Variables.Add(Consts.FirstVersion, version);
                FirstVersion = version;
            }
        }

        public void RetrieveFirstVersion()
        {
            FirstVersion = GetVariable(Consts.FirstVersion)?.Value;
        }

        Variable GetVariable(string name)
        {
            // Exact, case-sensitive name match over all variables; gives null when none matches.
            return Document.Variables.Cast<Variable>().FirstOrDefault(v => v.Name == name);
        }

        #endregion

        public void TryConvertLegacyDocuments()
        {
            var conversionService = new TechnodeskFileConversionService(this);
            if (conversionService.IsTechnodeskFile())
            {
                conversionService.Convert();
            }
        }

        public void Start(ApplicationData application)
        {
            new BelnonixFileCreationService(this).Start(application);
        }

        /// <summary>
        /// Links a dropped calculation file: its program's output goes in at the Word selection.
        /// </summary>
        public void AddFile(string filePath)
        {
            BelnonixFile file = BelnonixFile.Create(filePath);
            // A path Create does not accept gives null; a file already linked is skipped, so its
            // text is not imported a second time.
            if (file == null || BelnonixFiles.Contains(file))
            {
                return;
            }

            // The import runs before the file is added, so a failing import leaves the file
            // unlinked.
            RtfImportService.ImportFileAsRtf(file);
            BelnonixFiles.Add(file);
        }

        #region Selected file

        public void EditSelectedFile()
        {
            BelnonixFiles.SelectedItem?.Start();
        }

        public void DeleteSelectedFile()
        {
            BelnonixFile file = BelnonixFiles.SelectedItem;
            if (file == null)
            {
                return;
            }

            BelnonixFiles.Remove(file);
            // The selection is cleared, so the next selected-file action finds nothing until the
            // user picks again.
            BelnonixFiles.SelectedItem = null;
        }

        public void ShowBeginningSelectedFile()
        {
            BelnonixFile file = BelnonixFiles.SelectedItem;
            // With no selected file both steps are skipped; a file without a bookmark still gets
            // ShowBeginning, only without its text being selected in Word.
            file?.BelnonixBookmark.Bookmark?.Select();
            file?.ShowBeginning();
        }

        public void ShowEndSelectedFile()
        {
            BelnonixFile file = BelnonixFiles.SelectedItem;
            file?.BelnonixBookmark.Bookmark?.Select();
            file?.ShowEnd();
        }

        /// <summary>
        /// Puts a paragraph with the file's name, in the style the user picks, just above the file's
        /// text; the bookmark then starts after it, so a refresh keeps the header.
        /// </summary>
        public void TryAddHeaderAboveSelectedFile()
        {
            BelnonixFile file = BelnonixFiles.SelectedItem;
            if (file?.BelnonixBookmark.Bookmark == null)
            {
                return;
            }

            new OpenSelectItemCommand<StyleSelectorViewModel, StyleData>(style =>
            {
                // Nothing is changed when no style comes back.
                if (style == null)
                {
                    return;
                }

                Bookmark bookmark = file.BelnonixBookmark.Bookmark;
                object start = bookmark.Range.Start;
                // A collapsed range at the bookmark's start; inserting before it makes the range
                // cover exactly the header text, so only that text gets the style.
                Range header = Document.Range(ref start, ref start);
                // The "\r" ends the paragraph, so the header is a paragraph of its own.
                header.InsertBefore(file + "\r");
                header.Style = style.Name;

                object fileStart = header.End;
                object fileEnd = bookmark.Range.End;
                // Adding a bookmark under an existing name replaces the old one in Word. For
                // example, with the file at 100..500 and a six-character header inserted at 100,
                // the header is 100..106, the old end is now 506, and the bookmark becomes
                // 106..506.
                Bookmark fileBookmark = Document.Bookmarks.Add(bookmark.Name, Document.Range(ref fileStart, ref fileEnd));
                // The new bookmark keeps the old variable, so the file's link data survives the
                // move.
                file.BelnonixBookmark = new BelnonixBookmark(fileBookmark) { Variable = file.BelnonixBookmark.Variable };
            }).Execute();
        }

        public void TryRefreshSelectedFile()
        {
            BelnonixFile file = BelnonixFiles.SelectedItem;
            // The file is re-imported only when HandleOpenFiles, given just this file, returns
            // true.
            if (file != null && BelnonixFiles.HandleOpenFiles(new[] { file }))
            {
                RtfImportService.ImportFileAsRtf(file);
            }
        }

        #endregion

        public void RefreshAllFiles()
        {
            if (BelnonixFiles.HandleOpenFiles())
            {
                // The files are listed first, then each calculation file is imported again;
                // nothing is imported when HandleOpenFiles returns false.
                BelnonixFiles.CalculationFiles.ToList().ForEach(RtfImportService.ImportFileAsRtf);
            }
        }

        #region Temporary files

        public void DeleteTemporaryFiles()
        {
            // The list is taken before any deletion, so deleting cannot disturb the enumeration.
            BelnonixFiles.GetTemporaryFiles().ToList().ForEach(f => FileService.DeleteTemporaryFile(f.FullPath));
        }

        /// <summary>
        /// Copies the temporary files next to the saved document and links them there; returns the
        /// paths copied.
        /// </summary>
        public List<string> MakeTemporaryFilesPermanent()
        {
            var copied = new List<string>();
            // The list is taken first because the loop clears Temporary on each file, which would
            // otherwise change what GetTemporaryFiles yields during the loop.
            foreach (BelnonixFile file in BelnonixFiles.GetTemporaryFiles().ToList())
            {
                string permanentPath = FileService.CopyFileFromTemporaryPathToPermanentPath(file.FullPath, Document.Path);
                // An empty result means the copy did not happen; such a file stays temporary and
                // is left out of the returned list.
                if (!string.IsNullOrEmpty(permanentPath))
                {
                    file.FullPath = permanentPath;
                    file.Temporary = false;
                    copied.Add(permanentPath);
                }
            }
            return copied;
        }

        #endregion
    }
}
