/*
 * Wraps a Word document's Variables collection to record calculation file paths under prefixed
 * names, together with a single version entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Reflection;

using Variables = Microsoft.Office.Interop.Word.Variables;
using System.Collections;

namespace SyreRex.Models
{
    public class BelnonixVariableCollection
    {
        private Variables _variables;
        private IEnumerable<Variable> _typedVariables;

        public BelnonixVariableCollection(Variables variables)
        {
            _variables = variables;
            // Cast is lazy, so each query runs over the live Variables collection again and sees
            // variables added through _variables.
            _typedVariables = variables.Cast<Variable>();
        }

        public bool ContainsFile(string filePath)
        {
            // The comparison is an exact, case-sensitive string match against the values of all
            // prefixed variables.
            return GetFilePaths().Any(path => path == filePath);
        }

        public bool Add(BelnonixFile calculationfile)
        {
            string bookmark = calculationfile.BelnonixBookmark.BookmarkName;
            string filePath = calculationfile.FullPath;

            // The version is stored on every Add call, even when the file is already present.
            StoreVersion();

            if (!ContainsFile(filePath))
            {
                // The name is the prefix plus the bookmark name, and the value is the full path.
                // The method returns false when that path is already stored under any prefixed
                // variable.
                _variables.Add(Consts.prefixForBookmarks + bookmark, filePath);
                return true;
            }

            return false;
        }

        public List<string> GetFilePaths()
        {
            return _typedVariables.Where(x => x.Name.StartsWith(Consts.prefixForBookmarks)).Select(x => x.Value).ToList();
        }

        public void StoreVersion()
        {

            // Uses the version of this add-in's assembly. It is written only when no version
            // variable exists yet, so the first stored version is kept.
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            if (!VersionExists())
            {
                _variables.Add(Consts.Version, version);
            }
        }
        public bool VersionExists()
        {
            // Uses a prefix match, so any variable whose name begins with the version name counts.
            var containsVersion = _typedVariables.FirstOrDefault(x => x.Name.StartsWith(Consts.Version));

            if (containsVersion == null)
                return false;

            return true;
        }

        public string GetVersion()
        {
            string version = null;

            if (VersionExists())
            {
                // Takes the value of the first matching variable; the method returns null when
                // none exists.
                version = _typedVariables.Where(x => x.Name.StartsWith(Consts.Version)).Select(x => x.Value).ToList()[0];
                return version;
            }
            return version;
        }
    }
}
