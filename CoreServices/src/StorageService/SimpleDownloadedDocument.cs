using System.Collections.Generic;

namespace CoreServices.StorageService
{
  /// <summary>
  /// IsNew, field values and outgoing JSON for a document held on the device.
  /// </summary>
  public class SimpleDownloadedDocument
  {
    public bool IsNew { get; set; }
    public List<string> FieldValues { get; set; }
    public string OutgoingJson { get; set; }
  }
}
