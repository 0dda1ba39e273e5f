/*
 * Stores the user's privacy-policy choice as a database-backed setting through the static Settings
 * store, and switches statistics collection on or off to match. The enum name is stored as text,
 * and reading parses it back.
 */
using System.Threading.Tasks;
using VelvoNia.Common;

namespace CoreServices.PersistentSettings
{
    public sealed class PrivacyPolicySettings : IPrivacyPolicySettings
    {
        private readonly IStatisticCenter _statisticCenter;

        public PrivacyPolicySettings(IStatisticCenter statisticCenter)
        {
            _statisticCenter = statisticCenter;
        }

        public async Task<PrivacyPolicyStatus> GetStatusAsync()
        {
            var value = await Settings.Get(SettingsDefinitions.privacy_policy, StorageType.Databse);

            // A missing setting comes back as null, and TryParse fails on it just as on any
            // unknown text, so both give Unknown.
            if (System.Enum.TryParse<PrivacyPolicyStatus>(value, out var status))
                return status;

            return PrivacyPolicyStatus.Unknown;
        }

        public async Task AgreeAsync()
        {
            _statisticCenter.Enable();
            await Settings.Set(SettingsDefinitions.privacy_policy, PrivacyPolicyStatus.Agree.ToString(), StorageType.Databse);
        }

        public async Task DisagreeAsync()
        {
            _statisticCenter.Disable();
            await Settings.Set(SettingsDefinitions.privacy_policy, PrivacyPolicyStatus.Disagree.ToString(), StorageType.Databse);
        }
    }
}
