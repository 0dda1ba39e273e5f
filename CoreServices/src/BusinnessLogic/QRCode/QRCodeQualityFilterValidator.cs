using CoreServices.StorageService.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic.QRCode
{
    /// <summary>
    /// Used for filtering. Unlike the create validator, field names unknown to the form are not
    /// rejected; only the values of known fields are checked.
    /// </summary>
    public class QRCodeQualityFilterValidator : IQRCodeValidator
    {
        private readonly IQRCodeValidator _applicationValidator;
        private readonly IEnumerable<FieldTypeEntity> _documentFormFields;
        private readonly QRCodeUtils _qRCodeUtils;

        public QRCodeQualityFilterValidator(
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
        /// the application is valid and that the values of the fields known to the document form are valid.
        /// </summary>
        /// <param name="lines">The first line contains the application separated with ':'. The rest of lines contain the field name and values</param>
        /// <returns>True if all the values in the given list are valid</returns>
        public bool Validate(IEnumerable<string> lines)
        {
            bool isApplicationValid = _applicationValidator.Validate(lines);

            // Unknown names drop out of the Join unchecked. A line without ':' throws out of
            // Validate.
            bool isValueOK = lines.Skip(1)
               .Where(line => line.IsNotNullOrEmpty())
               .Select(line => new ValueTuple<string, string>(line.Split(':')[0], line.Split(':')[1]))
               .Join(_documentFormFields, qr => qr.Item1, ft => ft.Identification, (qr, ft) => new ValueTuple<string, string, string, string>(qr.Item1, ft.Type, ft.ValueType, qr.Item2))
               .Select(qr => _qRCodeUtils.validateQRFieldValue(qr))
               .All(v => v == true);

            // Both checks must hold; there is no visibility check here.
            return isApplicationValid && isValueOK;
        }
    }
}
