/*
 * Field shown as a string value, with focus state and a command that shows its picker.
 */
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public interface IClickToShowPicker
    {
        string StringValue { get; }

        bool Focused { get; }

        ICommand ShowPickerCommand { get; }
    }
}
