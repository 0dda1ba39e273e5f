using System.Threading.Tasks;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using Newtonsoft.Json;
using VelvoNia.ProjectFetcher;

namespace Quality.Services
{
    /// <summary>
    /// The instance number of the server chosen at sign-in (the current_server setting holds the
    /// server's JSON).
    /// </summary>
    public class CurrentServerInstance : IGetCurrentServerInstance
    {
        public async Task<string> GetNumberAsync()
        {
            var serverJson = await Settings.Get(SettingsDefinitions.current_server);
            return serverJson == null ? null : JsonConvert.DeserializeObject<Server>(serverJson).instance;
        }
    }
}
