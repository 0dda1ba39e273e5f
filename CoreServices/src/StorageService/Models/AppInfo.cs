namespace CoreServices.StorageService.Models
{
    /// <summary>
    /// Stores the app version as text.
    /// </summary>
    public class AppInfo : Entity
    {
        public string AppVersion { get; set; }
    }
}
