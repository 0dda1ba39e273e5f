/*
 * Whether the user is new or logged in; New is the zero default.
 */
namespace CoreServices.Controllers
{
    public enum UserState
    {
        New,
        LoggedIn
    }
}
