/*
 * Defines draft exceptions that carry per-field error lists, a stage, or only a message.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CoreServices.Interfaces.Exception
{
    public class DraftValidationException : System.Exception
    {
        /// <summary>
        /// Each error pairs an (int, string) key with three strings.
        /// </summary>
        public List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>> Errors { get; set; }

        public DraftValidationException(
            string message,
            List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>> errors) : base(message)
        {
            Errors = errors;
        }

        /// <summary>
        /// Writes one line per error using the default formatting of KeyValuePair and Tuple, for
        /// example '[(3, name), (a, b, c)]'.
        /// </summary>
        public string ErrorsToString()
        {
            var sb = new StringBuilder();

            sb.Append("Invalid draft fields:\n");
            Errors.ForEach(e => sb.Append(string.Format("{0}\n", e)));

            return sb.ToString();
        }
    }

    public class DraftException : DraftValidationException
    {
        /// <summary>
        /// Set only by the constructor; it is read-only afterwards.
        /// </summary>
        public DraftStage Stage { get; private set; }

        public DraftException(
            string message,
            DraftStage draftStage,
            List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>> errors) : base(message, errors)
        {
            Stage = draftStage;
        }
    }

    public class DraftFieldReadonlyException : System.Exception
    {
        public DraftFieldReadonlyException(string message) : base(message) { }
    }
}
