namespace CoreServices.Interfaces.Exception
{
    /// <summary>
    /// The download filter of a document form could not be found on the server.
    /// </summary>
    public class FilterException : System.Exception
    {
        public FilterException(string message) : base(message) { }

        public FilterException(string projectName, string filterId)
            : base($"Filter '{filterId}' not found for '{projectName}'") { }
    }
}
