/*
 * Normal or mandatory field; Normal is the zero default.
 */
namespace CoreServices.ListViewModels
{
    public enum FieldImportance
    {
        Normal,
        Mandatory
    }
}
