/*
 * Whether a field is editable or read-only; Edit is the zero default.
 */
namespace CoreServices.ListViewModels
{
    public enum FieldMode
    {
        Edit,
        ReadOnly
    }
}
