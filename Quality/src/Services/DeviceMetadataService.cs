using System;
using System.Diagnostics;
using CoreServices;
using CoreServices.Interfaces;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// Device data for logs from the runtime: the platform, the machine, the OS and the process's
    /// memory.
    /// </summary>
    public class DeviceMetadataService : IDeviceMetadataService
    {
        private readonly IAppDetails _appDetails;

        public DeviceMetadataService(IAppDetails appDetails)
        {
            _appDetails = appDetails;
        }

        public string GetManufacturer()
        {
            return Device.RuntimePlatform;
        }

        public string GetModel()
        {
            return Environment.MachineName;
        }

        public string GetVersionOS()
        {
            return Environment.OSVersion.VersionString;
        }

        public string GetCurrentVersion()
        {
            return _appDetails.GetVersion();
        }

        /// <summary>
        /// The process's working set in MB.
        /// </summary>
        public float GetUsedMemoryInfo()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return process.WorkingSet64 / (1024f * 1024f);
            }
        }

        public MemorySize GetDeviceTotalRamMemorySize()
        {
            return new MemorySize(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes);
        }
    }
}
