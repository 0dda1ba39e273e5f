/*
 * Turns scanned QR text into a map from field identification to value lists, checked against the
 * current document type's fields. The input is cut into lines at newlines and semicolons. An
 * optional validator vets those lines, and the first line is then dropped. Each remaining line
 * splits at ':' into a field name and a value. Float and double fields keep one sanitized value;
 * other fields split at commas, with backslash-escaped commas joined back. The result carries an
 * error code rather than throwing: Empty, WrongProjectOrDocumentType, ParsingError or Ok.
 */
using System;
using System.Collections.Generic;
using CoreServices.StorageService.Models;
using System.Linq;
using VelvoNia.Common;

namespace CoreServices.BusinnessLogic.QRCode
{   
    public static class QRCodeParser
    {
        /// <summary>
        /// Maps each error code to a string identifier; Ok has no entry.
        /// </summary>
        public static readonly Dictionary<QRCodeError, string> scanningErrors = new Dictionary<QRCodeError, string>() {
            { QRCodeError.ParsingError, "qrcodeParsingError"},
            { QRCodeError.WrongProjectOrDocumentType, "qrcodeWrongProjectOrDocumentType"},
            { QRCodeError.Empty, "qrCodeWasEmpty"}
        };

        public static QRCodeResult Parse(
            string QRInput,
            IQRCodeValidator validator = null,
            List<FieldTypeEntity> currentDocTypeFields = null
        )
        {
            // Starts as Empty, so the early return for null or empty input needs no further setup.
            var result = new QRCodeResult
            {
                Data = new Dictionary<string, IEnumerable<string>>(),
                Error = QRCodeError.Empty
            };

            var qrCodeUtils = new QRCodeUtils();
            // Fields of these value types are not split at commas, so a value such as '1,5' stays
            // one entry.
            var valueTypesToEvaluateOnSplit = new string[] { "float", "double" };

            try
            {
                if (string.IsNullOrEmpty(QRInput))
                {
                    return result;
                }

                // Both separators end a field, so 'a:1;b:2' yields the two lines 'a:1' and 'b:2'.
                var inputLines = QRInput.Split(new char[] { '\n', ';' }).Select(i => i.Trim()).ToList();

                if (validator != null)
                {
                    // On a failed validation nothing is parsed and Data stays empty.
                    if (!validator.Validate(inputLines))
                    {
                        result.Error =  QRCodeError.WrongProjectOrDocumentType;
                        return result;
                    }

                    //First element would be project/documentType admitedValues may be interpreted as a QRField.
                    inputLines = inputLines.Skip(1).ToList();
                }

                foreach (var inputLine in inputLines)
                {
                    if (!string.IsNullOrEmpty(inputLine))
                    {
                        // A line without ':' throws on keyValue[1]. That exception, and any other,
                        // such as Data.Add on a field name seen twice, reaches the catch and
                        // becomes ParsingError.
                        var keyValue = inputLine.Split(new char[] { ':' }).Select(i => i.Trim()).ToList();
                        // Only fields of the current document type are accepted; the first whose
                        // Identification matches the name is used.
                        var fieldType = currentDocTypeFields.FirstOrDefault(i => i.Identification.Is(keyValue[0]));

                        if (fieldType != null)
                        {
                            if (valueTypesToEvaluateOnSplit.Contains(fieldType.ValueType))
                            {
                                // Example: '.5' becomes '0.5' and is stored as the only value.
                                var sanitizedValue = qrCodeUtils.sanitizeValue(keyValue[1]);
                                var val = new List<string>(new string[] { sanitizedValue });
                                result.Data.Add(keyValue[0], val);
                            } else
                            {
                                // Pieces are trimmed and de-duplicated before escapes are handled;
                                // a piece ending in a backslash had a comma that belonged to the
                                // value.
                                var val = keyValue[1].Split(new char[] { ',' }).Select(i => i.Trim()).Distinct().ToList();
                                var withEscapedCommas = val.Where(i => i.EndsWith("\\")).ToList();

                                // Each escaped piece is merged with the piece after it. For pieces
                                // ['a\', 'b'], the first is passed through ReplaceLastOccurrence,
                                // 'b' is appended, and the list shrinks to one entry. An escaped
                                // piece that is last in the list is left as it is.
                                foreach (var escaped in withEscapedCommas)
                                {
                                    int indexOfFailing = val.IndexOf(escaped);

                                    // In chains like 'a\,b\,c', the piece 'b\' was already
                                    // absorbed by an earlier merge, so the merged entry containing
                                    // it is found instead and joined to its successor.
                                    if (indexOfFailing == -1)
                                    {
                                        indexOfFailing = val.IndexOf(val.First(i => i.Contains(escaped)));
                                        var toEdit = val[indexOfFailing].ReplaceLastOccurrence("\\", ", ") + val[indexOfFailing + 1];

                                        val[indexOfFailing] = toEdit;
                                        val.RemoveAt(indexOfFailing + 1);
                                    }
                                    else if (indexOfFailing < val.Count() - 1)
                                    {
                                        // Removing the escaped piece shifts its successor into
                                        // indexOfFailing, which the merged text then overwrites.
                                        var toEdit = escaped.ReplaceLastOccurrence("\\", ", ") + val[indexOfFailing + 1];
                                        val.Remove(escaped);
                                        val[indexOfFailing] = toEdit;
                                    }
                                }

                                result.Data.Add(keyValue[0], val);
                            }
                        }
                        else
                        {
                            // An unknown field rejects the whole code, and the data parsed so far
                            // is cleared so callers see no partial result.
                            result.Error = QRCodeError.WrongProjectOrDocumentType;
                            result.Data.Clear();
                            return result;
                        }
                    }
                }

                // Reached only when every non-empty line matched a field.
                result.Error = QRCodeError.Ok;
            }
            catch (Exception ex)
            {
                Logger.Error("Error parsing QRcode", ex);
                result.Error = QRCodeError.ParsingError;
            }

            return result;
        }
    }
}
