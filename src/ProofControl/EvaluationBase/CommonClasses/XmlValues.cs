/*
 * Reads typed values from the child elements of an XML node and writes values back as child
 * elements. Reading tolerates missing data: a null parent or an absent child gives null text, and
 * the numeric, enum and analysis readers then fall back to the caller's default. Numbers are
 * parsed and written with the invariant culture, and a comma is accepted as the decimal separator
 * on input. Analysis and AnalysisText map between the file's formula names and AnalysisType in
 * both directions.
 */
using System;
using System.Globalization;
using System.Xml;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.CommonClasses
{
    /// <summary>
    /// Reading and writing of the values the proof control XML files hold (invariant culture).
    /// </summary>
    internal static class XmlValues
    {
        public static string Text(XmlNode parent, string name)
        {
            // A null parent yields null, so callers can pass the result of SelectSingleNode
            // without checking it first.
            XmlNode node = parent == null ? null : parent.SelectSingleNode(name);
            return node == null ? null : node.InnerText.Trim();
        }

        public static double Double(XmlNode parent, string name, double defaultValue)
        {
            string text = Text(parent, name);
            double value;
            // Commas are replaced before parsing, so "1,5" reads as 1.5; empty or unparsable text
            // returns the default.
            if (string.IsNullOrEmpty(text) || !double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static int Int(XmlNode parent, string name, int defaultValue)
        {
            // Parsed as a double and then rounded, so "2.6" gives 3. Math.Round rounds halves to
            // even, so "2.5" gives 2 and "3.5" gives 4.
            return (int)Math.Round(Double(parent, name, defaultValue));
        }

        public static T Enum<T>(XmlNode parent, string name, T defaultValue) where T : struct
        {
            string text = Text(parent, name);
            T value;
            // Matches enum names ignoring case and also accepts numeric strings.
            if (string.IsNullOrEmpty(text) || !System.Enum.TryParse(text, true, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static Cmyk Cmyk(XmlNode node)
        {
            // Any missing ink component reads as 0.
            return new Cmyk(Double(node, "C", 0), Double(node, "M", 0), Double(node, "Y", 0), Double(node, "K", 0));
        }

        public static Lab Lab(XmlNode node)
        {
            Lab lab = new Lab();
            // Each component is set only when its element exists, so an absent one keeps the new
            // Lab's initial value; an element that is present but unparsable gives 0.
            if (Text(node, "L") != null) lab.L = Double(node, "L", 0);
            if (Text(node, "a") != null) lab.A = Double(node, "a", 0);
            if (Text(node, "b") != null) lab.B = Double(node, "b", 0);
            return lab;
        }

        /// <summary>
        /// The standard XML names the formulas as the program's AnalysisType does ("dE", "dE00" …).
        /// </summary>
        public static AnalysisType Analysis(XmlNode parent, string name, AnalysisType defaultValue)
        {
            string text = Text(parent, name);
            // The file's names are matched exactly and case-sensitively. Any other text falls
            // through to an enum name parse, so "dE2000" is read as well.
            switch (text)
            {
                case null:
                case "":
                    return defaultValue;
                case "dE":
                    return AnalysisType.dE76;
                case "dE94_GRAPH":
                    return AnalysisType.dE94;
                case "dE00":
                    return AnalysisType.dE2000;
                case "dCMC":
                    return AnalysisType.dE1CMC;
                case "dCMC_11":
                    return AnalysisType.dE2CMC;
                case "wdCh":
                    return AnalysisType.wDCh;
            }
            return Enum(parent, name, defaultValue);
        }

        public static string AnalysisText(AnalysisType analysis)
        {
            switch (analysis)
            {
                case AnalysisType.dE76:
                    return "dE";
                case AnalysisType.dE94:
                    return "dE94_GRAPH";
                case AnalysisType.dE2000:
                    return "dE00";
                case AnalysisType.dE1CMC:
                    return "dCMC";
                case AnalysisType.dE2CMC:
                    return "dCMC_11";
                case AnalysisType.wDCh:
                    return "wdCh";
            }
            // Values without a file name of their own are written by enum name, which Analysis
            // reads back through its fallback.
            return analysis.ToString();
        }

        public static XmlElement Add(XmlNode parent, string name, string text)
        {
            // parent may be the document itself, whose OwnerDocument is null.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement element = doc.CreateElement(name);
            // Null text gives an empty element.
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }

        public static XmlElement Add(XmlNode parent, string name, double value)
        {
            // The invariant culture writes 1.5 as "1.5" whatever the system culture is.
            return Add(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void AddCmyk(XmlNode parent, Cmyk ink)
        {
            Add(parent, "C", ink.Cyan);
            Add(parent, "M", ink.Magenta);
            Add(parent, "Y", ink.Yellow);
            Add(parent, "K", ink.Black);
        }
    }
}
