/*
 * Turns a results XML string into either a fixed 600×300 label bitmap or an HTML report string.
 * Both are built from the same pieces: an optional logo, a title made from the target type, the
 * overall result and the lines from Summary. Every value is read by an XPath below the
 * ProofControlData root and trimmed. A missing element gives an empty string, which hides that
 * summary line or the result text. The report adds a numbered patch table, and all text in it is
 * HTML-encoded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using LROutputManager.Configuration;
using LROutputManager.Interfaces;

namespace LROutputProcessor
{
    /// <summary>
    /// Lays out the evaluation results (ProofControlData: Standard, Wedge, Measurement, Results)
    /// as a label bitmap with the logo and the overall outcome, or as an HTML report that adds
    /// the patch table.
    /// </summary>
    public class OutputProcessor : ILROutputProcessor
    {
        private const int LabelWidth = 600;
        private const int LabelHeight = 300;

        public Bitmap RenderLabel(string resultsXml, LRConfiguration configuration)
        {
            XmlDocument doc = Load(resultsXml);
            // Returned undisposed, so the caller owns the bitmap; OutputManager disposes it after
            // delivery.
            Bitmap label = new Bitmap(LabelWidth, LabelHeight);
            using (Graphics g = Graphics.FromImage(label))
            using (Font titleFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            {
                g.Clear(Color.White);
                float y = 10;
                if (!string.IsNullOrEmpty(configuration.LogoFilePath) && File.Exists(configuration.LogoFilePath))
                {
                    using (Image logo = Image.FromFile(configuration.LogoFilePath))
                    {
                        // Scales the logo down to at most 60 pixels high and never up. A 120-pixel
                        // logo gets scale 0.5 and is drawn 60 high, so the next text starts at 10
                        // + 60 + 10 = 80. A 40-pixel logo keeps scale 1.
                        float scale = Math.Min(1f, 60f / logo.Height);
                        g.DrawImage(logo, 10, y, logo.Width * scale, logo.Height * scale);
                        y += logo.Height * scale + 10;
                    }
                }

                string result = Value(doc, "ProofControlData/Results/Result");
                // The title and result share one line. It is green only when the result equals
                // "Passed", ignoring case; an empty result gives the title alone.
                g.DrawString(Title(configuration) + (result.Length > 0 ? ": " + result : string.Empty), titleFont,
                    string.Equals(result, "Passed", StringComparison.OrdinalIgnoreCase) ? Brushes.DarkGreen : Brushes.Black, 10, y);
                y += titleFont.GetHeight(g) + 6;
                foreach (KeyValuePair<string, string> line in Summary(doc))
                {
                    g.DrawString(line.Key + ": " + line.Value, font, Brushes.Black, 10, y);
                    y += font.GetHeight(g) + 2;
                }
            }
            return label;
        }

        public string RenderReportHtml(string resultsXml, LRConfiguration configuration)
        {
            XmlDocument doc = Load(resultsXml);
            StringBuilder html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"><title>").Append(Encode(Title(configuration))).Append("</title></head><body>");
            if (!string.IsNullOrEmpty(configuration.LogoFilePath) && File.Exists(configuration.LogoFilePath))
            {
                // The logo is referenced by an absolute file URI; a relative path is first
                // resolved against the current directory by GetFullPath.
                html.Append("<img src=\"").Append(Encode(new Uri(Path.GetFullPath(configuration.LogoFilePath)).AbsoluteUri)).Append("\" style=\"max-height:60px\"/>");
            }
            html.Append("<h1>").Append(Encode(Title(configuration))).Append("</h1>");
            string result = Value(doc, "ProofControlData/Results/Result");
            if (result.Length > 0)
            {
                // The result is shown as a bold paragraph only when the results contain one.
                html.Append("<p><b>").Append(Encode(result)).Append("</b></p>");
            }
            html.Append("<table>");
            foreach (KeyValuePair<string, string> line in Summary(doc))
            {
                html.Append("<tr><td>").Append(Encode(line.Key)).Append("</td><td>").Append(Encode(line.Value)).Append("</td></tr>");
            }
            html.Append("</table>");

            // Each Patch element under Results becomes one row, numbered from 1 in document order;
            // a missing child value leaves an empty cell.
            XmlNodeList patches = doc.SelectNodes("ProofControlData/Results/Patch");
            if (patches.Count > 0)
            {
                html.Append("<table border=\"1\"><tr><td>#</td><td>C</td><td>M</td><td>Y</td><td>K</td><td>dE</td><td>Result</td></tr>");
                int number = 1;
                foreach (XmlNode patch in patches)
                {
                    html.Append("<tr><td>").Append(number++).Append("</td>");
                    foreach (string name in new[] { "C", "M", "Y", "K", "dE", "Result" })
                    {
                        html.Append("<td>").Append(Encode(Value(patch, name))).Append("</td>");
                    }
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }
            html.Append("</body></html>");
            return html.ToString();
        }

        private static XmlDocument Load(string resultsXml)
        {
            // With no resolver, external DTDs and entities are not fetched while parsing.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            // LoadXml throws on malformed input; OutputManager catches the exception and returns
            // its message.
            doc.LoadXml(resultsXml);
            return doc;
        }

        private static string Title(LRConfiguration configuration)
        {
            // Dereferences configuration.Target, which is non-null for any configuration that
            // OutputManager's Configure accepted.
            return "Proof Control " + configuration.Target.TargetType;
        }

        /// <summary>
        /// The lines label and report share; a value the results do not hold is left out.
        /// </summary>
        private static List<KeyValuePair<string, string>> Summary(XmlDocument doc)
        {
            // The order of the Add calls is the order of the lines on both the label and the
            // report.
            List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();
            Add(lines, "Standard", Value(doc, "ProofControlData/Standard/Name"));
            Add(lines, "Wedge", Value(doc, "ProofControlData/Wedge/Name"));
            Add(lines, "Job", Value(doc, "ProofControlData/Measurement/JobName"));
            Add(lines, "Image", Value(doc, "ProofControlData/Measurement/ImageName"));
            Add(lines, "Date", Value(doc, "ProofControlData/Measurement/DateTime"));
            Add(lines, "Max dE", Value(doc, "ProofControlData/Results/Max_dE"));
            Add(lines, "Avg dE", Value(doc, "ProofControlData/Results/Avg_dE"));
            Add(lines, "Quantile dE", Value(doc, "ProofControlData/Results/Quantile"));
            Add(lines, "Max dE (limit)", Value(doc, "ProofControlData/Standard/Max_dE"));
            Add(lines, "Avg dE (limit)", Value(doc, "ProofControlData/Standard/Avg_dE"));
            return lines;
        }

        private static void Add(List<KeyValuePair<string, string>> lines, string name, string value)
        {
            // Skips empty values, meaning a missing element or text that was only whitespace,
            // since Value trims.
            if (value.Length > 0)
            {
                lines.Add(new KeyValuePair<string, string>(name, value));
            }
        }

        private static string Value(XmlNode node, string path)
        {
            // The path is relative to node: from the document it starts with the root element's
            // name, and from a patch it is a child's name.
            XmlNode found = node.SelectSingleNode(path);
            return found == null ? string.Empty : found.InnerText.Trim();
        }

        private static string Encode(string text)
        {
            // Encodes characters such as <, > and & so that values from the results cannot change
            // the report's markup.
            return WebUtility.HtmlEncode(text);
        }
    }
}
