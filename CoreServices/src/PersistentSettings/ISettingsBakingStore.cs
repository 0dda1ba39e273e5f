/*
 * Async string key-value store for settings, with read, write, single delete and clear-all.
 */
using System.Threading.Tasks;

namespace CoreServices.PersistentSettings
{
    public interface ISettingsBakingStore
    {
        Task<string> ReadSetting(string key);
        Task WriteSetting(string key, string value);
        Task ClearAllSettings();
        Task DeleteSetting(string key);
    }
}
