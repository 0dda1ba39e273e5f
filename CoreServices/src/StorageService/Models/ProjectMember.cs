/*
 * Plain member record holding only strings; ProjectEntity stores lists of these as JSON in
 * ProjectMemberListBlobbed and deserializes them again on every read.
 */
namespace CoreServices.StorageService.Models
{
    public class ProjectMember
    {
        public string GlobalId { get; set; }

        public string Username { get; set; }

        public string NameFormatted { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string RolesId { get; set; }
    }
}
