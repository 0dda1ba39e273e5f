/*
 * Holds lists of attachment paths: stored, added and removed paths, plus photo location data.
 */
using System.Collections.Generic;
using System.Linq;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;

namespace CoreServices.VMs
{
    public class AttachmentPathsVM
    {
        public List<string> Stored = new List<string>();
        public List<string> Added = new List<string>();
        public List<string> Removed = new List<string>();
        public List<PhotoData> PhotoData = new List<PhotoData>();

        public AttachmentPathsVM()
        { }

        public AttachmentPathsVM(string fromDbString)
        {
            // Expects the database value to be a JSON array of path strings.
            var paths = JsonConvert.DeserializeObject<List<string>>(fromDbString);

            // Paths that MimeFromPath classes as Office keep their stored form; any other path is
            // passed through FileStorageService.AbsolutePath.
            Stored = paths.Select(path =>
                AttachementStruct.MimeFromPath(path).Item1 == MimeClass.Office
                    ? path
                    : FileStorageService.AbsolutePath(path))
                .ToList();
        }

        public AttachmentPathsVM(IEnumerable<string> photosToDisplay)
        {
            // Display paths are kept as given, with no conversion.
            Stored = photosToDisplay.ToList();
        }
    }
}
