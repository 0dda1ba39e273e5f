/*
 * Chooses and builds the view model for one form field from its converted field kind, the editor
 * mode and the caller's rights. The read-only flag is resolved first and passed to every view
 * model. List-like kinds pair translated display names with identifiers, and a missing source list
 * throws RefreshRequiredException. Code-based kinds share HandleCodeList, which picks a picker or
 * a list view model by editor mode.
 */
using CoreServices.Controllers;
using CoreServices.Dependencies;
using CoreServices.Interfaces.Exception;
using CoreServices.StorageService.Models;
using CoreServices.TranslationService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CoreServices.VMs
{
    public static class ComponentVMFactory
    {
        public static IComponentVM CreateComponentVM(FieldTypeEntity field, 
            bool readOnly, 
            bool? sendRights, 
            DocumentEditorMode documentEditorMode, 
            AddDocumentController controller, 
            DependenciesManager DpManager,
            Func<PhotoMetaData, Task> ExifChangeUpdater,
            Func<bool> areCoordinatesSet = null)
        {
            var type = SimpleComponentVM.ConvertFieldType(field);
            var isReadOnly = readOnly || field.IsReadOnly;

            // A set sendRights replaces both read-only inputs, so readOnly true with sendRights
            // true gives an editable field. Fields in the readonly_properties section are
            // excluded. A null section compares as different, so the override still applies to it.
            if (sendRights.HasValue 
                && StringExtensions.IsNot(field.ParentSectionIdentifier, "readonly_properties"))
            {
                isReadOnly = !sendRights.Value;
            }
            
            var currentLanguage = BaseController.CurrentLanguage;

            switch (type)
            {
                case FieldKind.distributionGroup:
                case FieldKind.distributionGroupMultiple:
                    // A null list from the controller means the data is not loaded, so the caller
                    // gets RefreshRequiredException rather than an empty list.
                    var distributionGroupsList = controller.DistributionGroupList;
                    if (distributionGroupsList == null)
                    {
                        throw new RefreshRequiredException($"distributionGroup null: {field.Name}");
                    }
                    // Names are translated into the current language and paired with each group's
                    // GlobalId; the Multiple kind sets multi-selection.
                    var distributionGroupNamesIdentifiers = Tuple.Create(
                        TranslationService.TranslationService.NameInCurentLanguage(distributionGroupsList, currentLanguage),
                        distributionGroupsList.Select(item => item.GlobalId));

                    return  new ListComponentVM(field, isReadOnly, 
                            distributionGroupNamesIdentifiers,
                            type == FieldKind.distributionGroupMultiple, DpManager);

                case FieldKind.memberList:
                case FieldKind.memberListMultiple:
                    var codesList = field.FieldCodesList?.codes;
                    // Project members are used when the field has no codes, or in Filter mode even
                    // if it has codes; otherwise the field's own codes are used.
                    if (codesList == null || documentEditorMode == DocumentEditorMode.Filter)
                    {
                        var memberList = controller.ProjectMembersList;
                        if (memberList == null)
                        {
                            throw new RefreshRequiredException($"member_list is null: {field.Name}");
                        }
                        var memberNamesIdentifiers = Tuple.Create(
                            TranslationService.TranslationService.NameInCurentLanguage(memberList),
                            memberList.Select(item => item.GlobalId));
                        return new ListComponentVM(field, isReadOnly, 
                                memberNamesIdentifiers,
                                type == FieldKind.memberListMultiple, DpManager);
                    }
                    return HandleCodeList(field, codesList, documentEditorMode, isReadOnly, currentLanguage, DpManager);

                case FieldKind.optionSelector:
                case FieldKind.optionSelectorMultiple:
                case FieldKind.companyList:
                case FieldKind.companyListMultiple:
                    // Restricted codes are dropped except in Filter mode, where all are offered. A
                    // field without codes stays null here, so HandleCodeList throws for it.
                    var codesListExtended = field.FieldCodesList?.codes?.Where(o => !o.isRestricted || documentEditorMode == DocumentEditorMode.Filter).ToList();
                    return HandleCodeList(field, codesListExtended, documentEditorMode, isReadOnly, currentLanguage, DpManager);
                case FieldKind.AttachementList:
                    // Editing the photo list is disabled while several documents are edited at
                    // once.
                    return new InlinePhotoComponentVM(field, isReadOnly, ExifChangeUpdater, areCoordinatesSet)
                    {
                        AllowPhotolistEdit = documentEditorMode != DocumentEditorMode.EditMultiple
                    };
                default:
                    // Any other kind gets a plain component built only from the field and the
                    // read-only flag.
                    return new SimpleComponentVM(field, isReadOnly);
            }
        }

        /// <summary>
        /// Builds a code-based view model whose multi-selection comes from field.ComposeMultiple,
        /// not from the field kind.
        /// </summary>
        private static IComponentVM HandleCodeList(FieldTypeEntity field,
            System.Collections.Generic.List<CodesClass> codesList, 
            DocumentEditorMode documentEditorMode, 
            bool isReadOnly, 
            string currentLanguage, DependenciesManager DpManager)
        {
            if (codesList == null)
            {
                throw new RefreshRequiredException($"codesList null: {field.Name}");
            }
            
            var codeNamesIdentifiers = Tuple.Create(
                TranslationService.TranslationService.NameInCurentLanguage(codesList, currentLanguage),
                codesList.Select(item => item.identification));

            // AcceptReject mode uses a picker; every other mode, including Filter, uses a list.
            switch (documentEditorMode)
            {
                case DocumentEditorMode.AcceptReject:
                    return new PickerComponentVM(field, isReadOnly, 
                            codeNamesIdentifiers,
                            field.ComposeMultiple, DpManager);
                default:
                    return new ListComponentVM(field, isReadOnly, 
                            codeNamesIdentifiers,
                            field.ComposeMultiple, DpManager);
            }
        }
    }
}
