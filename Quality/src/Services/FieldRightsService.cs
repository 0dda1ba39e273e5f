using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;

namespace Quality.Services
{
    /// <summary>
    /// Field rights by role: a field lists the roles allowed to send (or to display) it, and the
    /// signed-in member holds a comma-separated list of his roles.
    /// </summary>
    public class FieldRightsService : IFieldRightsService
    {
        /// <summary>
        /// The signed-in user's entry in the current project's members, or null.
        /// </summary>
        public async Task<ProjectMember> GetCurrentProjectMember()
        {
            var project = await IoC.BusinessLogic.GetCurrentProjectWithChildrenAsync();
            var userName = await Settings.Get(SettingsDefinitions.current_username);
            return project?.ProjectMemberList.FirstOrDefault(member => member.Username.IsIgnoreCase(userName));
        }

        /// <summary>
        /// Null when there is no member or the field names no role for this right; else whether
        /// one of the member's roles is named.
        /// </summary>
        public bool? GetUserRights(ProjectMember user, FieldTypeEntity field, Rights rights)
        {
            var allowedRoles = (rights == Rights.send ? field.SendingAllowedFor : field.DisplayAllowedFor).ToList();
            if (user == null || !allowedRoles.Any())
            {
                return null;
            }
            return (user.RolesId ?? string.Empty).Split(',').Intersect(allowedRoles).Any();
        }
    }
}
