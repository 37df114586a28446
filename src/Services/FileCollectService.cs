/*
 * Packs a problem-analysis zip on the user's desktop for the current document. Collect replaces
 * any earlier archive and adds each calculation file that exists on disk. It also adds the
 * settings XML of each application those files refer to and the configured settings file. Last
 * comes a text entry with the document and add-in versions, the bookmark-to-path list and the
 * missing paths. The method returns true only when the archive was written to the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using SyreRex.DataObjects;
using SyreRex.Models;

namespace SyreRex.Services
{
    public class FileCollectService
    {
        BelnonixWordDocumentViewModel _belnonixWordDocumentViewModel;
        public FileCollectService(BelnonixWordDocumentViewModel belnonixWordDocumentViewModel)
        {
            _belnonixWordDocumentViewModel = belnonixWordDocumentViewModel;
        }
        public bool Collect()
        {
            string archiveFileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\ProbleemAnalyseBelnonix.zip";
            BelnonixFileCollection fileCollection = _belnonixWordDocumentViewModel.BelnonixFiles;
            bool success = false;

            try
            {
                // File.Delete does not throw when the file is absent. If it throws for another
                // reason, such as the archive being open elsewhere, the finally block still runs,
                // finds the file present and writes nothing. The exception then leaves the method.
                File.Delete(archiveFileName);
            }
            finally
            {
                // ZipArchiveMode.Create needs a new file, so the archive is built only once the
                // old one is gone.
                if (!File.Exists(archiveFileName))
                {
                    using (ZipArchive archive = ZipFile.Open(archiveFileName, ZipArchiveMode.Create))
                    {
                        // The list is taken once, so the same files drive both the archive entries
                        // and the listing in the text entry.
                        List<BelnonixFile> techfiles = fileCollection.CalculationFiles.ToList();
                        List<string> notFoundFiles = new List<string>();
                        techfiles.ForEach((BelnonixFile f) =>
                        {                            
                            if (File.Exists(f.FullPath))
                            {
                                // Entries take file name plus extension without any folder, so the
                                // archive is flat.
                                archive.CreateEntryFromFile(f.FullPath, f.FileName + f.Extension);
                            }
                            else
                            {
                                notFoundFiles.Add(f.FullPath);
                            }
                        });

                        // The distinct application names of the files select which applications
                        // have their user settings file copied.
                        IEnumerable<string> appReferencesInProject = fileCollection.CalculationFiles.Select(f => f.ApplicationName).Distinct();
                        ApplicationsService.GetBelnonixApplications().Where(a => appReferencesInProject.Contains(a.Name)).ToList().ForEach((app) =>
                        {                            
                            // The directory is joined by plain concatenation, so
                            // UserSettingsDirectory must end with a separator.
                            string filePath = app.UserSettingsDirectory + app.ExeName + ".xml";
                            if (File.Exists(filePath))
                            {
                                archive.CreateEntryFromFile(filePath, app.ExeName + ".xml");
                            }
                        });

                        // The path comes from the add-in settings, and the file is stored as
                        // tswin.xml whatever its own name is.
                        string tswinfile = SyreRexModule.GetSettings().GetValue(Consts.BelnonixXMLFilePathSetting);
                        if (File.Exists(tswinfile))
                        {
                            archive.CreateEntryFromFile(tswinfile, "tswin.xml");
                        }

                        // The text entry is written after the file entries. Disposing the writer
                        // closes the entry stream before the archive is disposed.
                        ZipArchiveEntry zipInfo = archive.CreateEntry("MetaInformatie.txt");
                        using (StreamWriter writer = new StreamWriter(zipInfo.Open()))
                        {
                            writer.WriteLine("Meta-informatie.");
                            writer.WriteLine("===================================================================");
                            writer.WriteLine();
                            writer.WriteLine("Document versie Word Add-In: " + _belnonixWordDocumentViewModel.Version);
                            writer.WriteLine("Huidige  versie Word Add-In: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                            writer.WriteLine();
                            writer.WriteLine("Bookmarknaam \t\t Bestandslocatie");
                            writer.WriteLine();
                            techfiles.ForEach((BelnonixFile f) =>
                            {
                                // A file without a bookmark prints an empty name before the tab
                                // separators.
                                writer.WriteLine(f.BelnonixBookmark?.BookmarkName + " \t\t " + f.FullPath);
                            });
                            if (notFoundFiles.Count > 0)
                            {
                                writer.WriteLine();
                                writer.WriteLine("Niet gevonden bestanden:");
                                notFoundFiles.ForEach((f) =>
                                {
                                    writer.WriteLine(f ??  "");
                                });
                            }
                        }
                        success = true;    
                    }
                }
            }
            return success;
        }
    }

}
