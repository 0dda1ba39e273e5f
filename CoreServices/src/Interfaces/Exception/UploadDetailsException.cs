/*
 * Defines containers for documents left without upload, plus a message-only exception with no link
 * to them.
 */
using CoreServices.StorageService.Models;
using System;
using System.Collections.Generic;

namespace CoreServices.Interfaces.Exception
{
    public class UploadDetailsStructure
    {
        public UploadDetailsStructure()
        {
            // Starts empty rather than null, so callers can add entries at once.
            NotUploadedDocuments = new List<DetailsStructure>();
        }

        public List<DetailsStructure> NotUploadedDocuments { get; set; }
    }
    public class DetailsStructure
    {
        public DetailsStructure()
        {
            // Both strings start empty rather than null.
            Message = string.Empty;
            NumberingProperty = string.Empty;
        }

        public DownloadedDocumentEntity NotUploadedDocument { get; set; }
        public string Message { get; set; }
        public string NumberingProperty { get; set; }
    }
    public class UploadDetailsException : System.Exception
    {
        public UploadDetailsException(string message)
            : base(message) { }
    }
}
