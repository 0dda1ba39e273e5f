/*
 * Reports a server configuration problem with an error code and two free strings.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public class ServerConfigurationException : System.Exception
    {
        /// <summary>
        /// With a single enum member, the default is DuplicateIdentificationInFieldTypes.
        /// </summary>
        public ErrorCodeEnum ErrorCode {get; set;}
        public string AdditionalInfo1 {get; set; }
        public string AdditionalInfo2 {get; set; }

        public enum ErrorCodeEnum
        {
            DuplicateIdentificationInFieldTypes
        }

        public ServerConfigurationException() : base() {}
    }
}
