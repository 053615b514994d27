/*
 * Delivers output by classifying the destination string in GetFilePath. An existing directory gets
 * a new GUID-named file, a rooted path with an extension is used as is, and anything else is
 * treated as a printer name. Images are saved as PNG or BMP and HTML is saved as UTF-8 text. A
 * printer receives the image drawn at the page margin, or the HTML reduced to monospaced
 * plain-text lines. Both public methods return false with a message instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using LROutputManager.Interfaces;
using LROutputManager.Target;

namespace LROutputManager
{
    /// <summary>
    /// Delivers output to its target: a file path with an extension is written, an existing folder
    /// gets a new file, anything else is taken as a printer name.
    /// </summary>
    public class SpoolerHelper : ILRSpooler
    {
        public bool DeliverImage(Bitmap image, LRTarget target, bool overwrite, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // For a folder target the new file always gets ".bmp"; a file target keeps its own
                // extension.
                string filePath = GetFilePath(target.Destination, ".bmp");
                if (filePath == null)
                {
                    // The handler draws a single page and leaves HasMorePages at its default of
                    // false.
                    return Print(target.Destination, (sender, e) => e.Graphics.DrawImage(image, e.MarginBounds.Location), out errorMessage);
                }

                if (!CanWrite(filePath, overwrite, out errorMessage))
                {
                    return false;
                }
                // Only a ".png" extension, in any case, selects PNG; every other extension is
                // written as BMP data.
                image.Save(filePath, string.Equals(Path.GetExtension(filePath), ".png", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Png : ImageFormat.Bmp);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        public bool DeliverHtml(string html, LRTarget target, bool overwrite, out string filePath, out string errorMessage)
        {
            errorMessage = string.Empty;
            filePath = string.Empty;
            try
            {
                string path = GetFilePath(target.Destination, ".html");
                if (path == null)
                {
                    // A printer gets the report's text, one line after the other.
                    string text = System.Text.RegularExpressions.Regex.Replace(html.Replace("</tr>", "\n").Replace("</h1>", "\n").Replace("</p>", "\n").Replace("</td>", "  "), "<[^>]+>", string.Empty);
                    // The replacement above turns the ends of rows, headings and paragraphs into
                    // line breaks and cell ends into two spaces, then strips all remaining tags.
                    // Decoding comes last so that an encoded "<" in the text is not mistaken for a
                    // tag.
                    string[] lines = System.Net.WebUtility.HtmlDecode(text).Split('\n');
                    return Print(target.Destination, (sender, e) =>
                    {
                        using (Font font = new Font(FontFamily.GenericMonospace, 9))
                        {
                            // Starts at the top margin and moves down by the font's line height
                            // for each line.
                            float y = e.MarginBounds.Top;
                            foreach (string line in lines)
                            {
                                e.Graphics.DrawString(line.Trim(), font, Brushes.Black, e.MarginBounds.Left, y);
                                y += font.GetHeight(e.Graphics);
                            }
                        }
                    }, out errorMessage);
                }

                if (!CanWrite(path, overwrite, out errorMessage))
                {
                    return false;
                }
                // filePath is set only after a successful write, so it stays empty after printing
                // or on failure.
                File.WriteAllText(path, html, Encoding.UTF8);
                filePath = path;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The file to write for a destination, or null when the destination is a printer.
        /// </summary>
        private static string GetFilePath(string destination, string extension)
        {
            // The directory test comes first, so an existing folder whose name contains a dot is
            // still treated as a folder.
            if (Directory.Exists(destination))
            {
                return Path.Combine(destination, Guid.NewGuid() + extension);
            }
            // A relative path such as "report.html", or a rooted path without an extension, falls
            // through to the printer case.
            if (Path.IsPathRooted(destination) && Path.HasExtension(destination))
            {
                return destination;
            }
            return null;
        }

        private static bool CanWrite(string filePath, bool overwrite, out string errorMessage)
        {
            errorMessage = string.Empty;
            // An existing file without overwrite is refused before any folder is created.
            if (File.Exists(filePath) && !overwrite)
            {
                errorMessage = string.Format("The file {0} already exists.", filePath);
                return false;
            }
            string folder = Path.GetDirectoryName(filePath);
            // CreateDirectory also creates any missing parent folders along the path.
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return true;
        }

        private static bool Print(string printerName, PrintPageEventHandler printPage, out string errorMessage)
        {
            errorMessage = string.Empty;
            using (PrintDocument document = new PrintDocument())
            {
                document.PrinterSettings.PrinterName = printerName;
                // IsValid is false when no installed printer has this name; the page handler is
                // attached only after this check.
                if (!document.PrinterSettings.IsValid)
                {
                    errorMessage = string.Format("The printer {0} is not available.", printerName);
                    return false;
                }
                document.PrintPage += printPage;
                // Print raises PrintPage, which runs the handler; the using block then disposes
                // the document.
                document.Print();
            }
            return true;
        }
    }
}
