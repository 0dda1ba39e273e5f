/*
 * Declares the contract for field view models, plus enums for editor mode, image variant and field
 * kind. IComponentVM extends INotifyPropertyChanged, so each implementation also exposes the
 * PropertyChanged event. A field's value crosses the interface only as a string, read through
 * GetValueAsString and written through the asynchronous SetValue.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using CoreServices.Base;
using CoreServices.StorageService.Models;
using CoreServices.Utils;

namespace CoreServices.VMs
{
    public interface IComponentVM : INotifyPropertyChanged
    {
        bool DependenciesNotificationEnabled { get; set; }

        bool ReadOnly { get; set; }
        bool PinVisible { get; set; }
        bool PinableReadonly { get; set; }
        bool SelectedToTemplate { get; set; }
        bool PinningEnabled { get; set; }

        string Name { get; set; }
        string Type { get; set; }
        FieldKind FieldKind { get; set; }
        string FieldIdentification { get; set; }

        TpColors ValueValid { get; set; }
        TpColors FrameColor { get; set; }

        int DisplayOrder { get; set; }
        string ParentSectionIdentifier { get; set; }

        /// <summary>
        /// Values go in and out as strings; SetValue is asynchronous, so its completion is
        /// signalled by the returned Task.
        /// </summary>
        string GetValueAsString();
        Task SetValue(string newValue);
        void SetSpecialView();
        string GenerateShortDisplayString();
    }

    public enum DocumentEditorMode
    {
        CreateNew,
        EditExisting,
        Preview,
        EditMultiple,
        AcceptReject,
        Filter
    }

    public enum ImageType
    {
        DocumentThumbnail,
        Backup,
        Full,
        SemiFull,
        SkiaBackup,
        SkiaThumb
    }

    /// <summary>
    /// ToString on a member yields its exact name, including this mixed casing, so renaming a
    /// member changes its string form.
    /// </summary>
    public enum FieldKind
    {
        boolean,
        text,
        date,
        time,
        numeric,
        optionSelector,
        optionSelectorMultiple,
        telephone,
        weblink,
        email,
        memberList,
        memberListMultiple,
        companyList,
        companyListMultiple,
        distributionGroup,
        distributionGroupMultiple,
        AttachementList,
        TextArea,
        AudioAttachementList,
        integer,
        floatField,
        HistoryCumulated,
        unsupported
    }
}
