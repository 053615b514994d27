// Stand-in for EvoPdf's HTML to PDF converter (a commercial renderer that no registry serves).
// Only what the program calls: a converter with page options that turns an HTML file into a PDF
// document and saves it. There is no HTML renderer here: the PDF it writes is a valid one-page
// document (of the chosen page size) that carries the text content of the HTML, without layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace EvoPdf
{
    public enum PdfPageSize
    {
        A4,
        Letter
    }

    public class PdfDocumentOptions
    {
        public PdfPageSize PdfPageSize { get; set; } = PdfPageSize.A4;
        /// <summary>
        /// This stub reads only PdfPageSize; EmbedFonts, FitWidth, FitHeight and AutoSizePdfPage
        /// are stored and ignored, while EvoPdf applies them when it renders.
        /// </summary>
        public bool EmbedFonts { get; set; }
        public bool FitWidth { get; set; }
        public bool FitHeight { get; set; }
        public bool AutoSizePdfPage { get; set; }
    }

    public class PdfConverter
    {
        public string LicenseKey { get; set; }

        public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();

        public Document GetPdfDocumentObjectFromHtmlFile(string htmlFilePath)
        {
            string html = File.ReadAllText(htmlFilePath);
            // Scripts and styles are no text; tags become line breaks, entities are decoded.
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string text = Regex.Replace(html, @"<(br|p|div|tr|h\d|li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", " ");
            text = System.Net.WebUtility.HtmlDecode(text);
            var lines = new List<string>();
            foreach (string line in text.Split('\n'))
            {
                string l = Regex.Replace(line, @"\s+", " ").Trim();
                if (l.Length > 0)
                    lines.Add(l);
            }
            return new Document(lines, PdfDocumentOptions.PdfPageSize);
        }
    }

    public class Document
    {
        private readonly List<string> _lines;
        private readonly PdfPageSize _pageSize;

        internal Document(List<string> lines, PdfPageSize pageSize)
        {
            _lines = lines;
            _pageSize = pageSize;
        }

        public void Save(string pdfFilePath)
        {
            int width = _pageSize == PdfPageSize.Letter ? 612 : 595;
            int height = _pageSize == PdfPageSize.Letter ? 792 : 842;

            var content = new StringBuilder("BT /F1 10 Tf 12 TL ");
            content.AppendFormat(CultureInfo.InvariantCulture, "40 {0} Td ", height - 50);
            // At 12 points a line, only the first (height - 80) / 12 lines fit: 63 on A4 and 59 on
            // Letter. The rest are dropped, whereas EvoPdf continues on further pages.
            int max = (height - 80) / 12;
            for (int i = 0; i < _lines.Count && i < max; i++)
                content.Append('(').Append(Escape(_lines[i])).Append(") Tj T* ");
            content.Append("ET");
            byte[] stream = Encoding.GetEncoding(1252).GetBytes(content.ToString());

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>", width, height),
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                null
            };

            using (var output = new MemoryStream())
            {
                var offsets = new List<long>();
                Write(output, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(output.Position);
                    Write(output, (i + 1) + " 0 obj\n");
                    if (objects[i] != null)
                    {
                        Write(output, objects[i] + "\n");
                    }
                    else
                    {
                        Write(output, "<< /Length " + stream.Length + " >>\nstream\n");
                        output.Write(stream, 0, stream.Length);
                        Write(output, "\nendstream\n");
                    }
                    Write(output, "endobj\n");
                }
                long xref = output.Position;
                Write(output, "xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                    Write(output, offset.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
                Write(output, "trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                File.WriteAllBytes(pdfFilePath, output.ToArray());
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
