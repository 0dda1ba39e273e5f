/*
 * Writes each field definition's identification, type and sequence number to the log on its own
 * line, then the number of fields.
 */
using System.Collections.Generic;
using System.Linq;
using CoreServices.StorageService.Models;
using VelvoNia.Common;

namespace CoreServices.Utils
{
    public static class FieldLogger
    {
        public static void FieldsInfo(IEnumerable<FieldTypeEntity> fields)
        {
            Logger.OneLine("Fields definitions:");
            foreach (var f in fields)
            {
                Logger.OneLine($"Id: {f.Identification} Type: {f.Type} SequenceNumber: {f.SequenceNumber}");
            }
            // Count() enumerates the sequence a second time after the loop.
            Logger.OneLine($"field count {fields.Count()}");
        }
    }
}
