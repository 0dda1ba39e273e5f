using System;
using System.IO;
using System.Threading;
using CoreServices;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// The app-data folder (LocalApplicationData/Quality, or the folder QUALITY_DATA_DIR names),
    /// the database file in it, the main thread and the power button's cancellation.
    /// </summary>
    public class DeviceService : IDeviceService
    {
        public const string DataDirVariable = "QUALITY_DATA_DIR";

        public DeviceService()
        {
            DeviceStoragePath = Environment.GetEnvironmentVariable(DataDirVariable)
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Quality");
            Directory.CreateDirectory(DeviceStoragePath);
            RefreshCancellationTokens();
        }

        public CancellationTokenSource CancellationTokenSource { get; set; }

        public CancellationTokenSource DevicePowerButtonCancellationTokenSource { get; set; }

        public string DeviceStoragePath { get; }

        public string GetDbFileName => "Quality.db";

        public void RunOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Cancels the running operation and marks the cancel as the power button's.
        /// </summary>
        public void PowerButtonPressed()
        {
            DevicePowerButtonCancellationTokenSource.Cancel();
            CancellationTokenSource.Cancel();
        }

        public void RefreshCancellationTokens()
        {
            CancellationTokenSource = new CancellationTokenSource();
            DevicePowerButtonCancellationTokenSource = new CancellationTokenSource();
        }
    }
}
