/*
 * Records the current version as the document's first version for documents older than 1.16, so
 * later code can tell which version a document was first created with.
 */
using Microsoft.Office.Interop.Word;
using System;
using Version = System.Version;

namespace SyreRex.Services.VersionFixes.VersionSpecificFixes
{
    /// <summary>
    /// Store the document's version as its first version
    /// </summary>
    public class VersionFix2000_v1_16_StoreFirstVersion : VersionFix
    {
        private static Version fileVersion1_16 = Version.Parse("1.16");
        protected override int id => 2000;

        public override bool NeedsFix()
        {
            // For example 1.15 is older than 1.16 and gets the fix, while 1.16 and later do not.
            return Version < fileVersion1_16;
        }

        public override void ApplyFix()
        {
            // Reads the version again instead of reusing the parsed Version, so the stored value
            // is the view model's original version string.
            _wordDocumentViewModel.RetrieveVersion();
            var version = _wordDocumentViewModel.Version;
            _wordDocumentViewModel.StoreFirstVersion(version);
        }
    }
}
