/*
 * Pairs a local attachment path with its remote id and owning field id.
 */
using Newtonsoft.Json;

namespace CoreServices.QueryManager
{
    public class AttachementLocalToRemoteMap
    {
        public string OwnerFieldId;
        public string LocalPath;
        /// <summary>
        /// Recomputed from LocalPath on every read and stores nothing itself.
        /// </summary>
        public string LocalFileName => FileStorageService.FileNameFromPath(LocalPath);
        public string RemoteId;
    }
}
