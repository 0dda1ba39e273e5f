/*
 * Wraps App Center analytics and crash reporting behind two static flags that every instance and
 * caller shares. The test flag makes the tracking methods and the crash setup return at once. The
 * enabled flag decides whether events reach Analytics at all. Length limits are checked only to
 * log warnings, and the event is still sent. SetupCrashAttachment points the global Serilog logger
 * at a small rolling file in the documents folder, and registers a crash callback that attaches
 * the newest matching log file to each report.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Serilog;
using Serilog.Events;
using VelvoNia.Common;

namespace CoreServices
{
    public class AppCenterUtils
    {
        /// <summary>
        /// Once EnableTestFlag sets it, nothing here resets it. It makes the tracking methods,
        /// SetupCrashAttachment and ClipboardExtension.AddMovement return immediately.
        /// </summary>
        private static bool isAppRunningTests = false;
        /// <summary>
        /// Starts false, so no event reaches Analytics until Enable is called. SetupCrashAttachment
        /// ignores it.
        /// </summary>
        private static bool isEnabled = false;

        public static void EnableTestFlag()
        {
            isAppRunningTests = true;
        }

        public static bool GetTestFlagStatus()
        {
            return isAppRunningTests;
        }

        public static bool GetEnabledStatus()
        {
            return isEnabled;
        }

        /// <summary>
        /// Should be used for general events.
        /// Event name cannot be longer than 256 chars.
        /// Properties cannot exceed 5 items per event
        /// the key and value of each property is limited to 125 characters
        /// </summary>
        /// <param name="eventName"></param>
        public static void TrackEvent(string eventName)
        {
            if (isAppRunningTests)
            {
                return;
            }

            if (isEnabled)
            {
                // An over-long name is only logged, and the event is still sent unchanged.
                if (eventName.Length > 256)
                {
                    Logger.Warning("eventName there is a maximum limit of 256 characters.");
                }

                Analytics.TrackEvent(eventName);
            }
        }

        /// <summary>
        /// Should be used for events with additional user info.
        /// Event name cannot be longer than 256 chars.
        /// Parameterss cannot exceed 5 items per event
        /// the key and value of each parameters are limited to 125 characters
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="parameters">Item1 parameter name Item2 paramater value, limited to 125 characters </param>
        public static void TrackEventWithParameters(string eventName, params (string Item1, string Item2)[] parameters)
        {
            if (isAppRunningTests)
            {
                return;
            }

            if (isEnabled)
            {
                if (eventName.Length > 256)
                {
                    Logger.Warning("eventName there is a maximum limit of 256 characters.");
                }

                if (parameters.IsNotNullOrEmpty())
                {
                    foreach (var parameter in parameters)
                    {
                        if (parameter.Item1.Length > 125)
                        {
                            Logger.Warning(parameter.Item1 + " there is a maximum limit of 125 characters.");
                        }

                        if (parameter.Item2.Length > 125)
                        {
                            Logger.Warning(parameter.Item2 + " there is a maximum limit of 125 characters.");
                        }
                    }
                }

                // The pairs become a dictionary keyed by name, so two pairs with the same name
                // make ToDictionary throw an ArgumentException and nothing is sent. An empty array
                // sends the event with an empty dictionary.
                Analytics.TrackEvent(eventName, parameters.ToDictionary(s => s.Item1, k => k.Item2));
            }
        }

        public static void SetupCrashAttachment()
        {
            if (isAppRunningTests)
            {
                return;
            }

            //Log location is set because Crashes.GetErrorAttachments is static callback 
            string environmentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string logDestination = Path.Combine(environmentPath, "serilog.txt");
            // The logger minimum filters before the Verbose sink level, so Information and above
            // is written. The file rolls daily and at 32768 bytes, keeping one file, and rolled
            // files get a suffix before the extension, which is why the lookup below searches by
            // pattern.
            Serilog.Log.Logger = new LoggerConfiguration().MinimumLevel.Information().WriteTo
            .File(logDestination, LogEventLevel.Verbose, fileSizeLimitBytes: 32768, rollingInterval: RollingInterval.Day, rollOnFileSizeLimit: true, retainedFileCountLimit: 1).CreateLogger();

            // Runs when a crash report is assembled. It attaches the whole text of the newest
            // matching log as steps.txt, or a placeholder sentence when that file does not exist.
            Crashes.GetErrorAttachments = (report) =>
            {
                var lastCreatedFileNameWithMovements = TryGetLastCreatedFileNameWithMovements(environmentPath);
                // Path.Combine returns the second argument unchanged when it is already rooted, so
                // the full path from the lookup passes through, while the bare fallback name is
                // placed under environmentPath.
                var lastCreatedFileNameWithMovementsFullPath = Path.Combine(environmentPath, lastCreatedFileNameWithMovements);

                string serilogTextContent = "serilog file does not exist";

                if (File.Exists(lastCreatedFileNameWithMovementsFullPath))
                {
                    // FileShare.ReadWrite lets the read succeed while the Serilog sink still holds
                    // the file open for writing.
                    using (var stream = new FileStream(lastCreatedFileNameWithMovementsFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var reader = new StreamReader(stream))
                    {
                        serilogTextContent = reader.ReadToEnd();
                    }
                }

                return new[]
                {
                    ErrorAttachmentLog.AttachmentWithText(serilogTextContent, "steps.txt"),
                };
            };
        }

        private static string TryGetLastCreatedFileNameWithMovements(string environmentPath)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(environmentPath);
                // Picks the matching file with the latest creation time. First throws when nothing
                // matches, and the catch turns that into the fallback name.
                var file = directoryInfo
                    .GetFiles("*serilog*")
                    .OrderByDescending(f => f.CreationTime)
                    .First();
                return file.FullName;
            }
            catch (Exception e)
            {
                Logger.Warning($"TryGetLastCreatedFileNameWithMovements() exception: {e.Message}{e.StackTrace}");
                return "serilog.txt";
            }
        }

        public static void Enable()
        {
            isEnabled = true;
        }

        public static void Disable()
        {
            isEnabled = false;
        }
    }
}
