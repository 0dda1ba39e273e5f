/*
 * Validates a document's field values against the field definitions of its document form. Fields
 * and values are paired by position. Each pair is checked for a missing required value and, for
 * float and integer fields, for number format. The per-field results are then reduced to one
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;

namespace CoreServices.Controllers
{
    public class ValidatorDocument
    {
        private IEnumerable<FieldTypeEntity> _fieldsEntityList;
        private readonly BusinessLogic _businessLogic;

        public ValidatorDocument(BusinessLogic businessLogic)
        {
            _businessLogic = businessLogic;
        }

        public async Task<ValidationResult> ValidationListOfField(DocumentFormEntity documentForm, dynamic document, List<string> visibleFields = null)
        {
            if (document is DownloadedDocumentEntity)
            {
                document = (DownloadedDocumentEntity)document;
            }
            else
            {
                document = (DocumentEntity)document;
            }

            _fieldsEntityList = await GetFieldsFromDocumentForm(documentForm);
            List<string> fieldValues = document.FieldValues;

            // Zip pairs by position and stops at the shorter sequence. The sequence is deferred,
            // so the lambda, with its JSON parsing, runs again for each Any and All call below.
            IEnumerable<ValidationResult> validationResult = _fieldsEntityList.Zip(fieldValues, (field, fieldValue) =>
            {
                // With no visibleFields list, every field counts as visible, so all required
                // fields are enforced.
                bool visible = visibleFields?.Contains(field.Identification) ?? true;
                bool required = field.IsRequired && visible;

                // File lists are empty when blank, "[]" or "[null]". Selection lists are empty
                // when no deserialised item has Choose set. Other types are empty only when "" or
                // "null".
                bool isEmpty = field.Type switch
                {
                    "document_file_list" => string.IsNullOrEmpty(fieldValue) || fieldValue == JsonConvert.SerializeObject(new object[] { }) || fieldValue == JsonConvert.SerializeObject(new object[] { null }),
                    "code_list" or "company_list" or "member_list" or "distribution_list_list" => JsonConvert.DeserializeObject<List<PropertyViewModel>>(fieldValue)?.FirstOrDefault(item => item.Choose) == null,
                    _ => fieldValue == "" || fieldValue == "null",
                };

                if (required && isEmpty)
                {
                    return ValidationResult.RequiredFieldsEmpty;
                }


                // Empty numeric fields that are not required also reach this line, and they pass
                // because ValidateNumericFields accepts "" and "null".
                if (field.ValueType == "float" || field.ValueType == "integer") return ValidateNumericFields(field, fieldValue);
                return ValidationResult.Ok;
            });


            bool requriedFieldsEmpty = validationResult.Any(r => r == ValidationResult.RequiredFieldsEmpty);
            bool fieldsOk = validationResult.Any(r => r == ValidationResult.FieldValueInvalid);

            // All Ok gives Ok, and an empty required field outranks format errors. For example,
            // Ok, FieldValueInvalid and RequiredFieldsEmpty give RequiredFieldsEmpty.
            if (validationResult.All(r => r == ValidationResult.Ok))
            {
                return ValidationResult.Ok;
            }
            if (requriedFieldsEmpty)
            {
                return ValidationResult.RequiredFieldsEmpty;
            }
            return ValidationResult.FieldValueInvalid;
        }

        public static ValidationResult ValidateNumericFields(FieldTypeEntity field, string fieldValue)
        {
            // An empty string or the text null passes, so emptiness is decided by the required check alone.
            if (fieldValue == "" || fieldValue == "null") return ValidationResult.Ok;
            // Float takes an optional sign, optional digits, one optional dot or comma and at
            // least one final digit, so "-1,5" and ".5" pass but "5." fails. Integer takes only an
            // optional sign and digits, so "1.0" fails.
            var pattern = field.ValueType == "float" ? @"^[+-]?[0-9]*[.,]?[0-9]+$" : @"^[+-]?[0-9]+$";
            var match = Regex.Match(fieldValue, pattern);
            return match.Success ? ValidationResult.Ok : ValidationResult.FieldValueInvalid;
        }

        /// <summary>
        /// Any exception while loading the fields is caught and turned into null.
        /// </summary>
        private async Task<IEnumerable<FieldTypeEntity>> GetFieldsFromDocumentForm(DocumentFormEntity documentForm)
        {
            try
            {
                return await _businessLogic.GetFieldsForDocumentForm(documentForm);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
