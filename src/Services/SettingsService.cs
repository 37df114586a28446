/*
 * Reads and writes string settings through the add-in's configuration object. SetValue changes
 * only keys whose current value is not null, and nothing is stored until Commit saves.
 */
using SyreRex.Properties;

namespace SyreRex.Services
{
	public class SettingsService : ISettingsService
	{
		SyreRexConfigurationSettings _applicationSettings; 
		internal SettingsService(SyreRexConfigurationSettings settings)
		{
            _applicationSettings = settings;
		}
		public string GetValue(string key)
		{
			return _applicationSettings[key] as string;			
		}
		public bool SetValue(string key, string value)
		{
			if (_applicationSettings[key] != null)
			{
				_applicationSettings[key] = value;
				return true;
			}
			return false;
		}

		public void Commit()
		{
			_applicationSettings.Save();
		}
	}
}
