// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word), which no package
// registry serves. It holds each document in memory: its text, named bookmarks whose ranges follow
// inserts and deletes, variables and a selection. InsertFile puts a file's text in as it is, and
// Save() raises the application's before-save event and marks the document saved. IsInAutosave is
// false unless set, so that a test can make a save automatic. The Save As dialog has no window here:
// its Show() does what OK does, saving the active document under its current name (raising the
// before-save event as a save does), and returns -1. No other Word feature is here.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }

    public enum WdWordDialog { wdDialogFileSaveAs = 84 }

    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);

    public class _Application
    {
        protected _Application()
        {
            Documents = new Documents((Application)this);
        }

        public Documents Documents { get; }

        /// <summary>The document added last; Word refuses this when no document is open.</summary>
        public Document ActiveDocument => Documents.Cast<Document>().Last();

        public Selection Selection => ActiveDocument.Selection;

        public Application Application => (Application)this;

        public Dialogs Dialogs => new Dialogs(ActiveDocument);
    }

    public class Dialogs
    {
        readonly Document _document;

        internal Dialogs(Document document)
        {
            _document = document;
        }

        public Dialog this[WdWordDialog Type] => new Dialog(_document);
    }

    public class Dialog
    {
        readonly Document _document;

        internal Dialog(Document document)
        {
            _document = document;
        }

        /// <summary>Does what OK does in Word's Save As dialog and returns -1.</summary>
        public int Show()
        {
            _document.Save();
            return -1;
        }
    }

    public class Application : _Application
    {
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

        internal void OnDocumentBeforeSave(Document document, ref bool saveAsUI, ref bool cancel)
        {
            DocumentBeforeSave?.Invoke(document, ref saveAsUI, ref cancel);
        }
    }

    public class Documents : IEnumerable
    {
        readonly Application _application;
        readonly List<Document> _documents = new List<Document>();

        internal Documents(Application application)
        {
            _application = application;
        }

        public int Count => _documents.Count;

        /// <summary>A new document named like Word names one, or one with the given full name, made active.</summary>
        public Document Add(string fullName = null)
        {
            var document = new Document(_application, fullName ?? "Document" + (_documents.Count + 1));
            _documents.Add(document);
            return document;
        }

        public IEnumerator GetEnumerator() => _documents.GetEnumerator();
    }

    public class _Document
    {
        readonly List<Range> _ranges = new List<Range>();

        internal _Document(Application application, string fullName)
        {
            Application = application;
            FullName = fullName;
            Bookmarks = new Bookmarks(this);
            Selection = new Selection(new Range(this, 0, 0));
        }

        internal string Text { get; private set; } = "";

        public Application Application { get; }

        public string FullName { get; }

        /// <summary>The folder of the document, empty while it has never been saved to disk.</summary>
        public string Path => System.IO.Path.GetDirectoryName(FullName);

        public bool Saved { get; set; } = true;

        public bool IsInAutosave { get; set; }

        public Bookmarks Bookmarks { get; }

        public Variables Variables { get; } = new Variables();

        public Selection Selection { get; }

        public Range Content => new Range(this, 0, Text.Length);

        public Range Range(ref object Start, ref object End) => new Range(this, (int)Start, (int)End);

        public void Save()
        {
            bool saveAsUI = false, cancel = false;
            Application.OnDocumentBeforeSave((Document)this, ref saveAsUI, ref cancel);
            if (!cancel)
            {
                Saved = true;
            }
        }

        internal void Track(Range range) => _ranges.Add(range);

        /// <summary>
        /// Ranges starting after the position move along; a range that ends after it grows, so text
        /// put at the start of a bookmark falls inside it and text put at its end does not.
        /// </summary>
        internal void Insert(int position, string text)
        {
            Text = Text.Insert(position, text);
            Saved = false;
            foreach (Range range in _ranges)
            {
                if (range.Start > position) range.Start += text.Length;
                if (range.End > position) range.End += text.Length;
            }
        }

        internal void Remove(int start, int end)
        {
            Text = Text.Remove(start, end - start);
            Saved = false;
            foreach (Range range in _ranges)
            {
                range.Start = range.Start <= start ? range.Start : System.Math.Max(start, range.Start - (end - start));
                range.End = range.End <= start ? range.End : System.Math.Max(start, range.End - (end - start));
            }
        }
    }

    public class Document : _Document
    {
        internal Document(Application application, string fullName) : base(application, fullName)
        {
        }
    }

    public class Range
    {
        readonly _Document _document;

        internal Range(_Document document, int start, int end)
        {
            _document = document;
            Start = start;
            End = end;
            document.Track(this);
        }

        public int Start { get; set; }

        public int End { get; set; }

        /// <summary>Kept on this range only: the stand-in does no formatting.</summary>
        public object Style { get; set; }

        public Range Duplicate => new Range(_document, Start, End);

        public Paragraphs Paragraphs => new Paragraphs(_document);

        public int Delete(ref object Unit, ref object Count) => Delete(Unit, Count);

        public int Delete(object Unit, object Count)
        {
            int deleted = End - Start;
            _document.Remove(Start, End);
            return deleted;
        }

        /// <summary>The range grows to hold the text put before it.</summary>
        public void InsertBefore(string Text)
        {
            int length = End - Start;
            _document.Insert(Start, Text);
            End = Start + length + Text.Length;
        }

        public void InsertParagraphBefore() => InsertBefore("\r");

        /// <summary>Puts the file's text in at the start of the range, which grows to hold it.</summary>
        public void InsertFile(string FileName, object Range, object ConfirmConversions, object Link, object Attachment)
        {
            InsertBefore(File.ReadAllText(FileName));
        }

        public void Collapse(object Direction)
        {
            if ((WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd) Start = End;
            else End = Start;
        }

        public void Select() => _document.Selection.SetRange(Start, End);
    }

    public class Selection
    {
        readonly Range _range;

        internal Selection(Range range)
        {
            _range = range;
        }

        public int Start { get => _range.Start; set => _range.Start = value; }

        public int End { get => _range.End; set => _range.End = value; }

        public Range Range => _range.Duplicate;

        public void SetRange(int Start, int End)
        {
            _range.Start = Start;
            _range.End = End;
        }

        public void Collapse(ref object Direction) => _range.Collapse(Direction);
    }

    public class Bookmarks : IEnumerable
    {
        readonly _Document _document;
        readonly List<Bookmark> _bookmarks = new List<Bookmark>();

        internal Bookmarks(_Document document)
        {
            _document = document;
        }

        /// <summary>A bookmark of the same name is replaced, as in Word.</summary>
        public Bookmark Add(string Name, object Range)
        {
            _bookmarks.RemoveAll(b => b.Name == Name);
            var range = (Range)Range;
            var bookmark = new Bookmark(this, Name, new Range(_document, range.Start, range.End));
            _bookmarks.Add(bookmark);
            return bookmark;
        }

        public bool Exists(string Name) => _bookmarks.Any(b => b.Name == Name);

        internal void Remove(Bookmark bookmark) => _bookmarks.Remove(bookmark);

        public IEnumerator GetEnumerator() => _bookmarks.ToList().GetEnumerator();
    }

    public class Bookmark
    {
        readonly Bookmarks _bookmarks;
        readonly Range _range;

        internal Bookmark(Bookmarks bookmarks, string name, Range range)
        {
            _bookmarks = bookmarks;
            Name = name;
            _range = range;
        }

        public string Name { get; }

        public Range Range => _range.Duplicate;

        public void Select() => _range.Select();

        public void Delete() => _bookmarks.Remove(this);
    }

    public class Variables : IEnumerable
    {
        readonly List<Variable> _variables = new List<Variable>();

        public Variable Add(string Name, object Value)
        {
            var variable = new Variable(this, Name, (string)Value);
            _variables.Add(variable);
            return variable;
        }

        internal void Remove(Variable variable) => _variables.Remove(variable);

        public IEnumerator GetEnumerator() => _variables.GetEnumerator();
    }

    public class Variable
    {
        readonly Variables _variables;

        internal Variable(Variables variables, string name, string value)
        {
            _variables = variables;
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; set; }

        public void Delete() => _variables.Remove(this);
    }

    public class Paragraphs
    {
        readonly _Document _document;

        internal Paragraphs(_Document document)
        {
            _document = document;
        }

        /// <summary>Adds an empty paragraph before the range and returns it.</summary>
        public Paragraph Add(object Range)
        {
            int position = ((Range)Range).Start;
            _document.Insert(position, "\r");
            return new Paragraph(new Range(_document, position, position + 1));
        }
    }

    public class Paragraph
    {
        internal Paragraph(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }
}
