using CoreServices.StorageService.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic.QRCode
{
    /// <summary>
    /// Used when creating a document. The code is accepted only if its application is right, every
    /// field is a visible, editable form field, and every value suits its type.
    /// </summary>
    public class QRCodeQualityCreateValidator : IQRCodeValidator
    {
        private readonly IQRCodeValidator _applicationValidator;
        private readonly IEnumerable<FieldTypeEntity> _documentFormFields;
        private readonly QRCodeUtils _qRCodeUtils;

        public QRCodeQualityCreateValidator(
            string projectAcronym,
            string documentFormIdentification,
            IEnumerable<FieldTypeEntity> documentFormFields
        )
        {
            _applicationValidator = new QRCodeApplicationValidator(projectAcronym, documentFormIdentification);
            _documentFormFields = documentFormFields;
            _qRCodeUtils = new QRCodeUtils();
        }

        /// <summary>
        /// Validates the lines parameter consisting of the first line containing the application (project and document type) and
        /// the rest of lines containing fields and their values. Validation includes checking that
        /// the application is valid, that all fields in the QR code are visible fields of the document form and that their values are valid.
        /// </summary>
        /// <param name="lines">The first line contains the application separated with ':'. The rest of lines contain the field name and values</param>
        /// <returns>True if all the values in the given list are valid</returns>
        public bool Validate(IEnumerable<string> lines)
        {
            // Gets the full list, because the first line holds the application.
            bool isApplicationValid = _applicationValidator.Validate(lines);

            // Lazy, so the query runs again at each enumeration below. The name is the text before
            // the first ':'.
            var fieldNamesFromQrCode = lines.Skip(1)
                .Where(line => line.IsNotNullOrEmpty())
                .Select(line => line.Split(':').First());

            // Form fields count only if visible, outside "status_properties" and not preview-only.
            // Intersect yields distinct names, so a field given twice fails: names [a, a] give 1 ≠
            // 2.
            bool isQALValid = fieldNamesFromQrCode.Intersect(_documentFormFields.Where(f => f.IsVisible && f.ParentSectionIdentifier.IsNot("status_properties") && f.VisibleOnlyPreview == false).Select(f => f.Identification)).Count() == fieldNamesFromQrCode.Count();

            // Join checks only names known to the form, and unknown names are already caught
            // above. A line without ':' throws out of Validate.
            bool isValueOK = lines.Skip(1)
               .Where(line => line.IsNotNullOrEmpty())
               .Select(line => new ValueTuple<string, string>(line.Split(':')[0], line.Split(':')[1]))
               .Join(_documentFormFields, qr => qr.Item1, ft => ft.Identification, (qr, ft) => new ValueTuple<string, string, string, string>(qr.Item1, ft.Type, ft.ValueType, qr.Item2))
               .Select(qr => _qRCodeUtils.validateQRFieldValue(qr))
               .All(v => v == true);

            // All three checks run before they are combined.
            return isApplicationValid && isQALValid && isValueOK;
        }
    }
}
