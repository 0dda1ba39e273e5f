/*
 * Holds a document's ids and the global id of a newer version. HasNewVersion tests that id, which
 * starts as an empty string.
 */
namespace CoreServices.QueryManager.Models
{
    public class DocumentVersionCheckInfo
    {
        public string GlobalID { get; set; }

        public int ID { get; set; }

        public string GlobalIDOfNewVersion { get; set; } = string.Empty;

        public bool HasNewVersion
        {
            get
            {
                return GlobalIDOfNewVersion.IsNotNullOrEmpty();
            }
        }
    }
}
