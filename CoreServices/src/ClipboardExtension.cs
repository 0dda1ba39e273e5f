/*
 * Keeps a short history of recorded method calls ("movements") in a static dictionary keyed by an
 * increasing counter, and turns it, together with stored settings and device data, into diagnostic
 * reports. Each AddMovement trims the history to its limit and synchronously rebuilds the full
 * plain-text report, then writes it to the global Serilog logger, which SetupCrashAttachment
 * points at the file attached to crash reports. PrepareTextAsync and PrepareJsonTextAsync build
 * text and JSON forms. SetTextAsyncB64 copies a report to the clipboard with Base64 JSON blocks
 * appended behind fixed markers, and ReadText parses those blocks back into method and target
 * pairs. Services are resolved once through IoC in the static constructor.
 */
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CoreServices
{
    /// <summary>
    /// Small helper class for 3rd stage of controller debugging.
    /// Can be used to gather default clipboard method informations and attach those information to crash report.
    /// Usage:
    /// Call AddMovement(MethodInfo.GetCurrentMethod(), object target) as first line of each focused method.
    /// On crash call PreparText(errorForAdmin) to get below information.
    /// Currently the clippboard stores app configuration, os version, manufacturer, last 10 methods with names, descriptions and target types.
    /// </summary>
    public class ClipboardHelper
    {
        public MethodInfo MethodInfoClipboard { get; set; }

        public object TargetInfoClipboard { get; set; }

        public string Description { get; set; }
    }

    public class ReadClipboardHelper
    {
        public string MethodInfoClipboard { get; set; }

        public string TargetInfoClipboard { get; set; }
    }

    public class ClipboardExtension
    {
        /// <summary>
        /// Both services are resolved once in the static constructor, so they must be registered
        /// with IoC before this class is first touched. A resolve failure there surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly IDeviceMetadataService DeviceMetadataService;
        private static readonly IClipboard ClipboardService;
        /// <summary>
        /// Supplies strictly increasing keys starting at 1. The limit caps the history size, and
        /// _movementsCounterToRemove is the next key evicted once that cap is exceeded.
        /// </summary>
        private static int _movementsCounter = 0;
        private static int _movementsLimit = 10;
        private static int _movementsCounterToRemove = 2;
        private const string SearchedMethodString = "Movements history Method:";
        private const string SearchedTargetString = "Movements history Target:";
        /// <summary>
        /// Public, and replaced by a new instance on every eviction, so a reference kept elsewhere
        /// stops seeing new movements.
        /// </summary>
        public static Dictionary<int, ClipboardHelper> MovementsHistory = new Dictionary<int, ClipboardHelper>();

        static ClipboardExtension()
        {
            DeviceMetadataService = IoC.Get<IDeviceMetadataService>();
            ClipboardService = IoC.Get<IClipboard>();
        }

        public static void AddMovement(MethodInfo methodInfo = null, object target = null, string description = null)
        {
            if (AppCenterUtils.GetTestFlagStatus())
            {
                return;
            }

            _movementsCounter++;
            MovementsHistory.Add(_movementsCounter, new ClipboardHelper { MethodInfoClipboard = methodInfo, TargetInfoClipboard = target, Description = description });

            // With the limit of 10, the eleventh add gives 11 entries, so the key in
            // _movementsCounterToRemove (2 at first) is removed and that value advances to 3 for
            // the next overflow. The dictionary is then rebuilt from a key-sorted sequence.
            if (MovementsHistory.Count > _movementsLimit)
            {
                MovementsHistory.Remove(_movementsCounterToRemove);
                _movementsCounterToRemove++;
                MovementsHistory = MovementsHistory.OrderBy(m => m.Key).ToDictionary(x => x.Key, y => y.Value);
            }

            // Blocks until the whole report is built, re-reading every setting on each movement,
            // so the log receives a full snapshot per recorded call.
            var clipboardPrepared = PrepareTextAsync("Movements").GetAwaiter().GetResult();

            Log.Information(clipboardPrepared);
        }

        public static async Task SetTextAsyncB64(string errorForAdmin)
        {
            string stacktrace = string.Empty;
            var clipboardPrepared = new StringBuilder();

            if (errorForAdmin.IsNotNullOrEmpty())
            {
                // Keeps only the first 10 lines, splitting on CRLF, CR or LF and rejoining with
                // LF. For example, a 40-line stack trace shrinks to its first 10 lines.
                var first10Lines = Regex.Split(errorForAdmin, "\r\n|\r|\n").Take(10).ToArray();
                stacktrace = string.Join("\n", first10Lines);
            }

            // Every name in ClipboardSettingsDefinitions is read from database storage, and only
            // settings with a non-empty value are written.
            foreach (var nameSetting in Enum.GetNames(typeof(ClipboardSettingsDefinitions)))
            {
                var valueSetting = await Settings.Get(nameSetting, StorageType.Databse);
                if (valueSetting.IsNotNullOrEmpty())
                {
                    clipboardPrepared.AppendFormat("{0}: {1}\n", nameSetting, valueSetting);
                }
            }

            if (stacktrace.IsNotNullOrEmpty())
            {
                clipboardPrepared.AppendFormat("ErrorAdmin: {0}\n", stacktrace);
            }

            var converted = new Dictionary<int, string>();
            var target = new Dictionary<int, string>();
            foreach (var s in MovementsHistory)
            {
                // Each entry is serialized on its own, and a failure is swallowed. If the method
                // fails, the key is missing from both maps. If only the target fails, the key is
                // missing from the target map, and ReadText later skips it.
                try
                {
                    converted.Add(s.Key, JsonConvert.SerializeObject(s.Value.MethodInfoClipboard, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize, PreserveReferencesHandling = PreserveReferencesHandling.Objects }));
                    target.Add(s.Key, JsonConvert.SerializeObject(s.Value.TargetInfoClipboard, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize, PreserveReferencesHandling = PreserveReferencesHandling.Objects }));
                }
                catch (Exception)
                {
                }
            }
            // Both maps become Base64 of their JSON. They are appended after the readable history
            // with the method block first and the target block last, which is the layout ReadText
            // parses.
            var encodedMe = TargetToString(target);
            var encoded = MethodToString(converted);
            // With an empty history neither marker is written, so the resulting text carries
            // nothing for ReadText to find.
            if (MovementsHistory.Any())
            {
                foreach (var s in MovementsHistory)
                {
                    clipboardPrepared.AppendFormat("Movements history: {0}: \nMethodInfo: {1}\nTarget: {2}\n\n", s.Key, CreateSpecialText(s.Value?.MethodInfoClipboard, s.Value?.Description), s.Value?.TargetInfoClipboard);
                }
                clipboardPrepared.Append(SearchedMethodString + encoded + "\n");
                clipboardPrepared.Append(SearchedTargetString + encodedMe);
            }


            await ClipboardService.SetTextAsync(clipboardPrepared.ToString());
        }

        /// <summary>
        /// Builds the readable report in this order: settings, device data, the trimmed error, then
        /// each movement with its key, method name, description and the target's formatted text
        /// (empty when null).
        /// </summary>
        public static async Task<string> PrepareTextAsync(string errorForAdmin)
        {
            string stacktrace = string.Empty;
            var clipboardPrepared = new StringBuilder();

            if (errorForAdmin.IsNotNullOrEmpty())
            {
                var first10Lines = Regex.Split(errorForAdmin, "\r\n|\r|\n").Take(10).ToArray();
                stacktrace = string.Join("\n", first10Lines);
            }

            foreach (var nameSetting in Enum.GetNames(typeof(ClipboardSettingsDefinitions)))
            {
                var valueSetting = await Settings.Get(nameSetting, StorageType.Databse);
                if (valueSetting.IsNotNullOrEmpty())
                {
                    clipboardPrepared.AppendFormat("{0}: {1}\n", nameSetting, valueSetting);
                }
            }

            clipboardPrepared.AppendFormat("Manufacturer: {0}\n", DeviceMetadataService.GetManufacturer());
            clipboardPrepared.AppendFormat("Model: {0}\n", DeviceMetadataService.GetModel());
            clipboardPrepared.AppendFormat("VersionOS: {0}\n", DeviceMetadataService.GetVersionOS());
            clipboardPrepared.AppendFormat("AppVersion: {0}\n", DeviceMetadataService.GetCurrentVersion());
            // Two decimals are kept, so a numeric value such as 123.456 prints as 123.46 MB.
            clipboardPrepared.AppendFormat("MemoryInfo: {0:0.00} MB\n", DeviceMetadataService.GetUsedMemoryInfo());

            if (stacktrace.IsNotNullOrEmpty())
            {
                clipboardPrepared.AppendFormat("ErrorMessage: {0}\n", stacktrace);
            }

            if (MovementsHistory.Any())
            {
                foreach (var s in MovementsHistory)
                {
                    clipboardPrepared.AppendFormat("Movements history: {0}: \nMethodInfo: {1}\nTarget: {2}\n\n", s.Key, CreateSpecialText(s.Value?.MethodInfoClipboard, s.Value?.Description), s.Value?.TargetInfoClipboard);
                }
            }

            return clipboardPrepared.ToString();
        }

        /// <summary>
        /// Carries the same data as PrepareTextAsync as one JSON object. The final replacements
        /// flatten the indented output of JObject.ToString onto a single line.
        /// </summary>
        public static async Task<string> PrepareJsonTextAsync(string errorForAdmin)
        {
            string stacktrace = string.Empty;

            if (errorForAdmin.IsNotNullOrEmpty())
            {
                var first10Lines = Regex.Split(errorForAdmin, "\r\n|\r|\n").Take(10).ToArray();
                stacktrace = string.Join("\n", first10Lines);
            }

            var json = new JObject();

            foreach (var nameSetting in Enum.GetNames(typeof(ClipboardSettingsDefinitions)))
            {
                var valueSetting = await Settings.Get(nameSetting, StorageType.Databse);
                if (valueSetting.IsNotNullOrEmpty())
                {
                    json[nameSetting] = valueSetting;
                }
            }

            json["Manufacturer"] = DeviceMetadataService.GetManufacturer();
            json["Model"] = DeviceMetadataService.GetModel();
            json["VersionOS"] = DeviceMetadataService.GetVersionOS();
            json["AppVersion"] = DeviceMetadataService.GetCurrentVersion();
            json["MemoryInfo"] = DeviceMetadataService.GetUsedMemoryInfo();

            if (stacktrace.IsNotNullOrEmpty())
            {
                json["ErrorMessage"] = stacktrace;
            }

            if (MovementsHistory.Any())
            {
                var history = new JObject();
                foreach (var s in MovementsHistory)
                {
                    // Each step is kept under its own key.
                    var step = new JObject();

                    // MethodInfo is written only when a method was recorded, while Target is
                    // always present.
                    if (s.Value?.MethodInfoClipboard != null)
                    {
                        step["MethodInfo"] = CreateSpecialText(s.Value?.MethodInfoClipboard, s.Value?.Description);
                    }

                    // Holds the JSON encoding of the target's ToString text, so a missing target
                    // becomes the quoted string "{}" rather than an empty object.
                    step["Target"] = JsonConvert.SerializeObject(s.Value?.TargetInfoClipboard?.ToString() ?? "{}");
                    // Steps are keyed by their counter as text, for example "7".
                    history[s.Key.ToString()] = step;
                }

                json["Movements history"] = history;
            }

            return json.ToString().Replace('\n', ' ').Replace('\r', ' ');
        }

        /// <summary>
        /// Copies the plain-text report to the clipboard, without the Base64 blocks that
        /// SetTextAsyncB64 adds.
        /// </summary>
        public static async Task SetTextAsync(string errorForAdmin)
        {
            var prepared = await PrepareTextAsync(errorForAdmin);
            await ClipboardService.SetTextAsync(prepared);
        }

        /// <summary>
        /// Create name and description.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        private static string CreateSpecialText(MethodInfo mi, string d)
        { 
            string methodText = string.Empty;
            // With a null method and description "x", the result is "Name: " followed by a newline
            // and "Description: x".
            methodText += "Name: " + mi?.Name + "\nDescription: " + d;
            return methodText;
        }

        /// <summary>
        /// Expects text laid out as SetTextAsyncB64 writes it, with both markers present. Returns
        /// the saved methods paired with their targets, renumbered from 1 in saved order.
        /// </summary>
        public static Dictionary<int, ReadClipboardHelper> ReadText(string allSavedClipboard)
        {
            var dictReadClipboardHelper = new Dictionary<int, ReadClipboardHelper>();
            var indexOfIntroMethod = allSavedClipboard.IndexOf(SearchedMethodString, StringComparison.Ordinal) + SearchedMethodString.Length;
            var indexOfIntroTarget = allSavedClipboard.LastIndexOf(SearchedTargetString, StringComparison.Ordinal);
            // Spans from just after the first method marker to the last target marker, so it
            // includes the trailing newline, which Convert.FromBase64String ignores as white
            // space.
            var methodStr = allSavedClipboard.Substring(indexOfIntroMethod, indexOfIntroTarget - indexOfIntroMethod);
            // Everything after the first target marker is taken as target Base64. That block is
            // written last, so it runs to the end of the text.
            var indexMeToParse = allSavedClipboard.IndexOf(SearchedTargetString, StringComparison.Ordinal) + SearchedTargetString.Length;
            var targets = allSavedClipboard.Substring(indexMeToParse);
            var dictDeserializedTargets = StringToObject(targets);
            var dictConvertedTargets = new Dictionary<int, string>();

            // When StringToObject returns null, the pattern test fails and the target map stays
            // empty, so every later target lookup misses.
            if (dictDeserializedTargets is Dictionary<int, string> changedDict)
            {
                dictConvertedTargets = changedDict;
            }
            var dictDeserialized = StringToObject(methodStr);

            if (dictDeserialized is Dictionary<int, string> changed)
            {
                var dict = changed;
                var dictMethods = dict;

                for (int i = 0; i < dictMethods.Count; i++)
                {
                    try
                    {
                        // The saved keys are looked up in their saved order. Lookups that miss are
                        // swallowed.
                        var key = dictMethods.Keys.ElementAt(i);
                        var dictClipboardHelper = new ReadClipboardHelper();
                        dictClipboardHelper.MethodInfoClipboard = dictMethods[key];
                        dictClipboardHelper.TargetInfoClipboard = dictConvertedTargets[key];
                        // Results are renumbered by position, so saved keys 3 to 12 come back as 1
                        // to 10. A key with no target is skipped, which leaves a gap in the
                        // numbering.
                        dictReadClipboardHelper.Add(i + 1, dictClipboardHelper);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return dictReadClipboardHelper;
        }

        public static string MethodToString(Dictionary<int, string> obj)
        {
            var json = string.Empty;
            try
            {
                json = JsonConvert.SerializeObject(obj, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize, PreserveReferencesHandling = PreserveReferencesHandling.Objects });
            }
            catch (Exception)
            {
            }
            // If serialization throws, json stays empty, and the Base64 of no bytes is an empty
            // string.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public static string TargetToString(Dictionary<int, string> obj)
        {
            var json = string.Empty;
            try
            {
                json = JsonConvert.SerializeObject(obj, Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize, PreserveReferencesHandling = PreserveReferencesHandling.Objects });
            }
            catch (Exception)
            {
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// Throws FormatException when the input is not valid Base64.
        /// </summary>
        public static Dictionary<int, string> StringToObject(string base64String)
        {
            var data = Convert.FromBase64String(base64String);
            return JsonConvert.DeserializeObject<Dictionary<int, string>>(Encoding.UTF8.GetString(data));
        }
    }
}
