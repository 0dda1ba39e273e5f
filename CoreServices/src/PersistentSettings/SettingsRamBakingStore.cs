/*
 * In-memory backing store that keeps settings in a per-instance dictionary. Every method completes
 * synchronously. Reading a missing key yields null, writes replace any existing value, and
 * deleting a missing key does nothing.
 */
namespace CoreServices.PersistentSettings
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class SettingsRamBakingStore : ISettingsBakingStore
    {
        private Dictionary<string, string> _storage = new Dictionary<string, string>();

        public async Task<string> ReadSetting(string key)
        {
            return _storage.ContainsKey(key) ? _storage[key] : null;
        }

        public async Task WriteSetting(string key, string value)
        {
            _storage[key] = value;
        }

        public async Task ClearAllSettings()
        {
            _storage.Clear();
        }

        public async Task DeleteSetting(string key)
        {
            _storage.Remove(key);
        }
    }
}
