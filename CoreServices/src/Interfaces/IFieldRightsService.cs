/*
 * Rights has two members, display and send. GetUserRights returns a nullable bool, so null is a
 * third answer besides true and false.
 */
using CoreServices.StorageService.Models;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public enum Rights
    {
        display,
        send
    }

    public interface IFieldRightsService
    {
        Task<ProjectMember> GetCurrentProjectMember();

        bool? GetUserRights(ProjectMember user, FieldTypeEntity field, Rights rights);
    }
}
