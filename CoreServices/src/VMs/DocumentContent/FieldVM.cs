/*
 * Holds a title and its value as two settable strings.
 */
namespace CoreServices.VMs.DocumentContent
{
    public class FieldVM
    {
        public string Title { get; set; }
        public string Value { get; set; }
    }
}
