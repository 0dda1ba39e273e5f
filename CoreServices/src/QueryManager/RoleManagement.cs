using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.RestServices;
using Newtonsoft.Json.Linq;

namespace CoreServices.QueryManager
{
    /// <summary>
    /// Reads roles through the links the server gives: a member's "roles" and a field definition's
    /// "roles_allowed_to_send"; a missing link means no roles.
    /// </summary>
    public class RoleManagement
    {
        public async Task<List<string>> ExtractRolesAllowedToSend(JToken fieldDefinition, RestService restService)
        {
            var roles = await LoadRoles(fieldDefinition, "roles_allowed_to_send", restService);
            return roles.Select(role => role["identification"].ToString()).ToList();
        }

        public Task<IEnumerable<JToken>> LoadMemberRoles(JToken memberJson, RestService restService)
        {
            return LoadRoles(memberJson, "roles", restService);
        }

        private static async Task<IEnumerable<JToken>> LoadRoles(JToken json, string rel, RestService restService)
        {
            var href = json["links"]?.FirstOrDefault(link => link["rel"]?.ToString() == rel)?["href"]?.ToString();
            if (string.IsNullOrEmpty(href))
            {
                return new List<JToken>();
            }

            var response = await restService.CallApiAsync(href);
            return response?["roles"]?.ToList() ?? new List<JToken>();
        }
    }
}
