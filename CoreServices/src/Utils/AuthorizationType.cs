/*
 * Two authorization kinds; Sso is zero and so the default.
 */
namespace CoreServices.Utils
{
    public enum AuthorizationType
    {
        Sso,
        Enterprise,
    }
}
