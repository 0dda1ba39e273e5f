/*
 * Holds one attachment: the photo path given at construction, a thumbnail path, and the
 * editability flag and remove and preview commands that the owning field view model assigns to it.
 */
using System.Windows.Input;

namespace CoreServices.ListViewModels
{
    public class AttachmentValue: IAttachmentValue
    {
        public AttachmentValue(string photoPath)
        {
            PhotoPath = photoPath;
        }

        public bool IsFieldEditable { get; set; }

        public string ThumbnailPhotoPath { get; set; }

        public string PhotoPath { get; set; }

        public ICommand RemoveItemCommand { get; set; }

        public ICommand GoToPhotoCommand { get; set; }
    }
}
