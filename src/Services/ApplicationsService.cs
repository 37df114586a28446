/*
 * Builds the fixed catalogue of Belnonix analysis programs and fills in each entry's install
 * details from an XML file whose path is kept in settings. The static constructor reads the
 * settings service and calls Reset, which makes sure the XML path setting has a value and loads
 * that file into XmlRoot. Each call to GetBelnonixApplications then creates fresh entries,
 * resolves their configuration keys through settings and runs UpdateData against XmlRoot. Lookups
 * by file extension, install checks and path building all work on these fresh entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Environment = System.Environment;
using SyreRex.DataObjects;

namespace SyreRex.Services
{
    public static class ApplicationsService
    {
        /// <summary>
        /// Assigned once in the static constructor; every setting read and write in the class goes
        /// through it.
        /// </summary>
        private static readonly ISettingsService _settings;

        /// <summary>
        /// Root of the loaded XML file, or null while no file has been read; UpdateData reads
        /// install details from its child elements.
        /// </summary>
        private static XElement XmlRoot { get; set; }

        /// <summary>
        /// Only fills in the default path when the setting is empty, so a path the user chose is
        /// never replaced; Commit saves the default.
        /// </summary>
        private static void InitializeApplicationSettings()
        {
            if (string.IsNullOrEmpty(_settings.GetValue(Consts.BelnonixXMLFilePathSetting)))
            {
                // The default is the XML file TsWin.xml, in a folder named by
                // Consts.BelnonixStructuralAnalysis under the roaming application data folder.
                _settings.SetValue(Consts.BelnonixXMLFilePathSetting, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Consts.BelnonixStructuralAnalysis + "\\TsWin.xml");
                _settings.Commit();
            }
        }

        static ApplicationsService()
        {
            _settings = SyreRexModule.GetSettings();
            // Runs before any member of the class is first used, so XmlRoot is loaded before the
            // first catalogue is built.
            Reset();
        }

        /// <summary>
        /// Can be called again to reload the XML after the path setting or the file has changed;
        /// later catalogues then use the new XmlRoot.
        /// </summary>
        public static void Reset()
        {
            InitializeApplicationSettings();
            var belnonixWin = _settings.GetValue(Consts.BelnonixXMLFilePathSetting);
            // When the folder or the file is missing, nothing is loaded and XmlRoot keeps its
            // previous value.
            if (Directory.Exists(Path.GetDirectoryName(belnonixWin)) && File.Exists(belnonixWin))
            {
                try
                {
                    using (var reader = new StreamReader(belnonixWin, Encoding.UTF8))
                        XmlRoot = XElement.Load(reader);
                }
                catch (Exception ex)
                {
                    // The message includes the exception text, which for malformed XML names the
                    // line at fault; XmlRoot then keeps its previous value.
                    var message = $"Fout bij het lezen van {belnonixWin}.\n\nDe volgende foutmelding treedt op: {ex.Message}\n\nProbeer uw bestand op het aangegeven regelnummer te verbeteren.";
                    MessageBox.Show(message, "Foutmelding", MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        private static string Get(string settingkey)
        {
            return _settings.GetValue(settingkey);
        }

        /// <summary>
        /// ConfigKey is not stored as passed: the given key names a setting, and the value of that
        /// setting becomes the element name looked up in the XML.
        /// </summary>
        private static ApplicationData CreateApplicationData(int id, string name, string exename, string extension, string configurationkey)
        {
            return new ApplicationData
            {
                Id = id,
                Name = name,
                ExeName = exename,
                Extension = extension,
                ConfigKey = Get(configurationkey)
            };
        }

        public static IEnumerable<ApplicationData> GetBelnonixApplications()
        {
            // Entries 12 and 13 reuse the executable and configuration key of entries 1 and 3, so
            // they share install details and differ only in name and extension.
            var applications = new List<ApplicationData>
            {                                                                                                           //KEYS TO APP SETTING XML
                CreateApplicationData(1, "Liggers",           "twdlg", "dlw", Consts.LiggersConfigurationKeySetting),
                CreateApplicationData(2, "Balkroosters",      "twgrd", "grw", Consts.BalkroostersConfigurationKeySetting),
                CreateApplicationData(3, "Raamwerken",        "twrmw", "rww", Consts.RaamwerkenConfigurationKeySetting),
                CreateApplicationData(4, "Verbindingen",      "twvrb", "vrb", Consts.VerbindingenConfigurationKeySetting),
                CreateApplicationData(5, "Kolomwapening",     "twkol", "klw", Consts.KolomwapeningConfigurationKeySetting),
                CreateApplicationData(6, "MN Kappa",          "twmnk", "mnk", Consts.MnKappaConfigurationKeySetting),
                CreateApplicationData(7, "Wapeningstabellen", "twwpt", "wpt", Consts.WapeningstabellenConfigurationKeySetting),
                CreateApplicationData(8, "Paalfunderingen",   "twpvw", "pvw", Consts.PaalfunderingenConfigurationKeySetting),
                CreateApplicationData(9, "Damwanden",         "twdam", "dmw", Consts.DamwandenConfigurationKeySetting),
                CreateApplicationData(10, "Fundering op staal", "twFnd", "fsw", Consts.FunderingenOpStaalConfigurationKeySetting),
                CreateApplicationData(11, "Construct", "twcon", "cnw", Consts.ConstructConfigurationKeySetting),
                CreateApplicationData(12, "Construct Liggers", "twdlg", "cdlw", Consts.LiggersConfigurationKeySetting),
                CreateApplicationData(13, "Construct Raamwerken", "twrmw", "crww", Consts.RaamwerkenConfigurationKeySetting)
            };

            applications.ForEach(UpdateData);
            // The returned list is sorted by display name, not by Id.
            return applications.OrderBy(x => x.Name).ToList();
        }

        public static ApplicationData GetBelnonixApplication(string filepath)
        {
            var applications = GetBelnonixApplications();
            // For "C:\work\beam.DLW" the extension is "DLW"; the comparison ignores case, so it
            // matches "dlw" and returns the Liggers entry. A path without an extension gives an
            // empty string, which matches no entry, so the result is null.
            var extension = Path.GetExtension(filepath).Replace(".", string.Empty);
            return applications.FirstOrDefault(ApplicationWithEqualFileExtension(extension));
        }

        internal static Func<ApplicationData, bool> ApplicationWithEqualFileExtension(string fileExtension)
        {
            return a => fileExtension.Equals(a.Extension, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Adds a trailing backslash when there is none, for example "C:\Apps" becomes "C:\Apps\";
        /// a null Directory becomes "\".
        /// </summary>
        public static void RepairApplicationPath(ApplicationData application)
        {
            if (application?.Directory?.EndsWith("\\") != true)
            {
                application.Directory += "\\";
            }
        }

        public static string GetBelnonixApplicationPath(ApplicationData application)
        {
            // Always inserts a backslash, so Directory "C:\Apps" with ExeName "twdlg" gives
            // "C:\Apps\twdlg.exe".
            return application.Directory + "\\" + application.ExeName + ".exe";
        }

        public static bool IsBelnonixApplicationInstalled(ApplicationData application)
        {
            // Only the extension of the argument is used; install state and directory come from a
            // freshly built entry, not from the object passed in.
            var belnonixApp = GetBelnonixApplications().FirstOrDefault(ApplicationWithEqualFileExtension(application.Extension));
            if (belnonixApp == null)
            {
                return false;
            }

            var fileExists = File.Exists(GetBelnonixApplicationPath(belnonixApp));
            // Both conditions must hold: the XML has to list the program, and its executable must
            // exist on disk.
            if (belnonixApp.IsInstalled == false || fileExists == false)
            {
                return false;
            }

            return true;
        }

        private static void UpdateData(ApplicationData application)
        {
            // Matches the first child of the root whose element name equals the resolved
            // ConfigKey; with no XML loaded this yields null and the entry stays uninstalled.
            var belnonixProgram = XmlRoot?.Elements().FirstOrDefault(x => x.Name == application.ConfigKey);
            var aanwezig = belnonixProgram?.Elements();
            // The program counts as installed only when its element has at least one child
            // element; an empty element is treated like a missing one.
            if (aanwezig != null && aanwezig.Any())
            {
                application.IsInstalled = true;
                // Directory and UserSettingsDirectory take the value of the first attribute of the
                // PakketDir and UserDir elements, and become null when those elements are absent.
                application.Directory = aanwezig.FirstOrDefault(x => x.Name == "PakketDir")?.FirstAttribute.Value;
                application.UserSettingsDirectory = aanwezig.FirstOrDefault(x => x.Name == "UserDir")?.FirstAttribute.Value;
            }

            // The description is read from readme_v5.txt in the program directory, and only when
            // that directory and the file both exist.
            if (String.IsNullOrEmpty(application.Directory) == false &&
                Directory.Exists(application.Directory) &&
                File.Exists(Path.Combine(application.Directory, "readme_v5.txt")))
            {
                application.Description = File.ReadAllText(Path.Combine(application.Directory, "readme_v5.txt"));
            }
        }
    }
}
