/*
 * Tests the ribbon that SyreRexModule builds, both straight after construction and after the
 * module is connected to a Word application, finding each group by its caption.
 */
using System;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;
using SyreRex.Services;
using Xunit;

namespace SyreRex.Tests
{
    public class SyreRexModuleTests
    {
        static ADXRibbonGroup Group(SyreRexModule module, string caption)
        {
            // Single throws unless exactly one group carries the caption, so a renamed or
            // duplicated group fails the test here.
            return module.GetContainer().Components.OfType<ADXRibbonGroup>().Single(g => g.Caption == caption);
        }

        [Fact]
        public void NewModuleHoldsTheApplicationButtonsDisabledAndTaggedWithTheirApplicationIds()
        {
            var buttons = Group(new SyreRexModule(), "Belnonix Structural Analysis").Controls.Cast<ADXRibbonButton>().ToList();

            // The tags are in the group's button order; the two buttons that start no application
            // carry -1.
            Assert.Equal(new[] { 3, 13, 1, 12, 2, 4, 11, 5, 6, 7, 10, 9, 8, -1, -1 }, buttons.Select(b => b.Tag));
            // Every button stays disabled until initialisation has run.
            Assert.All(buttons, b => Assert.False(b.Enabled));
            Assert.Equal(new[] { "Rapporteer foutmelding", "Help" }, buttons.Where(b => b.Tag == -1).Select(b => b.Caption));
        }

        [Fact]
        public void InitialisationPutsTheVersionOnTheStartButton()
        {
            var module = new SyreRexModule();
            // ConnectToHost raises AddinInitialize, which is where the Start button gets its
            // caption.
            module.ConnectToHost(new Microsoft.Office.Interop.Word.Application());

            var start = (ADXRibbonButton)Group(module, "Start").Controls.Single();
            string version = typeof(SyreRexModule).Assembly.GetName().Version.ToString();
            // The caption is two lines: the fixed name, then the displayed form of the assembly
            // version.
            Assert.Equal("Belnonix" + Environment.NewLine + VersionDisplayService.VersionDisplay(version), start.Caption);
        }
    }
}
