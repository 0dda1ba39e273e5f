/*
 * Privacy policy decision; Unknown is the zero default, before any agree or disagree.
 */
namespace CoreServices.PersistentSettings
{
    public enum PrivacyPolicyStatus
    {
        Unknown,
        Agree,
        Disagree
    }
}
