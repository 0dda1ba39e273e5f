/*
 * Outcome of a file pick: success, failure, cancel, or permissions needed; Successful is the zero
 * default.
 */
namespace CoreServices.FilePicker
{
    public enum FilePickerServiceStatus
    {
        Successful,
        Unsuccessful,
        Cancel,
        PermissionsNecessary,
    }
}
