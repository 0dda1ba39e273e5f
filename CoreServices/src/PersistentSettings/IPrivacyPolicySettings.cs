/*
 * Reads and records the user's privacy policy decision, whose status may be Unknown.
 */
using System.Threading.Tasks;
namespace CoreServices.PersistentSettings
{
    public interface IPrivacyPolicySettings
    {
        Task<PrivacyPolicyStatus> GetStatusAsync();
        Task AgreeAsync();
        Task DisagreeAsync();
    }
}
