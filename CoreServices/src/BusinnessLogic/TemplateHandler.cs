/*
 * Reads and rewrites the single document template of one document form through BusinessLogic,
 * treating the first stored template as the current one. Every save loads the stored template, or
 * a blank one sized to the form's field count, and clones it. It then changes the copy, deletes
 * the stored template and adds the copy, so the template is replaced rather than edited. Save
 * methods report failure as false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.StorageService.Models;

namespace CoreServices.BusinnessLogic
{
    public class TemplateHandler : ITemplateHandler
    {
        private BusinessLogic _businessLogic;
        private DocumentFormEntity _parentDocumentForm;

        public TemplateHandler(BusinessLogic businessLogic, DocumentFormEntity parentDocumentForm)
        {
            _businessLogic = businessLogic;
            _parentDocumentForm = parentDocumentForm;
        }

        /// <summary>
        /// Returns null when no template is stored. Otherwise it pairs values positionally with
        /// ValidValues and turns invalid slots into null: ValidValues [true, false] with
        /// FieldValues ["x", "y"] gives ["x", null]. The result is as long as the shorter of the
        /// two lists.
        /// </summary>
        public async Task<List<string>> GetDocumentTemplateValues()
        {
            var docTemplate = await GetDocumentTemplate();

            if(docTemplate==null)
                return null;

            return docTemplate.ValidValues.Zip(docTemplate.FieldValues,
                (valid, value) => valid==false ? ((string) null) : value).ToList();
        }

        public async Task<bool> SaveDocumentTemplateValues(List<string> newTemplateValues)
        {
            try
            {
                var docTemplate = await LoadOrCreateTemplate();
                var newEntity = docTemplate.Clone();

                int i = 0;
                // Each new value is written at its own index, in order, starting from 0.
                foreach (var val in newTemplateValues)
                {
                    newEntity.UpdateValue(i, val);
                    i++;
                }

                // The delete runs before the add, so an exception thrown by the add leaves no
                // stored template and the method returns false.
                await DeleteDocumentTemplate();
                await _businessLogic.AddDocumentTemplateForDocumentForm(_parentDocumentForm, newEntity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task DeleteDocumentTemplate()
        {
            var dt = await GetDocumentTemplate();
            if (dt != null)
            {
                await _businessLogic.DeleteDocumentTemplateEntity(dt);
            }
        }

        /// <summary>
        /// Only the first template returned for the form is used; the result is null when none
        /// exists.
        /// </summary>
        private async Task<DocumentTemplateEntity> GetDocumentTemplate()
        {
            var list = await _businessLogic.GetDocumentTemplatesForDocumentForm(_parentDocumentForm);
            var first=list.FirstOrDefault();
            return first;
        }

        public async Task<bool> SaveDocumentTemplateFieldSelectionStatus(List<bool> selectedFields)
        {
            try
            {
                var docTemplate = await LoadOrCreateTemplate();
                var newEntity = docTemplate.Clone();
                newEntity.FieldsSelectedToTemplate = selectedFields;

                await DeleteDocumentTemplate();
                await _businessLogic.AddDocumentTemplateForDocumentForm(_parentDocumentForm, newEntity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<List<bool>> LoadDocumentTemplateFieldSelectionStatus()
        {
            var entity = await GetDocumentTemplate();
            List<bool> selectionStatus = null;
            if (entity != null)
            {
                selectionStatus = entity.FieldsSelectedToTemplate;
            }

            // With no stored template, or a template without a selection list, returns an
            // all-false list with one entry per form field.
            if (selectionStatus == null)
            {
                var count = (await _businessLogic.GetFieldsForDocumentForm(_parentDocumentForm)).Count();
                selectionStatus = new List<bool>(new bool[count]);
            }

            return  selectionStatus;
        }

        /// <summary>
        /// A newly created template is not stored here; it is saved only when a caller adds its
        /// clone. Its lists hold one null or false per form field.
        /// </summary>
        private async Task<DocumentTemplateEntity> LoadOrCreateTemplate()
        {
            var docTemplate = await GetDocumentTemplate();

            if (docTemplate == null)
            {
                var count = (await _businessLogic.GetFieldsForDocumentForm(_parentDocumentForm)).Count();
                docTemplate = new DocumentTemplateEntity
                {
                    FieldValues = new List<string>(new string[count]),
                    ValidValues = new List<bool>(new bool[count]),
                    FieldsSelectedToTemplate = new List<bool>(new bool[count]),
                };
            }

            return docTemplate;
        }
    }
}
