using System.Reflection;
using CoreServices;

namespace Quality.Services
{
    /// <summary>
    /// The app's versions from the Quality assembly.
    /// </summary>
    public class AppDetails : IAppDetails
    {
        private static readonly Assembly AppAssembly = typeof(AppDetails).Assembly;

        public bool IsUiTestRun()
        {
            return AppCenterUtils.GetTestFlagStatus();
        }

        public string GetVersion()
        {
            return AppAssembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The informational version without its build metadata ("1.0.0+abc" gives "1.0.0").
        /// </summary>
        public string GetReleaseVersion()
        {
            var version = AppAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? GetVersion();
            return version.Split('+')[0];
        }
    }
}
