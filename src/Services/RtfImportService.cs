/*
 * Imports an application's RTF output into the active Word document at a bookmark. ImportFileAsRtf
 * has RtfOutputService run the application and produce the RTF. ImportFile then either replaces
 * the contents of an existing bookmark, keeping its document variable, or inserts the file after
 * the selection and bookmarks it. The new bookmark replaces the file's old one, and the temporary
 * RTF is deleted.
 */
using SyreRex.Models;
using Microsoft.Office.Interop.Word;

namespace SyreRex.Services
{
    public class RtfImportService 
    {
        BelnonixWordApplicationViewModel _belnonixWordApplicationViewModel;

        public RtfImportService(BelnonixWordApplicationViewModel belnonixWordApplicationviewmodel)
        {
            _belnonixWordApplicationViewModel = belnonixWordApplicationviewmodel;
        }

        public void ImportFileAsRtf(BelnonixFile belnonixfile)
        {
            string filepath = belnonixfile.FullPath;

            RtfOutputService rtfOutputService = new RtfOutputService();
            // An empty result means the application was unknown or not ready, and the file's
            // bookmark is then left unchanged.
            var outputFile = rtfOutputService.CreateOutputFile(filepath);
            if(!string.IsNullOrEmpty(outputFile))
            {
                // The bookmark name decides between replacing existing contents and inserting at
                // the selection.
                BelnonixBookmark newBelnonixBookmark = ImportFile(outputFile, belnonixfile.BelnonixBookmark.BookmarkName ?? "");
                belnonixfile.BelnonixBookmark = newBelnonixBookmark;
                rtfOutputService.DeleteOutputFile();
            }            

        }

        private Bookmark ReplaceBookmarkContents(Bookmark bookmark, string filename)
        {
            // Replace existing bookmark
            _Document doc = _belnonixWordApplicationViewModel.WordApplication.ActiveDocument;
            Microsoft.Office.Interop.Word.Paragraphs paragraphs = doc.Content.Paragraphs;

            // A collapsed range at the bookmark start gets a new paragraph, and the RTF is
            // inserted there. Everything from just before the end of that paragraph to the old
            // bookmark end is then deleted, so the old contents are replaced.
            object start = bookmark.Range.Start;
            object end = bookmark.Range.Start;
            Range tempRange = doc.Range(ref start, ref end);
            tempRange.InsertParagraphBefore();

            Microsoft.Office.Interop.Word.Paragraph paragraph = paragraphs.Add(tempRange);
            paragraph.Range.InsertFile(filename, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

            start = paragraph.Range.End - 1;
            end = bookmark.Range.End;
            Range deleteRange = doc.Range(ref start, ref end);
            deleteRange.Delete(System.Type.Missing, System.Type.Missing);
                        
            var bookmarkname = bookmark.Name;
            // The bookmark is recreated under the same name over the range it spans after the
            // edits, and the new object is returned.
            start = bookmark.Range.Start;
            end = bookmark.Range.End;            
            Range oldBookMarkRange = doc.Range(ref start, ref end);
            bookmark.Delete();
                              
            return doc.Bookmarks.Add(bookmarkname, oldBookMarkRange);
        }

        private Bookmark CreateBookmarkCalculation(string bookmarkname, Range bookmarkRange, string fileName)
        {
            Microsoft.Office.Interop.Word._Application app = _belnonixWordApplicationViewModel.WordApplication;

            object start = bookmarkRange.Start;
            Microsoft.Office.Interop.Word.Range endFileRange = app.ActiveDocument.Content;
            // The distance from the bookmark end to the document end stays the same after
            // inserting at the bookmark end. Subtracting it from the new document end therefore
            // gives the end of the inserted text. For example, a 100-character document with the
            // range ending at 40 gives offset 60; inserting 25 moves the end to 125, so the
            // bookmark ends at 65.
            int offset = endFileRange.End - bookmarkRange.End;

            // Collapsing to the end inserts after the selected text. The bookmark still starts at
            // the selection start, so it covers the selection plus the import.
            bookmarkRange.Collapse(WdCollapseDirection.wdCollapseEnd);
            bookmarkRange.InsertFile(fileName, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

            // Create bookmark on the added contents
            object end = endFileRange.End - offset;
            Range range = app.ActiveDocument.Range(ref start, ref end);
            return app.ActiveDocument.Bookmarks.Add(bookmarkname, range);
        }

        public BelnonixBookmark ImportFile(string fileName, string bookmarkname)
        {
            Microsoft.Office.Interop.Word._Application app = _belnonixWordApplicationViewModel.WordApplication;
            // Replacing assumes the document's file collection holds a file for this bookmark
            // name. Its variable is carried to the new bookmark so the stored path stays linked.
            if (_belnonixWordApplicationViewModel.ActiveDocumentViewModel.Document.Bookmarks.Exists(bookmarkname))
            {
                BelnonixFile updatedbelnonixfile = _belnonixWordApplicationViewModel.ActiveDocumentViewModel.BelnonixFiles.GetBelnonixFile(bookmarkname);
                Bookmark oldbookmark = updatedbelnonixfile.BelnonixBookmark.Bookmark;
                Variable wordaddinfile = updatedbelnonixfile.BelnonixBookmark.Variable;

                return new BelnonixBookmark(ReplaceBookmarkContents(oldbookmark, fileName)) {Variable = wordaddinfile };
            }
            else
            {
                // Without a bookmark of that name, the import goes after the current selection and
                // the returned bookmark has no variable.
                Range selectedRange = app.Selection.Range;
                return new BelnonixBookmark(CreateBookmarkCalculation(bookmarkname, selectedRange, fileName));
            }            
        }
    }
}
