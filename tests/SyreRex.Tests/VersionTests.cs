/*
 * Tests how versions are shown and stored in a document and which version fixes a document needs.
 * The document tests write variables into a new Word document and read them back by name, as a
 * reopened document would. ApplyFixes runs the fixes directly, in a fixed order, against a
 * document that claims a given stored version.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using SyreRex.Models;
using SyreRex.Services;
using SyreRex.Services.VersionFixes;
using SyreRex.Services.VersionFixes.VersionSpecificFixes;
using Xunit;

namespace SyreRex.Tests
{
    public class VersionTests
    {
        /// <summary>
        /// The add-in's assembly version, the same value the view model writes when storing
        /// versions.
        /// </summary>
        static readonly string RunningVersion = typeof(SyreRexModule).Assembly.GetName().Version.ToString();

        static string Value(Document document, string name)
        {
            // Null when the document has no variable of that name.
            return document.Variables.Cast<Variable>().FirstOrDefault(v => v.Name == name)?.Value;
        }

        [Theory]
        [InlineData("1.16.0.0", "1.16")]
        [InlineData("2.5", "2.05")]
        [InlineData("-", "-")]
        public void VersionDisplayPadsTheMinorNumberToTwoDigits(string version, string display)
        {
            Assert.Equal(display, VersionDisplayService.VersionDisplay(version));
        }

        [Fact]
        public void DocumentStoresAndRetrievesItsVersionsWithoutOverwritingTheFirst()
        {
            Document document = new Application().Documents.Add();
            var stored = new BelnonixWordDocumentViewModel(document);
            stored.StoreFirstVersion();
            // Storing twice must update the one variable, not add a second.
            stored.StoreVersion();
            stored.StoreVersion();

            var reopened = new BelnonixWordDocumentViewModel(document);
            // A first version is already stored, so "1.14" is ignored and the running version
            // stays the first.
            reopened.StoreFirstVersion("1.14");
            reopened.RetrieveVersion();
            reopened.RetrieveFirstVersion();

            Assert.Equal(RunningVersion, reopened.Version);
            Assert.Equal(RunningVersion, reopened.FirstVersion);
            Assert.Single(document.Variables.Cast<Variable>(), v => v.Name == Consts.Version);
        }

        // VersionFixer finds its fixes with Assembly.GetTypes, which Mono refuses for an assembly
        // holding WPF types; each fix is run here in VersionFixer's order and manner.
        static Document ApplyFixes(string documentVersion, string fileVariable)
        {
            Document document = new Application().Documents.Add();
            document.Variables.Add(Consts.Version, documentVersion);
            var viewModel = new BelnonixWordDocumentViewModel(document);
            // A single file variable is made, and the fixes receive it together with an empty
            // bookmark list.
            var variables = new List<Variable> { document.Variables.Add("tw_1", fileVariable) };

            // The path separator fix runs before the first-version fix, and each fix is applied
            // only when NeedsFix says so.
            foreach (VersionFix fix in new VersionFix[] { new VersionFix1000_v1_14_PathSeparatorReplacement(), new VersionFix2000_v1_16_StoreFirstVersion() })
            {
                fix.Initialize(viewModel, variables, new List<Bookmark>());
                if (fix.NeedsFix())
                {
                    fix.ApplyFix();
                }
            }
            return document;
        }

        [Fact]
        public void Version114DocumentGetsThePathSeparatorReplacedAndItsFirstVersionStored()
        {
            // A 1.14 document needs both fixes: the old ";" is replaced by PathSplitterSymbol, and
            // its own stored version becomes the first version.
            Document document = ApplyFixes("1.14.2.0", @"C:\p\a.dlw;a.dlw");

            Assert.Equal(@"C:\p\a.dlw" + Consts.PathSplitterSymbol + "a.dlw", Value(document, "tw_1"));
            Assert.Equal("1.14.2.0", Value(document, Consts.FirstVersion));
        }

        [Fact]
        public void Version116DocumentIsLeftAsItIs()
        {
            // A 1.16 document needs neither fix, so even a ";" inside the path is kept and no
            // first version is written.
            Document document = ApplyFixes("1.16.0.0", @"C:\p\a;b.dlw");

            Assert.Equal(@"C:\p\a;b.dlw", Value(document, "tw_1"));
            Assert.Null(Value(document, Consts.FirstVersion));
        }
    }
}
