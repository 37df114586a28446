/*
 * Tests the command, symbol and save-handling infrastructure without a visible Word. The save
 * tests drive the Word interop application from code: a document is marked unsaved so Save really
 * saves, and each handler event is recorded in a list whose order the asserts check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using SyreRex.Commands;
using SyreRex.Infrastructural;
using SyreRex.Services;
using Xunit;

namespace SyreRex.Tests
{
    public class InfrastructureTests
    {
        [Fact]
        public void DelegateCommandFollowsItsPredicate()
        {
            // Execute shows a failing action's error in a WPF message box, which Mono cannot run.
            var command = new DelegateCommand(_ => throw new InvalidOperationException(), p => (bool)p);

            // The predicate receives the command parameter as it is, so true allows the command
            // and false blocks it.
            Assert.True(command.CanExecute(true));
            Assert.False(command.CanExecute(false));
            // Without a predicate the command can always execute, even with a null parameter.
            Assert.True(new DelegateCommand(_ => { }).CanExecute(null));
        }

        [Fact]
        public void SymbolsAreTheCharactersTheirNamesSay()
        {
            // ToDictionary throws on a duplicate name, so this line also checks that symbol names
            // are unique.
            var symbols = SymbolsService.GetList().ToDictionary(s => s.Name, s => s.Symbol);

            Assert.Equal("α", symbols["alpha"]);
            Assert.Equal("N/mm^2", symbols["N/mm2"]);
        }

        [Fact]
        public void UserSaveRaisesOneUiSaveAfterTheSaveAndASaveInsideItRaisesAfterSave()
        {
            var word = new Application();
            Document document = word.Documents.Add();
            document.Saved = false;
            // The handler subscribes to the application's save events in its constructor, so it
            // must exist before the save is made.
            var handler = new WordSaveHandler(word);
            var raised = new List<string>();
            handler.AfterUiSaveEvent += (doc, isClosed) =>
            {
                raised.Add($"ui saved={doc.Saved} closed={isClosed}");
                // Saving from inside the UI callback must be treated as a save by code and must
                // not start another UI round.
                doc.Save();
            };
            handler.AfterSaveEvent += (doc, isClosed) => raised.Add($"code saved={doc.Saved} closed={isClosed}");

            document.Save();

            // The user's save gives one UI event, and the save inside it gives one code event;
            // each handler sees the document already saved and not closed.
            Assert.Equal(new[] { "ui saved=True closed=False", "code saved=True closed=False" }, raised);
        }

        [Fact]
        public void AutomaticSaveIsLeftToWordAndRaisesOnlyAfterAutoSave()
        {
            var word = new Application();
            Document document = word.Documents.Add();
            document.Saved = false;
            // Marks the save as an automatic one, which the handler must let Word finish
            // unchanged.
            document.IsInAutosave = true;
            var handler = new WordSaveHandler(word);
            var raised = new List<string>();
            handler.AfterAutoSaveEvent += (doc, isClosed) => raised.Add("auto");
            handler.AfterUiSaveEvent += (doc, isClosed) => raised.Add("ui");
            handler.AfterSaveEvent += (doc, isClosed) => raised.Add("code");
            bool cancelled = false;
            // Records whether any handler cancelled the automatic save in Word's BeforeSave event.
            word.DocumentBeforeSave += (Document doc, ref bool saveAsUI, ref bool cancel) => cancelled = cancel;

            document.Save();

            Assert.False(cancelled);
            Assert.True(document.Saved);
            // Only the autosave event is raised: an automatic save never counts as a UI save or a
            // save by code.
            Assert.Equal(new[] { "auto" }, raised);
        }
    }
}
