/*
 * Static helpers for the add-in's working folder in the system temp directory, for the command
 * line that makes an application write RTF output, and for file-name checks. Files directly in
 * that folder count as temporary. They can be copied to a permanent folder or deleted, while files
 * elsewhere are left alone. The RTF helpers build the output path in that folder and the quoted
 * /rtf arguments used when starting an application.
 */
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Text.RegularExpressions;
using System.Windows;
using SyreRex.DataObjects;

namespace SyreRex.Services
{
    public class FileService
    {
        /// <summary>
        /// Returns the new path only when the source exists directly in the temp folder and the
        /// target name is free. Otherwise it returns an empty string, after a message if the target
        /// already exists, so File.Copy is never asked to overwrite.
        /// </summary>
        public static string CopyFileFromTemporaryPathToPermanentPath(string sourcefilename, string destinationpath)
        {            
            if (File.Exists(sourcefilename) && FileHasTemporaryPath(sourcefilename))
            {
                string filename = System.IO.Path.GetFileName(sourcefilename);
                string destinationfilename = System.IO.Path.Combine(destinationpath, filename);
                if (File.Exists(destinationfilename))
                {
                    MessageBox.Show("Kan rekenbestand " + sourcefilename + " niet kopiëren omdat het bestand " + destinationfilename + " al bestaat.\n Verwijdert u alsublieft dit bestand van de aangegeven plek.", "Kopiëren bestand", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return string.Empty;
                }
                
                File.Copy(sourcefilename, destinationfilename);
                return destinationfilename;
            }
            else
            {
                return string.Empty;
            }
        }

        static private bool FileHasTemporaryPath(string filename)
        {
            // Only the direct folder is compared, as exact strings. GetTempPathWordAddIn ends with
            // a separator, so GetDirectoryName of it yields the WordAddIn folder itself. A file in
            // a subfolder, or one spelled with different casing, does not count.
            return System.IO.Path.GetDirectoryName(filename) == System.IO.Path.GetDirectoryName(GetTempPathWordAddIn());
        }

        public static string GetTempPathWordAddIn()
        {
            // The trailing separator matters, because CreateTemporaryRtfOutputFile appends a name
            // to this path by string concatenation.
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), @"WordAddIn\");            
        }

        static public bool DeleteTemporaryFile(string filename)
        {
            if(File.Exists(filename) && FileHasTemporaryPath(filename))
            {
                File.Delete(filename);
                return true;
            }
            else
            {
                return false;
            }
        }

        static public string CreateTemporaryRtfOutputFile(string filename)
        {
            // For example, calc.ext gives the path of calc.rtf in the temp folder. The name must
            // carry no folder, as RtfOutputService passes it.
            return GetTempPathWordAddIn() + System.IO.Path.ChangeExtension(filename, ".rtf");
        }

        public static string WrapWithQuotes(string filepath)
        {                                    
            string q = @"""";                       
            return q + filepath + q;
        }
        // Wordaddin controller process -> starts applications(this program) 
        // The outputfile is conefilename.rtf
        // The jsprocess is started with /rtf argument and the cefilename and the full path for rtf.
        // When the application is ready it will exit and the controller process will detect this.
        // The rtfoutputfile import will start and after that the controlling process wil delete the outputfile.           
        public static string CreateRtfOutputArgument(string filepath, string rtfoutputfilepath)
        {
            // For example, C:\a.ext and C:\b.rtf give /rtf "C:\a.ext" "C:\b.rtf". The quotes keep
            // paths with spaces together as one argument each.
            return "/rtf " + WrapWithQuotes(filepath) + " " + WrapWithQuotes(rtfoutputfilepath);
        }

        /// <summary>
        /// A name is valid only if it is non-empty, has no characters that are invalid in file
        /// names and does not name an existing file in sourcefolder.
        /// </summary>
        public static bool IsValidFileName(string sourcefolder, string filename)
        {
            //https://rosettacode.org/blog/2013/10/01/special_characters_and_file_names
            return
                   !string.IsNullOrEmpty(filename)
                && (filename.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0)
                && !File.Exists(System.IO.Path.Combine(sourcefolder, filename));
        }

        public static string ExcludeInvalidFileNameChars(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars());
                // The invalid characters are escaped into one character class, so a:b?c becomes
                // abc. A name made only of invalid characters becomes empty.
                Regex invalidCharsRegex = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));

                // Replace all Chars it find with ""
                fileName = invalidCharsRegex.Replace(fileName, "");
                return fileName;
            }
            return string.Empty;
        }

        public static SyreRexModule GetBelnonixAddIn()
        {
            return SyreRexModule.CurrentInstance;                        
        }

        public static bool IsBelnonixFile(string filePath)
        {            
            // The extension is compared without its dot. Any application from
            // GetBelnonixApplications with that extension counts.
            var extension = System.IO.Path.GetExtension(filePath).Trim(new char[] { '.' });
            return ApplicationsService.GetBelnonixApplications().Any(ApplicationsService.ApplicationWithEqualFileExtension(extension));
        }

        public static bool IsStartedFromConstructExtension(string extension)
        {                    
            var extensionWithoutDot = extension.Trim(new char[] { '.' });
            // Only these two extensions count, compared case-sensitively after dots are trimmed
            // from both ends.
            if(extensionWithoutDot == "crww" || extensionWithoutDot == "cdlw")
            {
                return true;
            }
            return false;
            
        }
    }
}
