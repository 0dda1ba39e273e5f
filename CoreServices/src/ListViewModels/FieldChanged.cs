/*
 * How a field changed: its value was cleared, or it got a new value.
 */
namespace CoreServices.ListViewModels
{
    public enum FieldChanged
    {
        Cleared,
        NewValue
    }
}
