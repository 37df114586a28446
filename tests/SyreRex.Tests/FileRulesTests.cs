/*
 * Tests file rules against real files in a fresh temporary folder. xUnit creates one instance per
 * test, so each test gets its own folder with a "calc" subfolder, and Dispose removes it with
 * everything inside.
 */
using System;
using System.IO;
using System.Linq;
using SyreRex.Models;
using SyreRex.Services;
using Xunit;

namespace SyreRex.Tests
{
    public class FileRulesTests : IDisposable
    {
        /// <summary>
        /// A GUID without dashes makes the folder name unique, so parallel or repeated runs never
        /// share files.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "SyreRexTests" + Guid.NewGuid().ToString("N"));

        public FileRulesTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "calc"));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void BookmarkNameIsTheSameLowerCaseTwNameForTheSamePath()
        {
            // A path whose hash is negative shows the '-' being replaced.
            string path = Enumerable.Range(0, 100).Select(i => $@"C:\p\beam{i}.dlw").First(p => p.GetHashCode() < 0);

            string name = BelnonixBookmark.CreateValidBookMarkName(path);

            // Lower-case "tw_", then "m" in place of the minus sign, then digits only.
            Assert.Matches("^tw_m[0-9]+$", name);
            // The same path must give the same name again, or a file could not find its bookmark.
            Assert.Equal(name, BelnonixBookmark.CreateValidBookMarkName(path));
        }

        [Fact]
        public void RelativePathIsTakenFromAnExistingDocument()
        {
            string document = Path.Combine(_folder, "report.docx");
            string calculation = Path.Combine(_folder, "calc", "a.dlw");
            // The document file has to exist for a relative path to be taken from it.
            File.WriteAllText(document, "");

            Assert.Equal(Path.Combine("calc", "a.dlw"), document.GetRelativePath(calculation));
            // A document that does not exist on disk gives an empty relative path.
            Assert.Equal("", Path.Combine(_folder, "unsaved.docx").GetRelativePath(calculation));
        }

        [Fact]
        public void ValidFileNameIsNonEmptyWithValidCharactersAndFree()
        {
            File.WriteAllText(Path.Combine(_folder, "taken.dlw"), "");

            Assert.True(FileService.IsValidFileName(_folder, "free.dlw"));
            Assert.False(FileService.IsValidFileName(_folder, ""));
            // One invalid character makes an otherwise plain name invalid.
            Assert.False(FileService.IsValidFileName(_folder, "a" + Path.GetInvalidFileNameChars()[0]));
            // An existing file of that name makes the name unavailable.
            Assert.False(FileService.IsValidFileName(_folder, "taken.dlw"));
        }

        [Fact]
        public void OnlyConstructExtensionsAreStartedFromConstruct()
        {
            Assert.True(FileService.IsStartedFromConstructExtension(".crww"));
            // The leading dot is optional: "cdlw" counts as much as ".cdlw".
            Assert.True(FileService.IsStartedFromConstructExtension("cdlw"));
            Assert.False(FileService.IsStartedFromConstructExtension(".dlw"));
        }

        [Fact]
        public void FileOutsideTheTemporaryFolderIsNotDeleted()
        {
            string outside = Path.Combine(_folder, "a.dlw");
            File.WriteAllText(outside, "");

            // The call refuses, returning false, and the file outside the temporary folder stays
            // on disk.
            Assert.False(FileService.DeleteTemporaryFile(outside));
            Assert.True(File.Exists(outside));
        }
    }
}
