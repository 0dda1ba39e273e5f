/*
 * Defines three exception types; each only passes a message and an inner exception to the base
 * Exception and adds no state of its own.
 */
using System;

namespace CoreServices
{
	public class ServiceNotInitializedException : Exception
    {
        /// <summary>
        /// This is the only constructor, so callers must give both a message and an inner
        /// exception.
        /// </summary>
        public ServiceNotInitializedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
    public class DocumentParsingException : Exception
    {
        public DocumentParsingException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
    public class DownloadDocumentDefinitionException : Exception
    {
        public DownloadDocumentDefinitionException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
