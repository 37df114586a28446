/*
 * Starts a new calculation for an installed application and links the resulting file to the
 * current Word document. Start builds a target path beside the saved document, or in the add-in
 * temp folder when the document is unsaved. It then runs the new-calculation command on that path.
 * The file is registered with the document's collection only if the command left it on disk.
 */
using System.IO;
using SyreRex.Commands;
using SyreRex.DataObjects;
using SyreRex.Models;

namespace SyreRex.Services
{
    public class BelnonixFileCreationService
    {
        BelnonixWordDocumentViewModel _belnonixWordDocumentViewModel;

        public BelnonixFileCreationService(BelnonixWordDocumentViewModel belnonixworddocumentviewmodel)
        {
            _belnonixWordDocumentViewModel = belnonixworddocumentviewmodel;
        }

        public void Start(ApplicationData application)
        {
            
            if(!ApplicationsService.IsBelnonixApplicationInstalled(application))
            {
                return;
            }          
         
            BelnonixFile belnonixfile = Create(string.Empty, application);
            new NewCalculationCommand(application, belnonixfile).Execute();

            if(belnonixfile.Exists())
            {
                _belnonixWordDocumentViewModel.BelnonixFiles.Add(belnonixfile,true);
            }
        }

        private BelnonixFile Create(string filename, ApplicationData application)
        {
            string path = string.Empty;
            bool temporary = false;
            if (_belnonixWordDocumentViewModel.Saved)
            {
                path = Path.GetDirectoryName(_belnonixWordDocumentViewModel.Document.FullName);
            }
            else
            {
                path = FileService.GetTempPathWordAddIn();
                temporary = true;
            }
            
            // Start passes an empty name, so the file name is only the extension. For example,
            // Extension "ext" gives ".ext" in the chosen folder. The Temporary flag records the
            // temp-folder case.
            BelnonixFile file = BelnonixFile.Create(Path.Combine(path,  filename + "." + application.Extension), null);
            file.Temporary = temporary;
            return file;
        }
        public bool IsValidFileName()
        {
            return true;
        }
    }

}
