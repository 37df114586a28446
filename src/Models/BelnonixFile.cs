/*
 * Models files linked into the active Word document, each tied to a named Word bookmark where its
 * imported text sits. BelnonixFile keeps path, name and extension in step and, in Edit, runs the
 * matching external program, reads the list of output files it writes and imports each one at the
 * bookmark through RtfImportService. BelnonixBookmark holds the bookmark name, Word Bookmark,
 * Range and Variable, naming bookmarks from a hash of the file path. FilePropertiesViewModel moves
 * a file to a new path, replacing its bookmark and renaming its variable in the active document's
 * list.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Office.Interop.Word;
using SyreRex.Infrastructural;
using SyreRex.Services;
using SyreRex.DataObjects;

namespace SyreRex.Models
{
    public class FilePropertiesViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The file being edited. Changes go straight to it and, through the active document's file
        /// list, to Word.
        /// </summary>
        readonly BelnonixFile _belnonixFile;
        /// <summary>
        /// Last path set through FileLocation. The setter compares against this rather than against
        /// FullPath.
        /// </summary>
        string _fileLocation;

        public FilePropertiesViewModel(BelnonixFile belnonixfile)
        {
            _belnonixFile = belnonixfile;
        }

        /// <summary>
        /// Opens a file picker on the file's folder and name, filtered to its extension. With a
        /// null extension DefaultExt is empty and the filter pattern becomes "*", so every file is
        /// listed.
        /// </summary>
        internal void OpenFileDialog()
        {
            string extension = _belnonixFile.Extension;
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                DefaultExt = (extension == null ) ? "" : extension,
                Filter = _belnonixFile.ApplicationName + " bestanden|*" + extension,
                FileName = Path.GetFileName(_belnonixFile.FileName),
                InitialDirectory = _belnonixFile.Directory
            };
            
            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            if (result == true)
                FileLocation = dlg.FileName;
        }

        /// <summary>
        /// Each call looks up the current module instance, so the properties below use whichever
        /// document is active at the moment they are read.
        /// </summary>
        static BelnonixWordApplicationViewModel GetWordApplicationViewModel()
        {
            return SyreRexModule.CurrentInstance.WordApplicationViewModel;
        }



        public string WordDocPath
        {
            get { return GetWordApplicationViewModel().ActiveDocumentViewModel.FullName; }
        }

        /// <summary>
        /// Empty when the Word document's path is not an existing file, because GetRelativePath
        /// returns string.Empty in that case.
        /// </summary>
        public string FileLocationRelativeToWordDoc
        {
            get { return _belnonixFile.RelativePath(GetWordApplicationViewModel().ActiveDocumentViewModel.FullName); }
        }

        public string FileLocation
        {
            get { return _belnonixFile.FullPath; }
            set
            {
                if (_fileLocation != value)
                {
                    // Setting FullPath first also refreshes FileName and Extension before the
                    // bookmark is rebuilt.
                    _belnonixFile.FullPath = value;

                    // Read before the bookmark is replaced. The new BelnonixBookmark is built
                    // without a Variable, so this is the only copy of the old name that
                    // UpdateVariable can use.
                    var oldVariableName = _belnonixFile.BelnonixBookmark.Variable.Name;

                    // The new bookmark name is derived from the new path and takes a duplicate of
                    // the old range. The old bookmark is deleted only after that, so its range is
                    // still readable when copied. The Word bookmark is then made at that range
                    // under the new name, as for a new file. A file without a Word bookmark or
                    // range keeps none and only has its variable renamed.
                    var newBookmark = new BelnonixBookmark(BelnonixBookmark.CreateValidBookMarkName(value), _belnonixFile.BelnonixBookmark.Range?.Duplicate);
                    _belnonixFile.BelnonixBookmark.Bookmark?.Delete();
                    _belnonixFile.BelnonixBookmark = newBookmark;
                    GetWordApplicationViewModel().ActiveDocumentViewModel.BelnonixFiles.AddBookmark(_belnonixFile);

                    GetWordApplicationViewModel().ActiveDocumentViewModel.BelnonixFiles.UpdateVariable(_belnonixFile, oldVariableName);

                    // Recorded so that setting the same value again skips the rebuild.
                    _fileLocation = value;
                    // BookmarkName and VariableName are raised as well, because both now come from
                    // the new bookmark.
                    NotifyOfPropertyChange(nameof(FileLocation));
                    NotifyOfPropertyChange(nameof(BookmarkName));
                    NotifyOfPropertyChange(nameof(VariableName));
                }
            }
        }

        public string BookmarkName
        {
            get { return _belnonixFile.BelnonixBookmark.BookmarkName; }
        }

        public string VariableName
        {
            get { return _belnonixFile.BelnonixBookmark.Variable.Name; }
        }
    }

    internal static class PathExtensions
    {
        /// <summary>
        /// Returns toPath relative to fromPath. For example, from C:\docs\report.docx to
        /// C:\docs\calc\beam.xyz it gives calc\beam.xyz. A null or empty argument throws
        /// ArgumentNullException, and a fromPath that is not an existing file gives string.Empty.
        /// </summary>
        public static string GetRelativePath(this string fromPath, string toPath)
        {
            if (string.IsNullOrEmpty(fromPath))
            {
                throw new ArgumentNullException(nameof(fromPath));
            }
        
            if (string.IsNullOrEmpty(toPath))
            {
                throw new ArgumentNullException(nameof(toPath));
            }
        
            if (!File.Exists(fromPath))
                return string.Empty;

            var fromUri = new Uri(fromPath);
            var toUri = new Uri(toPath);
        
            // Paths with different URI schemes cannot share a base, so the target is returned
            // unchanged.
            if (fromUri.Scheme != toUri.Scheme) { return toPath; } // path can't be relative.
        
            // MakeRelativeUri escapes characters such as spaces, so the result is unescaped to
            // read as a plain path.
            string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
            if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
            {
                // Uri works with forward slashes, so file paths get the platform separator back.
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
        
            return relativePath;
        }
    }

    /// <summary>
    /// A linked file: its path parts, its bookmark and its selection state in the Word document.
    /// </summary>
    public class BelnonixFile : PropertyChangedBase
    {
        string _fileName;
        string _fileFullPath;
        string _extension;
        BelnonixBookmark _belnonixBookmark;
        bool _selected;
        bool _temporary;

        /// <summary>
        /// Returns null for a path FileService does not recognise, so callers must check the
        /// result.
        /// </summary>
        public static BelnonixFile Create(string filePath, BelnonixBookmark belnonixbookmark = null)
        {
            if (FileService.IsBelnonixFile(filePath))
                return new BelnonixFile(filePath, belnonixbookmark);

            return null;
        }

        BelnonixFile(string filePath, BelnonixBookmark belnonixbookmark = null)
        {
            string filename = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);

            _fileName = filename;
            _fileFullPath = filePath;
            _extension = extension;

            // Without a given bookmark, one is made that has only a hash-derived name, with no
            // Word bookmark, range or variable.
            if (belnonixbookmark == null)
            {
                _belnonixBookmark = new BelnonixBookmark(filePath);
            }
            else
                _belnonixBookmark = belnonixbookmark;
        }

        /// <summary>
        /// Renaming keeps the file in its current folder, because Directory is read from the old
        /// full path before that path is replaced.
        /// </summary>
        public string FileName 
        { 
            get { return _fileName; } 
            set 
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    NotifyOfPropertyChange(nameof(FileName));
                    // A name without an extension gets the current one: "beam" with Extension
                    // ".xyz" in C:\p gives C:\p\beam.xyz. A name that has an extension is used as
                    // is, and Extension is not updated here.
                    if (Path.HasExtension(_fileName))
                        _fileFullPath = Path.Combine(Directory, _fileName);
                    else
                        _fileFullPath = Path.Combine(Directory, Path.ChangeExtension(_fileName, Extension));
                    NotifyOfPropertyChange(nameof(FullPath));
                    // The file gets a new bookmark named from the new path, with no Word bookmark
                    // or range attached.
                    BelnonixBookmark = new BelnonixBookmark(FullPath);
                }
            }
        }

        public string RelativePath(string pathToExternalDoc)
        {
            return pathToExternalDoc.GetRelativePath(FullPath);
        }

        public ApplicationData Application 
        {
            // Looked up from FullPath on every read, so it follows path changes.
            get { return ApplicationsService.GetBelnonixApplication(FullPath);  }
        }

        public string ApplicationName
        {
            get { return Application.Name; }
        }

         public string Directory
        {
            get { return Path.GetDirectoryName(_fileFullPath); }
        }

        /// <summary>
        /// Setting the path also sets FileName and, when the new path has a different extension,
        /// Extension. For example, C:\a\b.xyz gives b and .xyz. A path without an extension keeps
        /// the old one, and the bookmark is not touched here.
        /// </summary>
        public string FullPath 
        { 
            get { return _fileFullPath; }
            set 
            {
                if (_fileFullPath != value)
                {
                    _fileFullPath = value;
                    NotifyOfPropertyChange(nameof(FullPath));
                    _fileName = Path.GetFileNameWithoutExtension(_fileFullPath);
                    NotifyOfPropertyChange(nameof(FileName));
                    if (Path.HasExtension(FullPath) && (Path.GetExtension(FullPath) != _extension))
                    {
                        _extension = Path.GetExtension(FullPath);
                        NotifyOfPropertyChange(nameof(Extension));
                    }
                }
            }
        }

        public bool Temporary
        {
            get { return _temporary; }
            set 
            {
                if (_temporary != value)
                {
                    _temporary = value;
                    NotifyOfPropertyChange(nameof(Temporary));
                }
            }
        }

        public string Extension 
        { 
            get => _extension;
        }

        public BelnonixBookmark BelnonixBookmark 
        { 
            get { return _belnonixBookmark; } 
            set 
            {
                if (_belnonixBookmark != value)
                {
                    _belnonixBookmark = value;
                    NotifyOfPropertyChange(nameof(BelnonixBookmark));
                }
            }
        }

        /// <summary>
        /// Selecting moves Word's selection onto the bookmark, and unselecting collapses the
        /// selection. The Word action runs before the stored value changes.
        /// </summary>
        public bool Selected 
        { 
            get { return _selected; } 
            set
            {
                if (_selected != value)
                {
                    if (value)
                        Select();
                    else
                        Unselect();
                    _selected = value;
                    NotifyOfPropertyChange(nameof(Selected));
                }
            }
        }

        public bool IsValidName(string filepath)
        {
            return FileService.IsValidFileName(Path.GetDirectoryName(filepath), Path.GetFileName(filepath));
        }

        /// <summary>
        /// Any exception from selecting drops the Word bookmark reference while keeping its name
        /// and range, and later selects then do nothing.
        /// </summary>
        void Select()
        {
            try
            {
                BelnonixBookmark.Bookmark?.Select();
            }
            catch
            {
                BelnonixBookmark.Bookmark = null;
            }
        }

        /// <summary>
        /// Collapses the current Word selection to its start, leaving a cursor with nothing
        /// selected.
        /// </summary>
        void Unselect()
        {
            var objSelection = GetSelection();
            objSelection.End = objSelection.Start;
            objSelection.SetRange(objSelection.Start, objSelection.End);
        }

        static Selection GetSelection()
        {
            return SyreRexModule.CurrentInstance.WordApplicationViewModel.WordApplication.Selection;
        }

        /// <summary>
        /// Collapses the selection to its end and selects that empty range, which places the cursor
        /// after the selected text. ShowBeginning does the same at the start.
        /// </summary>
        public void ShowEnd()
        {
            var selection = GetSelection();
            object objType = WdCollapseDirection.wdCollapseEnd;
            selection.Collapse(ref objType);
            GetSelection().Range.Select();
        }

        public void ShowBeginning()
        {
            var selection = GetSelection();
            object objType = WdCollapseDirection.wdCollapseStart;
            selection.Collapse(ref objType);
            GetSelection().Range.Select();
        }

        public void Start()
        {
            Edit(SyreRexModule.CurrentInstance.WordApplicationViewModel.RtfImportService);
        }

        /// <summary>
        /// Runs the external program for this file, waits for it to exit, then imports its output.
        /// For example, FileName beam and FullPath C:\p\beam.xyz give the arguments /w /rtf
        /// /i="C:\p\beam.xyz" /o="&lt;temp&gt;\beam.out", and /KENW is inserted before /i when
        /// FileService says the extension calls for it.
        /// </summary>
        public void Edit(RtfImportService rtfimportservice)
        {
            var constructSwitch = FileService.IsStartedFromConstructExtension(Extension) ? "/KENW " : "";
            var outputListPath = Path.Combine(FileService.GetTempPathWordAddIn(), FileName + ".out");
            var startupArguments = $"/w /rtf {constructSwitch}/i=\"{FullPath}\" /o=\"{outputListPath}\"";

            var data = ApplicationsService.GetBelnonixApplication(FullPath);
            if (data?.IsReadyToStart() == true)
            {
                var executionPath = ApplicationsService.GetBelnonixApplicationPath(data);
               
                StartingApplication(startupArguments, executionPath);

                // The program writes a list of output files. Lines starting with #, empty lines
                // and lines naming no existing file are skipped. Each import returns the bookmark
                // that replaces the current one, and the next import uses that bookmark's name.
                // The list file is deleted afterwards.
                if (File.Exists(outputListPath))
                {
                    var outputFiles = File.ReadAllLines(outputListPath).ToList();
                    outputFiles.Where(line => !line.StartsWith("#") && !string.IsNullOrEmpty(line) && File.Exists(line)).ToList().ForEach(file =>
                    {
                        BelnonixBookmark = rtfimportservice.ImportFile(file, BelnonixBookmark.BookmarkName);
                    });
                    File.Delete(outputListPath);
                }
                else
                {
                    // Without a list file nothing is imported and the user is told.
                    MessageBox.Show($"De {data.Name.ToLower()} uitvoer is niet vernieuwd.", "Uitvoer", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                // Reached when no application matches the path or the match is not ready. With no
                // match, the name in the message is empty.
                MessageBox.Show($"{data?.Name} kan niet worden gevonden op het besturingssysteem.", "Opstarten", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// With UseShellExecute false, the path must name an executable file. WaitForExit blocks
        /// until the program ends, so the output list is complete before it is read, and Close then
        /// frees the process handle.
        /// </summary>
        static void StartingApplication(string startupArguments, string executionPath)
        {
            var myProcess = new Process()
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    FileName = executionPath,
                    WindowStyle = ProcessWindowStyle.Normal,
                    Arguments = startupArguments
                }
            };
            myProcess.Start();
            myProcess.WaitForExit();
            myProcess.Close();
        }

        /// <summary>
        /// Removes the bookmarked text from the document, and does nothing when there is no Word
        /// bookmark or range. Type.Missing leaves the optional unit and count of Range.Delete at
        /// their defaults.
        /// </summary>
        public void DeleteText()
        {
            var bookmark = BelnonixBookmark.Bookmark;
            if (bookmark == null)
                return;

            var range = bookmark.Range;
            if (range == null)
                return;

            object missing = Type.Missing;
            range.Delete(ref missing, ref missing);
        }

        /// <summary>
        /// False for a null or empty path and for a path where no file exists.
        /// </summary>
        public bool Exists()
        {
            if (!string.IsNullOrEmpty(FullPath) && File.Exists(FullPath))
                return true;

            return false;
        }

        /// <summary>
        /// File name with extension, for example beam and .xyz give beam.xyz.
        /// </summary>
        public override string ToString()
        {
            return Path.ChangeExtension(FileName, Extension);
        }
    }

    /// <summary>
    /// Name, Word bookmark, range and variable for one linked file. Any of the last three may be
    /// null.
    /// </summary>
    public class BelnonixBookmark : PropertyChangedBase
    {
        string _bookmarkName;
        Bookmark _bookmark;
        Range _range;
        Variable _variable;
        public const string PrefixForBelnonixBookmarks = "TW_";

        /// <summary>
        /// A null bookmark leaves the name and range null as well.
        /// </summary>
        public BelnonixBookmark(Bookmark bookmark)
        {
            _bookmark = bookmark;
            if (bookmark != null)
            {
                _bookmarkName = bookmark.Name;
                _range = bookmark.Range;
            }
        }

        public BelnonixBookmark(string bookmarkname, Range range)
        {
            _bookmarkName = bookmarkname;
            _range = range;
        }

        /// <summary>
        /// Holds only a name derived from the path, with no Word objects attached.
        /// </summary>
        public BelnonixBookmark(string filename)
        {
            _bookmarkName = CreateValidBookMarkName(filename);
        }

        public Variable Variable 
        { 
            get { return _variable; }
            set
            {
                if (_variable != value)
                {
                    _variable = value;
                    NotifyOfPropertyChange(nameof(Variable));
                }
            }
        }

        /// <summary>
        /// A non-null bookmark also resets the name and range from it. Setting null clears only the
        /// reference, so the name and range stay available. All three notifications are raised
        /// either way.
        /// </summary>
        public Bookmark Bookmark
        {
            get { return _bookmark; }
            set
            {
                if (_bookmark != value)
                {
                    if (value is null)
                    {
                        _bookmark = null;
                    }
                    else
                    {
                        _bookmark = value;
                        _bookmarkName = _bookmark.Name;
                        _range = _bookmark.Range;
                    }
                    NotifyOfPropertyChange(nameof(Bookmark));
                    NotifyOfPropertyChange(nameof(BookmarkName));
                    NotifyOfPropertyChange(nameof(Range));
                }
            }
        }


        public string BookmarkName
        {
            get { return _bookmarkName; }
        }

        public Range Range
        {
            get { return _range; }
            set
            {
                if (_range != value)
                {
                    _range = value;
                    NotifyOfPropertyChange(nameof(Range));
                }
            }
        }

        /// <summary>
        /// Hashes the path string, replaces the minus sign with m, adds the TW_ prefix and
        /// lower-cases the result, so a hash of -12345 gives tw_m12345. Equal paths give equal
        /// names within one process.
        /// </summary>
        public static string CreateValidBookMarkName(string filepath)
        {
            var hash = filepath.GetHashCode().ToString().Replace('-', 'm');
            return $"{PrefixForBelnonixBookmarks}{hash}".ToLower();
        }
    }
}
