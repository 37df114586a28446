/*
 * Rebuilds the add-in's model of a Word document from the document's own variables and bookmarks.
 * Each variable whose name carries the add-in prefix holds a stored path to a calculation file.
 * BuildDocument first lets the version fixer update these variables and bookmarks. It then pairs
 * each variable with the bookmark of the same name and resolves the stored path. Each resulting
 * file is added to the document's collection with false as Add's second argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyreRex.Models;
using SyreRex.Services.VersionFixes;
using DocVariable = Microsoft.Office.Interop.Word.Variable;
using Microsoft.Office.Interop.Word;
using System.Windows;
using SyreRex.DataObjects;

namespace SyreRex.Services
{
    public class BelnonixWordDocumentViewModelBuildService
    {        
        BelnonixWordDocumentViewModel _belnonixWordDocument;


        public BelnonixWordDocumentViewModelBuildService(BelnonixWordDocumentViewModel belnonixworddocument)
        {
            _belnonixWordDocument = belnonixworddocument;
        }

        public bool IsWordAddInDocument()
        {
            // True as soon as any document variable name starts with the add-in prefix; bookmarks
            // are not checked here.
            return GetVariables(v => true)?.FirstOrDefault(HasWordAddInPrefix) != null;
        }

        private FileInfo CreateFileInfo(string path)
        {
            try
            {
                return new FileInfo(path);
            }
            catch (Exception e)
            {               
                // FileInfo throws on malformed or too long paths. The message is shown and null is
                // returned, so BuildDocument skips that variable.
                MessageBox.Show("Het volgende pad " + path + " geeft het volgende probleem: " + e.Message);                               
            }
            return null;
        }

        private FileInfo GetFileInfo(DocVariable pathVariable)
        {
            if (pathVariable == null)
            {
                return null;
            }
            // The first part of the value is used as a path on its own. The second part, when
            // present, is used as a path relative to the document's folder.
            string[] paths = pathVariable.Value.Split(new string[] { Consts.PathSplitterSymbol }, StringSplitOptions.None);
            int pathsCount = paths.Count();
            string filepath = string.Empty;
            if (pathsCount > 1)
            {
                string relativepath = paths[1];
                string containingDirectory = Path.GetDirectoryName(_belnonixWordDocument.Document.FullName);

                // When the document folder or the relative part is empty, the first part is used
                // directly.
                if(containingDirectory == string.Empty || relativepath == string.Empty)
                {
                    if (pathsCount > 0)
                    {
                        return CreateFileInfo(paths[0]);
                    }
                }
                // Otherwise the relative part wins if the file exists there. For example, folder
                // C:\Docs with ..\Calc\a.ext gives C:\Calc\a.ext. If that file does not exist,
                // control falls through to the first part.
                filepath = Path.GetFullPath(Path.Combine(containingDirectory, relativepath));
                if (File.Exists(filepath))
                {
                    return CreateFileInfo(filepath);
                }
            }
            if (pathsCount > 0)
            {
                filepath = paths[0];
                return CreateFileInfo(filepath);
            }
            return null;
        }

        public void BuildDocument()
        {
            IEnumerable<Bookmark> bookmarks = GetBookmarks(HasWordAddInPrefix);            
            IEnumerable<DocVariable> variables = GetVariables(HasWordAddInPrefix);

            // The fixer works on lists taken before the loop. The loop enumerates the deferred
            // Where again, so it sees the variables as they are after the fixes.
            VersionFixer versionFixer = new VersionFixer(_belnonixWordDocument, variables.ToList(), bookmarks.ToList());
            versionFixer.ApplyFixesIfNeeded();

            foreach (DocVariable variable in variables)
            {
                Bookmark bookmark = GetBookmarks(b => b.Name == variable.Name)?.FirstOrDefault();
                if(variable == null)
                {
                    continue;
                }
                
                // A variable with no bookmark of the same name is still wrapped, by name and with
                // null as the second argument, so its file can be listed. The variable is attached
                // either way.
                BelnonixBookmark belnonixbookmark = (bookmark == null) ? new BelnonixBookmark(variable.Name, null) : new BelnonixBookmark(bookmark) ;
                belnonixbookmark.Variable = variable;
                
                var pathToCalculationFile = GetFileInfo(variable);

                if (pathToCalculationFile != null)
                {
                    // Create can return null; such files are not added.
                    BelnonixFile belnonixfile = BelnonixFile.Create(pathToCalculationFile.FullName, belnonixbookmark);
                    if(belnonixfile != null)
                    {
                        _belnonixWordDocument.BelnonixFiles.Add(belnonixfile,false);
                    }                    
                }
            }
        }
        private bool HasWordAddInPrefix(Bookmark b)
        {
            return b.Name.StartsWith(Consts.prefixForBookmarks);
        }
        private bool HasWordAddInPrefix(DocVariable v)
        {
            return v.Name.StartsWith(Consts.prefixForBookmarks);
        }

        private IEnumerable<Bookmark> GetBookmarks(System.Func<Bookmark, bool> predicate)
        {
            return _belnonixWordDocument.Document.Bookmarks.OfType<Bookmark>().Where(predicate);
        }
        private IEnumerable<DocVariable> GetVariables(System.Func<DocVariable, bool> predicate)
        {
            return _belnonixWordDocument.Document.Variables.OfType<DocVariable>().Where(predicate);
        }
    }
}
