/*
 * Named picked value that its RemoveItemCommand removes.
 */
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public interface IPickValue
    {
        string Name { get; }
        ICommand RemoveItemCommand { get; set; }
    }
}
