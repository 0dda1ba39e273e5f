/*
 * Accepts QR content only when its first line equals
 * "<projectAcronym>:<documentFormIdentification>" by the Is extension. The remaining lines are not
 * examined.
 */
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic.QRCode
{
    public class QRCodeApplicationValidator : IQRCodeValidator
    {
        private readonly string _projectAcronym;
        private readonly string _documentFormIdentification;

        public QRCodeApplicationValidator(string projectAcronym, string documentFormIdentification)
        {
            _projectAcronym = projectAcronym;
            _documentFormIdentification = documentFormIdentification;
        }

        public bool Validate(IEnumerable<string> lines)
        {
            // First() throws InvalidOperationException on an empty sequence. For acronym "P" and
            // form "F", the expected first line is "P:F".
            return lines.First().Is(_projectAcronym + ":" + _documentFormIdentification);
        }
    }
}
