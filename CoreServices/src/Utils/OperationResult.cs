/*
 * Operation outcomes; DEFAULT is zero, so an unassigned result is neither OK nor a failure.
 */
namespace CoreServices.Utils
{
    public enum OperationResult
    {
        DEFAULT,
        OK,
        FAILURE,
        NETWORKFAILURE,
    }
}
