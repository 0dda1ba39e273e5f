/*
 * Field value kinds, which a field view model reports through IFieldTypeViewModel.Type.
 */
using System;

namespace CoreServices.ListViewModels
{
    public enum FieldType
    {
        String,
        Integer,
        Float,
        Date,
        Time,
        CodeList,
        Attachment,
        Picker
    }
}
