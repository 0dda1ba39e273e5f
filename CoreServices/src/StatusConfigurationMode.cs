/*
 * Four status configuration modes; CheckOk is the zero default.
 */
namespace CoreServices
{
    public enum StatusConfigurationMode
    {
        CheckOk,
        CheckNotOk,
        NewCreated,
        StatusFieldsIds
    }
}
