/*
 * Reads and writes setting values by key, with Commit to keep the changes.
 */
namespace SyreRex.Services
{
    public interface ISettingsService
    {
        string GetValue(string key);
        bool SetValue(string key, string value);
        void Commit();
    }
}
