/*
 * Holds an editable copy of a fixed set of string settings read from an ISettingsService, for a
 * configuration screen. The constructor reads every value once through Get, and the properties
 * then change only the in-memory fields, so nothing reaches the settings store until
 * SaveConfiguration runs. SaveConfiguration writes all twelve values back through Set, commits the
 * service and then calls ApplicationsService.Reset. Only the XML file path raises a
 * property-change notification, and it can also be chosen with a file dialog that starts from the
 * current path.
 */
using System.Windows;
using System.IO;

using SyreRex.Services;
using SyreRex.DataObjects;
using SyreRex.Infrastructural;

namespace SyreRex.Models
{
    public class ApplicationConfigurationViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Settings store that supplies the starting values and receives them back on save; set
        /// once by the constructor.
        /// </summary>
        ISettingsService _settingsService;

        /// <summary>
        /// Edited copy of the XML path setting, written back only by SaveConfiguration.
        /// </summary>
        string _belnonixWindowsApplicationXmlFilePath;
        /// <summary>
        /// Each key field below pairs with one Consts setting name, read in the constructor and
        /// written under the same name in SaveConfiguration, so adding a setting needs a field, a
        /// Get and a Set.
        /// </summary>
        string _liggersConfigurationKey;
        string _balkroostersConfigurationKey;
        string _raamwerkenConfigurationKey;
        string _verbindingenConfigurationKey;
        string _kolomwapeningConfigurationKey;
        string _mnKappaConfigurationKey;
        string _wapeningtabellenConfigurationKey;
        string _paalfunderingenConfigurationKey;
        string _damwandenConfigurationKey;
        string _funderingenOpStaalConfigurationKey;
        string _constructConfigurationKey;

        /// <summary>
        /// Loads each setting's current value. Dropping this object without calling
        /// SaveConfiguration leaves the store untouched, since the setters below only change
        /// fields.
        /// </summary>
        internal ApplicationConfigurationViewModel(ISettingsService settings)
        {
            _settingsService = settings;

            _belnonixWindowsApplicationXmlFilePath = Get(Consts.BelnonixXMLFilePathSetting);
            _liggersConfigurationKey = Get(Consts.LiggersConfigurationKeySetting);
            _balkroostersConfigurationKey = Get(Consts.BalkroostersConfigurationKeySetting);
            _raamwerkenConfigurationKey = Get(Consts.RaamwerkenConfigurationKeySetting);
            _verbindingenConfigurationKey = Get(Consts.VerbindingenConfigurationKeySetting);
            _kolomwapeningConfigurationKey = Get(Consts.KolomwapeningConfigurationKeySetting);
            _mnKappaConfigurationKey = Get(Consts.MnKappaConfigurationKeySetting);
            _wapeningtabellenConfigurationKey = Get(Consts.WapeningstabellenConfigurationKeySetting);
            _paalfunderingenConfigurationKey = Get(Consts.PaalfunderingenConfigurationKeySetting);
            _damwandenConfigurationKey = Get(Consts.DamwandenConfigurationKeySetting);
            _funderingenOpStaalConfigurationKey = Get(Consts.FunderingenOpStaalConfigurationKeySetting);
            _constructConfigurationKey = Get(Consts.ConstructConfigurationKeySetting);
        }

        /// <summary>
        /// Lets the user pick an XML file, opening on the folder and file name of the current path.
        /// When that path is null, Path.GetFileName and Path.GetDirectoryName return null and the
        /// dialog falls back to its own defaults.
        /// </summary>
        internal void OpenFileDialog()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                DefaultExt = ".xml",
                Filter = "xml Files|*.xml",
                FileName = Path.GetFileName(_belnonixWindowsApplicationXmlFilePath),
                InitialDirectory = Path.GetDirectoryName(_belnonixWindowsApplicationXmlFilePath)
            };
            
            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // A cancelled or closed dialog returns false or null and leaves the path as it is. On
            // OK the property setter is used rather than the field, so the view is notified.
            if (result == true)
                BelnonixWindowsApplicationXmlFilePath = dlg.FileName;
        }

        /// <summary>
        /// Writes every field back under the key it was read from, then commits once after all
        /// twelve SetValue calls.
        /// </summary>
        internal void SaveConfiguration()
        {
            Set(Consts.BelnonixXMLFilePathSetting, _belnonixWindowsApplicationXmlFilePath);
            Set(Consts.LiggersConfigurationKeySetting, _liggersConfigurationKey);
            Set(Consts.BalkroostersConfigurationKeySetting, _balkroostersConfigurationKey);
            Set(Consts.RaamwerkenConfigurationKeySetting, _raamwerkenConfigurationKey);
            Set(Consts.VerbindingenConfigurationKeySetting, _verbindingenConfigurationKey);
            Set(Consts.KolomwapeningConfigurationKeySetting, _kolomwapeningConfigurationKey);
            Set(Consts.MnKappaConfigurationKeySetting, _mnKappaConfigurationKey);
            Set(Consts.WapeningstabellenConfigurationKeySetting, _wapeningtabellenConfigurationKey);
            Set(Consts.PaalfunderingenConfigurationKeySetting, _paalfunderingenConfigurationKey);
            Set(Consts.DamwandenConfigurationKeySetting, _damwandenConfigurationKey);
            Set(Consts.FunderingenOpStaalConfigurationKeySetting, _funderingenOpStaalConfigurationKey);
            Set(Consts.ConstructConfigurationKeySetting, _constructConfigurationKey);
            _settingsService.Commit();

            // Runs after the commit, so the reset happens only once the new values are in the
            // store.
            ApplicationsService.Reset();
        }

        /// <summary>
        /// Get and Set are thin wrappers, so every read and write goes through the one settings
        /// service.
        /// </summary>
        string Get(string settingkey)
        {
            return _settingsService.GetValue(settingkey);
        }

        void Set(string settingkey, string value)
        {
            _settingsService.SetValue(settingkey, value);
        }

        /// <summary>
        /// The only property that raises a change notification, since OpenFileDialog also changes
        /// it from code. Assigning an equal value does nothing.
        /// </summary>
        public string BelnonixWindowsApplicationXmlFilePath
        {
            get { return _belnonixWindowsApplicationXmlFilePath; }
            set
            {
                if (_belnonixWindowsApplicationXmlFilePath != value)
                {
                    _belnonixWindowsApplicationXmlFilePath = value;
                    NotifyOfPropertyChange(nameof(BelnonixWindowsApplicationXmlFilePath));
                }
            }
        }

        /// <summary>
        /// The key properties below store the value without any notification, so a view bound to
        /// them is not told of changes made from code.
        /// </summary>
        public string LiggersConfigurationKey
        {
            get { return _liggersConfigurationKey; }
            set { _liggersConfigurationKey = value; }
        }

        public string BalkroostersConfigurationKey
        {
            get { return _balkroostersConfigurationKey; }
            set { _balkroostersConfigurationKey = value; }
        }

        public string RaamwerkenConfigurationKey
        {
            get { return _raamwerkenConfigurationKey; }
            set { _raamwerkenConfigurationKey = value; }
        }

        public string VerbindingenConfigurationKey
        {
            get { return _verbindingenConfigurationKey; }
            set { _verbindingenConfigurationKey = value; }
        }

        public string KolomwapeningConfigurationKey
        {
            get { return _kolomwapeningConfigurationKey; }
            set { _kolomwapeningConfigurationKey = value; }
        }

        public string MnKappaConfigurationKey
        {
            get { return _mnKappaConfigurationKey; }
            set { _mnKappaConfigurationKey = value; }
        }

        public string WapeningtabellenConfigurationKey
        {
            get { return _wapeningtabellenConfigurationKey; }
            set { _wapeningtabellenConfigurationKey = value; }
        }

        public string PaalfunderingenConfigurationKey
        {
            get { return _paalfunderingenConfigurationKey; }
            set { _paalfunderingenConfigurationKey = value; }
        }

        public string DamwandenConfigurationKey
        {
            get { return _damwandenConfigurationKey; }
            set { _damwandenConfigurationKey = value; }
        }

        public string FunderingenOpStaalConfigurationKey
        {
            get { return _funderingenOpStaalConfigurationKey; }
            set { _funderingenOpStaalConfigurationKey = value; }
        }

        public string ConstructConfigurationKey
        {
            get { return _constructConfigurationKey; }
            set { _constructConfigurationKey = value; }
        }
    }
}
