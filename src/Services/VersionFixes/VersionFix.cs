/*
 * Runs document upgrade steps when a Word document is opened. VersionFixer uses reflection to find
 * every concrete VersionFix subclass in the assembly, creates each with its parameterless
 * constructor and runs them in order of Id. Every fix is handed the same view model, variable list
 * and bookmark list through Initialize, reads the document version there, and changes the document
 * in ApplyFix only when NeedsFix returns true. Since fixes run one after another on shared
 * objects, each fix sees the changes made by the fixes before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using SyreRex.Models;
using Version = System.Version;

namespace SyreRex.Services.VersionFixes
{
    internal static class VersionExtensions
    {
        /// <summary>
        /// Compares only major and minor numbers, so 1.14.3 matches 1.14 while 1.15 does not.
        /// </summary>
        public static bool EqualsToMinor(this Version version, Version otherVersion)
        {
            return version.Minor == otherVersion.Minor && version.Major == otherVersion.Major;
        }
    }

    public abstract class VersionFix
    {
        protected BelnonixWordDocumentViewModel _wordDocumentViewModel;
        protected IEnumerable<Variable> _variables;
        protected IEnumerable<Bookmark> _bookmarks;
        public Version Version { get; private set; }
        public abstract void ApplyFix();
        protected abstract int id { get; }

        /// <summary>
        /// Must be called before NeedsFix or ApplyFix, since both use the version and lists set
        /// here. Version.Parse throws when the stored version string is not a valid version.
        /// </summary>
        public void Initialize(BelnonixWordDocumentViewModel wordDocumentViewModel,
            IEnumerable<Variable> variables, IEnumerable<Bookmark> bookmarks)
        {
            _wordDocumentViewModel = wordDocumentViewModel;
            _wordDocumentViewModel.RetrieveVersion();
            Version = Version.Parse(_wordDocumentViewModel.Version);
            _variables = variables;
            _bookmarks = bookmarks;
        }

        /// <summary>
        /// The default applies the fix to every document; subclasses narrow this to the versions
        /// they handle.
        /// </summary>
        public virtual bool NeedsFix()
        {
            return true;
        }

        /// <summary>
        /// Enforces a naming rule: the type name must contain the numeric id, as
        /// VersionFix1000_v1_14_PathSeparatorReplacement contains 1000. Sorting by Id reads this
        /// property, so a misnamed fix throws before any fix runs.
        /// </summary>
        public int Id
        {
            get
            {
                var typeName = GetType().Name;
                if (!typeName.Contains(id.ToString()))
                {
                    throw new Exception($"Name of Type: {typeName} should contain Id: {id}");
                }

                return id;
            }
        }
    }

    public class VersionFixer
    {
        private BelnonixWordDocumentViewModel _wordDocumentViewModel;
        private List<Variable> _variables;
        private List<Bookmark> _bookmarks;

        public VersionFixer(BelnonixWordDocumentViewModel wordDocumentViewModel,
            List<Variable> variables, List<Bookmark> bookmarks)
        {
            _wordDocumentViewModel = wordDocumentViewModel;
            _variables = variables;
            _bookmarks = bookmarks;
        }

        public void ApplyFixesIfNeeded()
        {
            // Ordering by Id fixes the run order, for example 1000 before 2000, whatever order
            // reflection returns the types in.
            var fixes = GetAllVersionFixes().OrderBy(v => v.Id).ToList();
            foreach (var fix in fixes)
            {
                // Initialize reads the version again for each fix, so a fix that changes the
                // stored version affects the checks of later fixes.
                fix?.Initialize(_wordDocumentViewModel, _variables, _bookmarks);
                if (fix?.NeedsFix() == true)
                {
                    fix.ApplyFix();
                }
            }
        }

        private IEnumerable<VersionFix> GetAllVersionFixes()
        {
            var type = typeof(VersionFix);
            // Picks up every non-abstract class deriving from VersionFix; a new fix runs just by
            // being added to this assembly, and it needs a public parameterless constructor.
            var types = Assembly.GetExecutingAssembly().GetTypes().Where(p => type.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract);
            foreach(var versionFix in types)
            {
                yield return Activator.CreateInstance(versionFix) as VersionFix;
            }
        } 
    }
}
