using System.Collections.Generic;

namespace CoreServices.Base.IoC.Interfaces
{
    /// <summary>
    /// Platform file listing; recursion depends on the implementation.
    /// </summary>
    public interface IStorageService
    {
        /// <summary>
        /// Enumerate all the files in the directory, implement recursive crawl if needed.
        /// </summary>
        IEnumerable<string> EnumerateFiles(string directory);

    }
}
