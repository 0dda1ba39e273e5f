// Stand-in for the quality backend: the seed documents' photos (PNG), drawings (PDF) and reports (Word),
// made at start when data/ holds no file of that name.
using System.IO.Compression;
using System.Security;
using System.Text;

namespace Quality.StandInServer
{
    public static class Media
    {
        public static string ContentType(string name) => Path.GetExtension(name).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".pdf" => "application/pdf",
            ".json" => "application/json",
            ".docx" => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ".xlsx" => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ".pptx" => "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            _ => "application/octet-stream"
        };

        public static byte[] Generate(string name, string title) => Path.GetExtension(name).ToLowerInvariant() switch
        {
            ".pdf" => Pdf(title),
            ".docx" => Docx(title),
            _ => Png(name, 64, 48)
        };

        /// <summary>An RGB picture with a diagonal stripe, its colour taken from the name.</summary>
        public static byte[] Png(string name, int width, int height)
        {
            var seed = name.Aggregate(17, (h, c) => h * 31 + c);
            var raw = new MemoryStream();
            for (var y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var stripe = Math.Abs(x - y) < 4;
                    raw.Write(stripe ? new byte[] { 255, 255, 255 } : new[] { (byte)seed, (byte)(seed >> 8), (byte)(seed >> 16) });
                }
            }

            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.WriteTo(zlib);
            }

            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        /// <summary>A one-page A4 landscape PDF: a frame, two rooms and the title.</summary>
        public static byte[] Pdf(string title)
        {
            var text = title.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = $"2 w 40 40 762 515 re S 80 80 300 400 re S 420 80 340 400 re S BT /F1 18 Tf 60 520 Td ({text}) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        /// <summary>A Word document of one paragraph, the title.</summary>
        public static byte[] Docx(string title)
        {
            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>",
                ["word/document.xml"] = "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                    + $"<w:p><w:r><w:t>{SecurityElement.Escape(title)}</w:t></w:r></w:p></w:body></w:document>"
            };
            var docx = new MemoryStream();
            using (var zip = new ZipArchive(docx, ZipArchiveMode.Create, true))
            {
                foreach (var part in parts)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(part.Key).Open());
                    writer.Write(part.Value);
                }
            }

            return docx.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[data.Length + 12];
            WriteInt(buffer, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(buffer, 4);
            data.CopyTo(buffer, 8);
            var crc = 0xFFFFFFFFu;
            for (var i = 4; i < data.Length + 8; i++)
            {
                crc ^= buffer[i];
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }

            WriteInt(buffer, data.Length + 8, (int)~crc);
            png.Write(buffer);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            for (var i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }
}
