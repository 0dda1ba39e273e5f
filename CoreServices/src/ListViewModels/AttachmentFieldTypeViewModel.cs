/*
 * Backs a form field whose value is a list of attachments, kept in an ObservableCollection that is
 * changed in place. Each item receives the field's editability and two shared commands, so an
 * item's remove and preview buttons call back into this view model. The right-side button appends
 * a placeholder item through SetValues, and RemoveItem takes one out. Both report to the
 * FieldValueChanged callback: NewValue when items are added, and Cleared once the list becomes
 * empty.
 */
using CoreServices.StorageService.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CoreServices.Base.Components.ToolBar;
using System;
using System.Threading.Tasks;
using CoreServices.Base;

namespace CoreServices.ListViewModels
{
    public class AttachmentFieldTypeViewModel<T> : FieldTypeViewModel<ObservableCollection<T>>
        where T: IAttachmentValue
    {
        private readonly INavigationService _navigationService;
        private readonly SequentialCommand _removeCommand;
        private readonly SequentialCommand _goToPhotoCommand;

        public AttachmentFieldTypeViewModel(INavigationService navigationService, string fieldTypeIdentification, string fieldTypeGlobalID, string header, FieldMode mode, FieldImportance importance, FieldDependency dependency, ObservableCollection<T> value = null, Action<FieldChanged> fieldValueChanged = null)
            : base(fieldTypeIdentification, fieldTypeGlobalID, header, FieldType.Attachment, new FontAwesomeIcon("\uF067", FontAwesomeStyle.Solid), value ?? new ObservableCollection<T>(), mode, importance, dependency, fieldValueChanged)
        {
            _navigationService = navigationService;

            DefaultValue = new ObservableCollection<T>();

            _removeCommand = new SequentialCommand(RemoveItem, name: "Remove this code value");
            _goToPhotoCommand = new SequentialCommand(GoToPreview, name: "PreviewThePhoto");

            RightSideButtonCommand = new SequentialCommand(AddNewPhoto, name: "Add new photo to the document");

            // Items passed in are wired here in every mode, so their remove button exists even
            // though RemoveItem ignores it outside Edit mode.
            if (Value.IsNotNullOrEmpty())
            {
                ValueSetted = true;

                foreach (var photo in Value)
                {
                    photo.IsFieldEditable = IsFieldEditable;
                    photo.RemoveItemCommand = _removeCommand;
                    photo.GoToPhotoCommand = _goToPhotoCommand;
                }
            }
        }

        private void RemoveItem(object clickedItem)
        {
            if (Mode == FieldMode.Edit)
            {
                // A parameter that is not a T is ignored, but the empty check below still runs, so
                // an already empty list reports Cleared again.
                if (clickedItem is T)
                {
                    var codeValue = (T)clickedItem;

                    Value.Remove(codeValue);
                }

                if (Value.IsEmpty())
                {
                    ValueSetted = false;
                    FieldValueChanged?.Invoke(FieldChanged.Cleared);
                }
            }
        }

        private Task GoToPreview(object selectedPhoto)
        {
            return Task.CompletedTask;
        }

        private void AddNewPhoto()
        {
           // The cast succeeds when T is AttachmentValue or a reference type it implements, such
           // as IAttachmentValue. The placeholder starts with an empty PhotoPath.
           SetValues((IEnumerable<T>)new ObservableCollection<AttachmentValue>
           {
               new AttachmentValue(String.Empty)
               {
                   ThumbnailPhotoPath = "ListPlaceholder.png",
                   IsFieldEditable = IsFieldEditable,
                   RemoveItemCommand = _removeCommand,
                   GoToPhotoCommand = _goToPhotoCommand,
               }
           });
        }

        private void SetValues(IEnumerable<T> selectedValues)
        {
            foreach (var codeValue in selectedValues)
            {
                // Adding to the collection does not go through the Value setter, so the NewValue
                // notification below has to be raised explicitly.
                Value.Add(codeValue);
            }

            if (selectedValues.IsNotNullOrEmpty())
            {
                ValueSetted = true;

                FieldValueChanged?.Invoke(FieldChanged.NewValue);
            }
        }
    }
}
