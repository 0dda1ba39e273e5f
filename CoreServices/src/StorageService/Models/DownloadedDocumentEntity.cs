using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace CoreServices.StorageService.Models
{
  public class DownloadedDocumentEntity : DocumentEntity
  {

    public string CheckAttachementLocalFilenameListJson { get; set; }
    public string CurrentCheckAttachementLocalFilenameListJson { get; set; }

    /// <summary>
    /// True once the document has been updated after it was created.
    /// </summary>
    public bool IsModified => LastUpdateDate.IsLaterThan(CreateDate);

    public bool IsNew { get; set; }

    public DateTime LastUpdateDate { get; set; }


    public DocumentStatus Status { get; set; }


    /// <summary>
    /// Stored as JSON in the Blobbed column; a null or empty column reads back as an empty list.
    /// </summary>
    [NotMapped()]
    public List<string> CurrentCheckAttachementMimeTypes
    {
      get
      {
        if (!string.IsNullOrEmpty(CurrentCheckAttachementMimeTypesBlobbed))
        {
          return JsonConvert.DeserializeObject<List<string>>(CurrentCheckAttachementMimeTypesBlobbed);
        }
        return new List<string>();
      }
      set => CurrentCheckAttachementMimeTypesBlobbed = JsonConvert.SerializeObject(value);
    }

    public string CurrentCheckAttachementMimeTypesBlobbed { get; set; }


    /// <summary>
    /// Its position in the list pairs with the file name at the same position in
    /// CheckAttachementLocalFilenameListJson.
    /// </summary>
    [NotMapped()]
    public List<string> CheckAttachementMimeTypes
    {
      get
      {
        if (!string.IsNullOrEmpty(CheckAttachementMimeTypesBlobbed))
        {
          return JsonConvert.DeserializeObject<List<string>>(CheckAttachementMimeTypesBlobbed);
        }
        return new List<string>();
      }
      set => CheckAttachementMimeTypesBlobbed = JsonConvert.SerializeObject(value);
    }

    public string CheckAttachementMimeTypesBlobbed { get; set; }

    public List<AttachementStruct> LocalCheckAttachmentStructs()
    {
      // Paths containing "s_check" count as remote check attachments and are excluded.
      var all = ReallyAllAttachmentStructs().Where((att) => !att.Path.Contains("s_check")).ToList();
      return all;
    }

    public IEnumerable<AttachementStruct> AllCheckAttachmentStructs()
    {
      return AllAttachmentStructsFromJson(CheckAttachementLocalFilenameListJson, CheckAttachementMimeTypes);
    }

    public IEnumerable<AttachementStruct> AllCurrentCheckAttachmentStructs()
    {
      return AllAttachmentStructsFromJson(CurrentCheckAttachementLocalFilenameListJson, CurrentCheckAttachementMimeTypes);
    }


    /// <summary>
    /// The order is regular attachments, then check attachments, then current check attachments,
    /// and FirstAttachmentStruct depends on it.
    /// </summary>
    public IEnumerable<AttachementStruct> ReallyAllAttachmentStructs()
    {
      return AllAttachmentStructs().Concat(AllCheckAttachmentStructs().Concat(AllCurrentCheckAttachmentStructs()));
    }
    public IEnumerable<AttachementStruct> ReallyAllAttachmentExcludingRemoteStructs()
    {
      return AllAttachmentStructs().Concat(LocalCheckAttachmentStructs());
    }


    /// <summary>
    /// Falls back to the placeholder "noimage2.png" so callers never get null.
    /// </summary>
    public override AttachementStruct FirstAttachmentStruct()
    {
      return ReallyAllAttachmentStructs().FirstOrDefault() ?? new AttachementStruct("", "noimage2.png");
    }
  }
}
