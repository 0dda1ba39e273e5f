/*
 * Bindable attachment entry: photo and thumbnail paths, an editable flag, and commands to remove
 * the entry or open the photo.
 */
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public interface IAttachmentValue
    {
        bool IsFieldEditable { get; set; }
        string ThumbnailPhotoPath { get; }
        string PhotoPath { get; }
        ICommand RemoveItemCommand { get; set; }
        ICommand GoToPhotoCommand { get; set; }
    }
}
