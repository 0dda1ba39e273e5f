/*
 * Lets a field view model report its FieldType.
 */
using System;

namespace CoreServices.ListViewModels
{
    public interface IFieldTypeViewModel
    {
        FieldType Type { get;  }
    }
}
