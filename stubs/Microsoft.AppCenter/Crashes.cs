// Stand-in for the Microsoft App Center SDK's crash reports, a service that can't be had here: an
// unhandled exception is kept in a file, and on the next start its report and attachments are
// recorded in the log instead of being sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VelvoNia.Common;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly string _crashFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AppCenter", "crash.txt");

        private static bool _hasCrashedInLastSession;

        /// <summary>
        /// Called for a crash of the last session when its report is sent.
        /// </summary>
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        public static Task<bool> HasCrashedInLastSessionAsync()
        {
            return Task.FromResult(_hasCrashedInLastSession);
        }

        internal static void Start()
        {
            if (File.Exists(_crashFile))
            {
                _hasCrashedInLastSession = true;
                var report = new ErrorReport(File.ReadAllText(_crashFile));
                File.Delete(_crashFile);
                Logger.Info("Crash report of the last session: " + report.Exception);
                foreach (var attachment in GetErrorAttachments?.Invoke(report) ?? Enumerable.Empty<ErrorAttachmentLog>())
                {
                    Logger.Info($"Crash report attachment {attachment.FileName}:{Environment.NewLine}{attachment.Text}");
                }
            }

            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_crashFile));
                File.WriteAllText(_crashFile, e.ExceptionObject.ToString());
            };
        }
    }

    public sealed class ErrorReport
    {
        internal ErrorReport(string exception)
        {
            Exception = exception;
        }

        internal string Exception { get; }
    }

    public sealed class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string text, string fileName)
        {
            Text = text;
            FileName = fileName;
        }

        internal string Text { get; }

        internal string FileName { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return new ErrorAttachmentLog(text, fileName);
        }
    }
}
