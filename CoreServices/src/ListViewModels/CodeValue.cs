/*
 * A plain picked code value. ToString returns Name, so converting an item to a string shows its
 * name.
 */
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public class CodeValue: IPickValue
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public ICommand RemoveItemCommand { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
