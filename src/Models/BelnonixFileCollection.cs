/*
 * Keeps the calculation files linked to one Word document and mirrors each one into that document
 * as a bookmark and a document variable, using the document view model passed to the constructor.
 * Adding a new file records version information and creates the bookmark and variable. Removing a
 * file stores the version, deletes the variable and removes the file's text, while Clear only
 * releases COM references and empties the list. Lookups match files by bookmark name.
 * HandleOpenFiles finds known applications that have the files open and stops them if the user
 * agrees, and the SelectedItem setter keeps each file's Selected flag in step with the current
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using System.Collections.Concurrent;
using SyreRex.Infrastructural;
using SyreRex.Services;
using SyreRex.DataObjects;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;


namespace SyreRex.Models
{
    public class BelnonixFileCollection : PropertyChangedBase
    {
        /// <summary>
        /// The list the UI binds to; it is created once in the constructor and is readonly, so it
        /// is never replaced.
        /// </summary>
        private readonly ObservableCollection<BelnonixFile> _calculationFiles;
        private BelnonixFile _selectedItem;
        /// <summary>
        /// The owning document view model, which supplies the Word document, its full name and the
        /// version store and retrieve calls used by Add and Remove.
        /// </summary>
        private BelnonixWordDocumentViewModel _belnonixworddocumentviewmodel;
        


        

        public BelnonixFileCollection(BelnonixWordDocumentViewModel belnonixworddocumentviewmodel)
        {
            _belnonixworddocumentviewmodel = belnonixworddocumentviewmodel;
            _calculationFiles = new ObservableCollection<BelnonixFile>();
        }

        public ObservableCollection<BelnonixFile> CalculationFiles
        {
            get { return _calculationFiles; }
        }

        public bool Contains(BelnonixFile belnonixfile)
        {
            // Matching is by bookmark name, not by reference, so a different BelnonixFile instance
            // with the same bookmark name counts as contained.
            return CalculationFiles.Any(f => f.BelnonixBookmark.BookmarkName == belnonixfile.BelnonixBookmark.BookmarkName);
        }

        #region Methods
        /// <summary>
        /// Pass true for a file that must be written into the document. Pass false for a file
        /// loaded from a document that already holds its bookmark and variable; then only version
        /// information is read back.
        /// </summary>
        public void Add(BelnonixFile file, bool addtowordcollection = true)
        {
            _calculationFiles.Add(file);

            // Counted after the add, so a count of 1 means the list was empty before this call.
            int fileCount = _calculationFiles.Count();

            if (addtowordcollection)
            {
                if(fileCount >= 1)
                {
                    // Adding to an empty list gives a count of 1, so StoreFirstVersion runs and
                    // then StoreVersion. Adding a second file gives a count of 2, so only
                    // StoreVersion runs.
                    if (fileCount == 1)
                    {
                        _belnonixworddocumentviewmodel.StoreFirstVersion();
                    }

                    _belnonixworddocumentviewmodel.StoreVersion();                    
                }

                AddBookmark(file);
                AddVariable(file);
            }
            else
            {
                // When loading, version information is read from the document once, on the first
                // file loaded.
                if(fileCount == 1)
                {
                    _belnonixworddocumentviewmodel.RetrieveFirstVersion();
                    _belnonixworddocumentviewmodel.RetrieveVersion();
                }
            }
        }

        internal void AddBookmark(BelnonixFile file)
        {
            BelnonixBookmark belnonixbookmark = file.BelnonixBookmark;

            // Without a range no bookmark is created, and belnonixbookmark.Bookmark keeps whatever
            // it held before.
            if (belnonixbookmark.Range != null)
            {
                belnonixbookmark.Bookmark = _belnonixworddocumentviewmodel.Document.Bookmarks.Add(belnonixbookmark.BookmarkName, belnonixbookmark.Range);
            }
        }

        private void AddVariable(BelnonixFile file)
        {
            BelnonixBookmark belnonixbookmark = file.BelnonixBookmark;
            string filePath = file.FullPath;
            string fileRelativePath = file.RelativePath(_belnonixworddocumentviewmodel.FullName);
            // The value is the absolute path, then the splitter symbol, then the path relative to
            // the document's full name. The relative part therefore changes when the document's
            // full name changes.
            string variableValue = filePath + Consts.PathSplitterSymbol + fileRelativePath;

            // The variable is named after the bookmark. The returned Variable is stored on the
            // bookmark so that Remove and Clear can reach it later.
            belnonixbookmark.Variable = _belnonixworddocumentviewmodel.Document.Variables.Add(belnonixbookmark.BookmarkName, variableValue);
        }

        /// <summary>
        /// Rewrites the variable of every file in the list. Returns true if at least one variable
        /// was found and rewritten, and false for an empty list.
        /// </summary>
        internal bool UpdateVariables()
        {
            bool updated = false;

            // The loop does not stop at the first success, so every file's variable is refreshed.
            foreach(BelnonixFile file in _calculationFiles)
            {
                if (UpdateVariable(file))
                {
                    updated = true;
                }
            }

            return updated;
        }

        /// <summary>
        /// oldVariableName lets a caller find the variable under a previous name, delete it, and
        /// recreate it under the file's current bookmark name.
        /// </summary>
        public bool UpdateVariable(BelnonixFile file, string oldVariableName = null)
        {

            string variableSearchName = oldVariableName ?? file.BelnonixBookmark.BookmarkName;

            Microsoft.Office.Interop.Word.Variable variableToModify = _belnonixworddocumentviewmodel.Document.Variables
                .OfType<Microsoft.Office.Interop.Word.Variable>()
                .FirstOrDefault(v => v.Name == variableSearchName);

            // When no variable has that name, nothing is created and the method returns false.
            if (variableToModify != null)
            {
                // Deleting and then re-adding gives the new variable the current name and value,
                // and leaves belnonixbookmark.Variable pointing at the new object.
                variableToModify.Delete();
                AddVariable(file);
                return true;
            }

            return false;
        }


        public bool Remove(BelnonixFile file)
        {
            BelnonixBookmark belnonixbookmark = file.BelnonixBookmark;


            // Document changes happen only when the file was actually in the list. Otherwise the
            // method returns false and the document is left untouched.
            bool removed = _calculationFiles.Remove(file);
            if (removed)
            {
                _belnonixworddocumentviewmodel.StoreVersion();
                // The bookmark object is not deleted here; the file's own DeleteText handles its
                // text.
                belnonixbookmark.Variable.Delete();
                file.DeleteText();
            }
            return removed;
        }

        /// <summary>
        /// Releases the COM wrappers of each file's variable and bookmark without deleting them
        /// from the document, then empties the list. The document view model calls this when its
        /// document closes.
        /// </summary>
        internal void Clear()
        {
            foreach(BelnonixFile file in CalculationFiles)
            {
                // An exception from one file is swallowed, and the loop moves on to the next file.
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(file.BelnonixBookmark.Variable);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(file.BelnonixBookmark.Bookmark);
                }
                catch { }
            }
            CalculationFiles.Clear();
        }

        #endregion

        #region Selection
        public BelnonixFile SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Assigning the item that is already selected does nothing and raises no change
                // notification.
                if (_selectedItem != value)
                {
                    // Deselect the old item
                    if (_selectedItem != null)
                    {
                        _selectedItem.Selected = false;
                    }

                    // Set the new item
                    _selectedItem = value;

                    // Select the new item
                    if (_selectedItem != null)
                    {
                        _selectedItem.Selected = true;
                    }

                    // The notification is raised once, after both the old and new Selected flags
                    // are updated, so listeners see a consistent state.
                    NotifyOfPropertyChange(nameof(SelectedItem));

                }

            }

        }

        #endregion

        /// <summary>
        /// Returns null when no file has that bookmark name, and the first match if several do.
        /// </summary>
        public BelnonixFile GetBelnonixFile(string bookmarkname)
        {
            return _calculationFiles.FirstOrDefault(f => f.BelnonixBookmark.BookmarkName == bookmarkname);
        }

        /// <summary>
        /// The query is lazy and is evaluated again on each enumeration, so it reflects the list at
        /// that moment.
        /// </summary>
        public IEnumerable<BelnonixFile> GetTemporaryFiles()
        {
            return _calculationFiles.Where(f => f.Temporary);
        }



        #region Handling Application information
        /// <summary>
        /// Takes the distinct application names of files whose application is running and joins
        /// them by name with the known Belnonix applications. A running application whose name is
        /// not in that list drops out. For example, two files in one running application plus one
        /// file whose application is closed give a single entry.
        /// </summary>
        private List<ApplicationData> FindRunningApplications(IEnumerable<BelnonixFile> files)
        {
            return files.Where(f => f.Application.IsRunning())                                      // files with running applications
                        .Select(f => f.Application.Name)                                            // application names per file
                        .Distinct()                                                                 // application names as distinct entries
                        .Join(ApplicationsService.GetBelnonixApplications(),
                              n => n,                                                               // joining clause in running applications
                              a => a.Name,                                                          // joining clause in Belnonix application: more fields available
                              (n, a) => a)                                                          // only use belnonix application
                              .ToList();                                                            // these are currently running
        }

        /// <summary>
        /// Builds a combined message listing all names when there is more than one application, or
        /// a single-application message otherwise. Both versions warn that open files will not be
        /// saved.
        /// </summary>
        private bool QueryForAutomaticClosingApplications(List<ApplicationData> applications)
        {
            string message;

            if(applications.Count > 1)
            {
                message = "De volgende applicaties zijn nog open:\n\n" +
                        applications.Select(a => a.Name).ListToString() +
                        "\n\nWilt u deze automatisch afsluiten?" +
                        "\n\nLet op: de open bestanden worden niet opgeslagen.";

            }
            else
            {
                // Callers pass at least one application; First would throw on an empty list.
                ApplicationData application = applications.First();
                message = application.Name + " staat nog open.\n\n" +
                        "Wilt u " + application.Name.ToLower() + " automatisch afsluiten?" +
                        "\n\nLet op: het geopende " + application.Name.ToLower() + " bestand wordt niet opgeslagen.";
            }

            MessageBoxResult result = MessageBox.Show(message, "Bestand(en) verversen",
                                                    MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // Any answer other than Yes returns false, and nothing is stopped.
            if(result != MessageBoxResult.Yes)
            {
                return false;
            }

            return true;
        }

        #endregion


        #region Open Files
        /// <summary>
        /// Allows work on the given files, all linked files when none are given, once no program
        /// has them open: running programs are stopped only when the user agrees.
        /// </summary>
        public bool HandleOpenFiles(IEnumerable<BelnonixFile> files = null)
        {
            // A null argument means every file in the collection is checked.
            List<ApplicationData> runningApplications = FindRunningApplications(files ?? CalculationFiles);
            if (runningApplications.Count == 0)
            {
                return true;
            }

            if (!QueryForAutomaticClosingApplications(runningApplications))
            {
                return false;
            }

            // Stop is called on each running application, and true is returned once that is done.
            runningApplications.ForEach(a => a.Stop());
            return true;
        }
		/// <summary>
		/// Gives the same result as GetTemporaryFiles().Any().
		/// </summary>
		public bool ContainsTemporaryFiles => CalculationFiles.Any(f => f.Temporary);

        #endregion
    }
}
