/*
 * Platform device hooks: two settable cancellation token sources, a storage path and database file
 * name, dispatch to the main thread, a power-button notification, and a call to refresh the
 * tokens.
 */
using System;
using System.Threading;

namespace CoreServices
{
    public interface IDeviceService
    {
        CancellationTokenSource CancellationTokenSource { get; set; }
        CancellationTokenSource DevicePowerButtonCancellationTokenSource { get; set; }
        string DeviceStoragePath { get; }
        string GetDbFileName { get; }

        void RunOnMainThread(Action action);

        void PowerButtonPressed();

        void RefreshCancellationTokens();
    }
}
