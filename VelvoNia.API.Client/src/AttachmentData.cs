/*
 * Holds an upload's file name, MIME type and content stream for ApiClient.UploadAsync.
 */
using System.IO;

namespace VelvoNia.API.Client
{
    public struct AttachmentData
    {
        public string Name { get; }
        public string MimeType { get; }
        public Stream Content { get; }

        /// <summary>
        /// Leaves the MIME type empty, which the upload then sends as application/octet-stream.
        /// </summary>
        public AttachmentData(string name, Stream content)
            : this(name, string.Empty, content)
        {
        }

        public AttachmentData(string name, string mimeType, Stream content)
        {
            Name = name;
            MimeType = mimeType;
            Content = content;
        }
    }
}
