/*
 * Writes an INI settings file for a calculation through the Windows profile-string API as soon as
 * the object is constructed.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using SyreRex.Infrastructural;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace SyreRex.Models
{
    public class BelnonixIniFile
    {
        /// <summary>
        /// WritePrivateProfileString creates the file and section when they are missing and
        /// overwrites existing keys.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);


        /// <summary>
        /// Writes the project name and title into the Algemeen section of
        /// &lt;belnonixfilename&gt;.ini, next to the Word document.
        /// </summary>
        public BelnonixIniFile(BelnonixWordDocumentViewModel documentviewmodel, string title, string belnonixfilename, string wordfilepath)
        {
            string projectName = documentviewmodel.ProjectName;

            // A null or empty path means the document has no folder yet, so the add-in's temporary
            // folder is used.
            if (string.IsNullOrEmpty(wordfilepath))
            {
                wordfilepath = GetWorkingPath();
            }

            // For example, a name "calc" and folder "C:\work" give "C:\work\calc.ini".
            string inifilepath = Path.Combine(wordfilepath, $"{belnonixfilename}.ini");

            // Under this API, a null project name deletes the Project key instead of writing it.
            WritePrivateProfileString("Algemeen", "Project", projectName, inifilepath);
            WritePrivateProfileString("Algemeen", "Onderdeel", title, inifilepath);
        }

        /// <summary>
        /// The add-in's temporary folder, where unsaved documents keep their calculation files.
        /// </summary>
        private string GetWorkingPath()
        {
            return Services.FileService.GetTempPathWordAddIn();
        }
    }
}
