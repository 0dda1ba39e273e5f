using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces;
using Newtonsoft.Json;
using VelvoNia.Common;

namespace Quality.Services
{
    /// <summary>
    /// One store of secrets for CoreServices (enum keys) and the VelvoNia libraries (string keys),
    /// kept as JSON in the file securestorage.json in the app-data folder.
    /// </summary>
    public class SecureStorage : ISecureStorageService, ISecureStorage
    {
        private readonly string _filePath;
        private Dictionary<string, string> _values;

        public SecureStorage(IDeviceService deviceService)
        {
            _filePath = Path.Combine(deviceService.DeviceStoragePath, "securestorage.json");
        }

        public Task SetAsync(SecureStorageKeys key, string value)
        {
            return SetAsync(key.ToString(), value);
        }

        public Task<string> GetAsync(SecureStorageKeys key)
        {
            return GetAsync(key.ToString());
        }

        public Task<bool> RemoveAsync(SecureStorageKeys key)
        {
            return RemoveAsync(key.ToString());
        }

        public Task<bool> SetAsync(string key, string value)
        {
            lock (_filePath)
            {
                Values[key] = value;
                Save();
            }
            return Task.FromResult(true);
        }

        public Task<string> GetAsync(string key)
        {
            lock (_filePath)
            {
                return Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
            }
        }

        public Task<bool> RemoveAsync(string key)
        {
            lock (_filePath)
            {
                var removed = Values.Remove(key);
                Save();
                return Task.FromResult(removed);
            }
        }

        public Task<bool> RemoveAllAsync()
        {
            lock (_filePath)
            {
                Values.Clear();
                Save();
            }
            return Task.FromResult(true);
        }

        private Dictionary<string, string> Values => _values = _values
            ?? (File.Exists(_filePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_filePath)) : new Dictionary<string, string>());

        private void Save()
        {
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values));
        }
    }
}
