/*
 * Converts a document that uses the older bookmark prefix into the add-in's model. For each
 * old-style bookmark, Convert looks in the document's folder for a file whose name contains the
 * bookmark name without its prefix. It links that file under a new bookmark over the same range.
 * The old bookmark is deleted once the new one exists.
 */
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SyreRex.Models;

namespace SyreRex.Services
{
    public class TechnodeskFileConversionService
    {
        BelnonixWordDocumentViewModel _belnonixWordDocument;

        public TechnodeskFileConversionService(BelnonixWordDocumentViewModel belnonixworddocument)
        {
            _belnonixWordDocument = belnonixworddocument;
        }

        public void Convert()
        {          
            List<Bookmark> technodeskBookmarks = GetBookmarks(HasTechnodeskPrefix).ToList();
            Document doc = _belnonixWordDocument.Document;

            // The legacy bookmarks are listed first, so deleting them inside this loop leaves the
            // list being enumerated unchanged.
            foreach(Bookmark b in technodeskBookmarks)
            {

                string path = doc.Path;
                var bookMarkFileName = b.Name.Replace(Consts.prefixForBookmarksTechnodesk, string.Empty);
                DirectoryInfo di = new DirectoryInfo(path);
                // The match is a wildcard search, so the first file containing the name anywhere
                // is taken. For example, the name part calc matches mycalc.ext.
                FileInfo fileInfo = di.GetFiles("*" + bookMarkFileName + "*").FirstOrDefault();
                if(fileInfo != null && fileInfo.Exists)
                {
                    string filename = fileInfo.FullName;
                    // The new bookmark name is derived from the full file path. It takes a
                    // duplicate of the old range, so it does not rely on the old bookmark's Range
                    // object.
                    BelnonixBookmark belnonixbookmark = new BelnonixBookmark(BelnonixBookmark.CreateValidBookMarkName(filename), b.Range.Duplicate);
                    BelnonixFile belnonixfile = BelnonixFile.Create(filename, belnonixbookmark);
                    // A matching file that is no calculation file gives null and is not linked.
                    if (belnonixfile != null)
                        _belnonixWordDocument.BelnonixFiles.Add(belnonixfile,true);
                    // The old bookmark is kept unless the new file actually got a Word bookmark,
                    // so nothing is lost when creating it failed.
                    if(belnonixfile?.BelnonixBookmark?.Bookmark != null)
                    {
                        b.Delete();
                    }
                }
            }
        }
        public bool IsTechnodeskFile()
        {
            // True if any bookmark name starts with the old prefix.
            return GetBookmarks(b => true)?.FirstOrDefault(HasTechnodeskPrefix) != null;            
        }
        private bool HasTechnodeskPrefix(Bookmark b)
        {
            return b.Name.StartsWith(Consts.prefixForBookmarksTechnodesk);
        }
        private IEnumerable<Bookmark> GetBookmarks(System.Func<Bookmark, bool> predicate)
        {
            return _belnonixWordDocument.Document.Bookmarks.OfType<Bookmark>().Where(predicate);
        }
    }
}
