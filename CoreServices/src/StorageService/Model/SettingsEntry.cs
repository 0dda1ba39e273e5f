using CoreServices.StorageService.Models;

namespace CoreServices.StorageService.Model
{
    /// <summary>
    /// One key/value pair of stored settings.
    /// </summary>
    public class SettingsEntry : Entity
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
