using CoreServices;
using VelvoNia.Common;

namespace Quality.Services
{
    /// <summary>
    /// The app as the VelvoNia libraries name it. The development name is the one the instance
    /// keys and the project configurations are kept under (ConfigurableSettings: getkeysforphoto,
    /// appconfig_photo).
    /// </summary>
    public class ApplicationInfo : IApplication
    {
        private readonly IAppDetails _appDetails;

        public ApplicationInfo(IAppDetails appDetails)
        {
            _appDetails = appDetails;
        }

        public string DevelopmentName => "Photo";

        public string ShortName => "Quality";

        public string FullName => "Brightline QUALITY";

        public string Version => _appDetails.GetReleaseVersion();

        public string FullVersion => _appDetails.GetVersion();
    }
}
