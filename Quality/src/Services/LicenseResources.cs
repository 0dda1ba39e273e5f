using System.IO;

namespace Quality.Services
{
    /// <summary>
    /// The third-party licence notes shipped in the app, one embedded resource for each id the
    /// acknowledgements name (such as "apache2.license").
    /// </summary>
    public static class LicenseResources
    {
        public static string Read(string resourceId)
        {
            using (var stream = typeof(LicenseResources).Assembly.GetManifestResourceStream(resourceId))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
