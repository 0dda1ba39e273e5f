using System;
using System.IO;
using System.Threading;
using CoreServices;

namespace Quality.Tests.CoreServices
{
    /// <summary>
    /// Test helper: a device whose storage is a fresh temporary folder, registered in CoreServices.IoC.
    /// </summary>
    public class TestDevice : IDeviceService
    {
        public static TestDevice Register()
        {
            var device = new TestDevice();
            IoC.RegisterConstant<IDeviceService>(device);
            return device;
        }

        public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();
        public CancellationTokenSource DevicePowerButtonCancellationTokenSource { get; set; } = new CancellationTokenSource();
        public string DeviceStoragePath { get; } = Directory.CreateTempSubdirectory("quality").FullName;
        public string GetDbFileName => "quality.db";
        public void RunOnMainThread(Action action) => action();
        public void PowerButtonPressed() { }
        public void RefreshCancellationTokens() { }
    }
}
