/*
 * A static logging facade. It drops messages below a minimum level and formats the rest with the
 * caller's file, line and member. Each message goes to the Serilog ILogger when one is set, or to
 * the console otherwise. When forwarding is on, each message is also serialized to JSON and posted
 * over HTTP to a Datadog intake URL built from the stored keys. All configuration is held in
 * static state shared by every caller and thread.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace VelvoNia.Common
{
    public static class Logger
    {
        /// <summary>
        /// The declaration order matters: Log compares levels numerically, with Debug lowest and
        /// Error highest.
        /// </summary>
        public enum LogLevel
        {
            Debug,
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// Lowercased into the env tag of the Datadog URL, for example Prod becomes "prod".
        /// </summary>
        public enum EnvironmentType
        {
            Prod,
            Devel
        }

        /// <summary>
        /// When this is null, Log writes to the console instead; OneLine has no console fallback.
        /// </summary>
        public static ILogger LoggerInstance { get; set; } = null;
        /// <summary>
        /// Defaults to Info, so Debug messages are dropped until SetMinimumLevel(LogLevel.Debug) is
        /// called.
        /// </summary>
        public static LogLevel MinimumLogLevel { get; private set; } = LogLevel.Info;

        private static string _datadogApplicationCode;
        private static string _datadogService;
        private static string _datadogEnvType;
        /// <summary>
        /// Gates forwarding in Log, OneLine and SendLogToDatadogAsync, but not in
        /// SendSingleLogToDatadogAsync.
        /// </summary>
        public static bool SendAllLogsToDataDog { get; private set; } = false;

        /// <summary>
        /// Filled at 521 in order: {0} the application code, {1} the environment tag and {2} the
        /// service.
        /// </summary>
        private const string _datadogUrl = "https://http-intake.logs.datadoghq.eu/v1/input/{0}?ddtags=env:{1}&ddsource=tpmobile&service={2}";

        /// <summary>
        /// Sets the flag and stores the keys; calling InitializeDatadogKeys alone changes the
        /// destination without turning forwarding on.
        /// </summary>
        public static void UseDatadog(string applicationCode, string service, EnvironmentType type)
        {
            SendAllLogsToDataDog = true;
            InitializeDatadogKeys(applicationCode, service, type);
        }
        public static void InitializeDatadogKeys(string applicationCode, string service, EnvironmentType type)
        {
            _datadogApplicationCode = applicationCode;
            _datadogService = service;
            _datadogEnvType = type.ToString().ToLowerInvariant();
        }

        public static void SetMinimumLevel(LogLevel level)
        {
            MinimumLogLevel = level;
        }

        /// <summary>
        /// Leaves the stored keys in place, so SendSingleLogToDatadogAsync still posts after this.
        /// </summary>
        public static void DisableDatadog()
        {
            SendAllLogsToDataDog = false;
        }

        /// <summary>
        /// The compiler fills the Caller attributes at each call site; passing them explicitly
        /// overrides that.
        /// </summary>
        public static void Debug(string message,
                                 [CallerFilePath] string filePath = "",
                                 [CallerLineNumber] int line = 0,
                                 [CallerMemberName] string name = "")
        {
            Log(message, LogLevel.Debug, null, filePath, line, name);
        }

        public static void Info(string message,
                                [CallerFilePath] string filePath = "",
                                [CallerLineNumber] int line = 0,
                                [CallerMemberName] string name = "")
        {
            Log(message, LogLevel.Info, null, filePath, line, name);
        }

        /// <summary>
        /// e may be null; both formatters then leave out the exception section.
        /// </summary>
        public static void Error(string message,
                                 Exception e,
                                 [CallerFilePath] string filePath = "",
                                 [CallerLineNumber] int line = 0,
                                 [CallerMemberName] string name = "")
        {
            Log(message, LogLevel.Error, e, filePath, line, name);
        }

        public static void Warning(string message,
                                   [CallerFilePath] string filePath = "",
                                   [CallerLineNumber] int line = 0,
                                   [CallerMemberName] string name = "")
        {
            Log(message, LogLevel.Warning, null, filePath, line, name);
        }
        /// <summary>
        /// Skips the level filter and all formatting. It sends the raw text, not JSON, to Datadog
        /// and writes it to Serilog at Information.
        /// </summary>
        public static void OneLine(string message)
        {
            if (SendAllLogsToDataDog)
            {
                // The returned task is not awaited, so a failed post surfaces only through the
                // Error call inside SendToDatadogAsync.
                SendLogToDatadogAsync(message);
            }

            if (LoggerInstance != null)
                LoggerInstance.Information(message);
        }

        /// <summary>
        /// When forwarding is off, it logs a Warning and returns false without posting. That
        /// Warning goes through Log, which does not forward while the flag is off.
        /// </summary>
        public static async Task<bool> SendLogToDatadogAsync(string message)
        {
            if (!SendAllLogsToDataDog)
            {
                Warning("SendAllLogsToDataDog is not enabled!");
                return false;
            }

            var result = await SendToDatadogAsync(message);

            return result;
        }

        /// <summary>
        /// Posts whether or not forwarding is enabled, using whatever keys were last stored.
        /// </summary>
        public static Task<bool> SendSingleLogToDatadogAsync(string message)
        {
            return SendToDatadogAsync(message);
        }


        /// <summary>
        /// Returns true only for a success status code. A non-success status returns false, and any
        /// exception is caught, logged through Error and also returns false.
        /// </summary>
        private static async Task<bool> SendToDatadogAsync(string message)
        {
            try
            {
                // A new HttpClient is created and disposed for each post.
                using (var client = new HttpClient())
                using (var content = new StringContent(message))
                {
                    // Keys never set are null, and string.Format renders them as empty text in the
                    // URL.
                    var url = string.Format(_datadogUrl, _datadogApplicationCode, _datadogEnvType, _datadogService);
                    using (var result = await client.PostAsync(url, content))
                    {
                        return result.IsSuccessStatusCode;
                    }
                }
            }
            catch(Exception e)
            {
                Error("Failed sending log to backend", e);
                return false;
            }
        }

        private static void Log(string message,
                                LogLevel logLevel,
                                Exception e = null,
                                [CallerFilePath] string filePath = "",
                                [CallerLineNumber] int lineNumber = 0,
                                [CallerMemberName] string callerName = "")
        {
            // Example: with the minimum set to Warning, Info and Debug return here, so they reach
            // neither Datadog nor any output.
            if (MinimumLogLevel > logLevel)
            {
                return;
            }

            var levelText = string.Empty;
            // Info is marked with "+++>" rather than a bracketed name. The default branch is
            // reached only by values cast outside the enum.
            switch (logLevel)
            {
                case LogLevel.Debug:
                    levelText = "[Debug]";
                    break;
                case LogLevel.Info:
                    levelText = "+++>";
                    break;
                case LogLevel.Warning:
                    levelText = "[Warning]";
                    break;
                case LogLevel.Error:
                    levelText = "[Error]";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
            }

            // Datadog gets the enum name, for example "Warning", as its level, not the prefix
            // text; the post is not awaited.
            if (SendAllLogsToDataDog)
            {
                var logMessageForDatadog = PrepareMessageForDatadog(message,
                                                                    logLevel.ToString(),
                                                                    filePath,
                                                                    lineNumber,
                                                                    callerName,
                                                                    e);

                SendLogToDatadogAsync(logMessageForDatadog);
            }

            // The same formatted text is built again for the console branch when there is no
            // LoggerInstance.
            var logMessage = PrepareMessage(message, levelText, filePath, lineNumber, callerName, e);

            if (LoggerInstance != null)
            {
                switch (logLevel)
                {
                    case LogLevel.Debug:
                        LoggerInstance.Debug(logMessage);
                        break;
                    case LogLevel.Info:
                        LoggerInstance.Information(logMessage);
                        break;
                    case LogLevel.Warning:
                        LoggerInstance.Warning(logMessage);
                        break;
                    case LogLevel.Error:
                        LoggerInstance.Error(logMessage);
                        break;
                }
            }
            else
                Console.WriteLine(PrepareMessage(message, levelText, filePath, lineNumber, callerName, e));
        }

        /// <summary>
        /// Builds the JSON sent to Datadog. The file name comes from splitting on '/' when the path
        /// has one and on '\' otherwise, after doubled separators are collapsed. Example:
        /// C:\src\Embedded.cs gives Embedded.cs.
        /// </summary>
        private static string PrepareMessageForDatadog(string message,
                                                       string level,
                                                       string filePath,
                                                       int lineNumber,
                                                       string callerName,
                                                       Exception e)
        {
            var fileName = string.Empty;

            if (filePath.Contains("/"))
            {
                fileName = filePath.Replace("//", "/").Split('/').Last();
            }
            else
            {
                fileName = filePath.Replace("\\\\", "\\").Split('\\').Last();
            }

            // Produces {level, origin, message:{desc, exception:{details, stacktrace}}}, where
            // origin looks like "Embedded.cs:46 > GetResource()". Json.NET writes exception as
            // null when there is none.
            var ddLogMessage = new
            {
                level = level,
                origin = $"{fileName}:{lineNumber} > {callerName}()",
                message = new
                {
                    desc = message,
                    exception = e != null ?
                                new
                                {
                                    details = e?.Message,
                                    stacktrace = e?.StackTrace
                                }
                                : null
                }
            };

            return JsonConvert.SerializeObject(ddLogMessage);
        }

        /// <summary>
        /// Every line begins with the level text. An Info block reads "+++&gt;", then "+++&gt;
        /// File.cs:12 &gt; Caller()", then "+++&gt; Message:", then "+++&gt; \ttext", and ends with
        /// a trailing "+++&gt;". Path.GetFileName splits on the running platform's separators.
        /// </summary>
        private static string PrepareMessage(string message,
                                             string level,
                                             string filePath,
                                             int lineNumber,
                                             string callerName,
                                             Exception e)
        {
            var sb = new StringBuilder();

            var file = Path.GetFileName(filePath);
            sb.Append(level + "\n");
            sb.Append($"{level} {file}:{lineNumber} > {callerName}()\n");
            sb.Append(level + " Message:\n");
            sb.Append(level + " \t" + message + "\n");
            if (e != null)
            {
                sb.Append(level + " Exception Details:\n");
                sb.Append(level + " \t" + e?.Message + "\n\n");
                // Walks the whole inner exception chain but prints only each message; only the
                // outer exception's stack trace is written.
                var innerException = e.InnerException;
                while (innerException != null)
                {
                    sb.Append(level + " InnerException Details:\n");
                    sb.Append(level + " \t" + innerException.Message + "\n");
                    innerException = innerException.InnerException;
                }
                sb.Append(level + " Exception StackTrace:\n");
                sb.Append(level + " \t" + e?.StackTrace + "\n");
            }
            // Ends the block with the level text and no newline.
            sb.Append((level ?? ""));
            return sb.ToString();
        }
    }
}
