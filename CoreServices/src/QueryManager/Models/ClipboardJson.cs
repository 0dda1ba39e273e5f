/*
 * JSON models for a clipboard file, whose name is nested under the clipboard_file key.
 */
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
    public class ClipboardFile
    {
        public string name { get; set; }
    }

    public class ClipboardFileRoot
    {
        [JsonProperty("clipboard_file")]
        public ClipboardFile clipboardFile { get; set; }
    }
}
