/*
 * Reports a template problem through an error code and two free strings, all set after
 * construction.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public class AuxiliaryTemplateException : System.Exception
    {
        /// <summary>
        /// Defaults to MissingTemplate, the first member, unless the thrower sets it.
        /// </summary>
        public ErrorCodes ErrorCode {get; set;}
        public string AdditionalInfo1 {get; set; }
        public string AdditionalInfo2 {get; set; }

        public enum ErrorCodes
        {
            MissingTemplate,
            MalformedStatusConfiguration,
            TooManyEntries,
            DuplicateStatusFieldValueInRole,
            DuplicateCheckOkValueInRole,
            DuplicateCheckNotOkValueInRole,
            MalformedHomescreenConfiguration,
            HomescreenToomanyRows,
            MissingStartButtons,
            MissingDrawingDocForm,
            MissingEntryInConfig,
            RoleMismatchInTemplate
        }

        public AuxiliaryTemplateException() : base() {}
    }
}
