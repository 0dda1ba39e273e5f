/*
 * Dependent or independent field; Dependent is the zero default.
 */
namespace CoreServices.ListViewModels
{
    public enum FieldDependency
    {
        Dependent,
        Independent
    }
}
