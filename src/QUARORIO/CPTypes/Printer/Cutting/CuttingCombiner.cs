using System.Collections.Generic;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    /// <summary>
    /// Combines the cut information of images into one cut path file (.ccp): for each image the
    /// clip rectangle (millimetres) mapped through its transformation onto the sheet, as four
    /// corner points in cutting order, with the image's own cut path description; the
    /// perforation settings of the page come first.
    /// </summary>
    public class CuttingCombiner : ICuttingCombiner
    {
        public void CombineCuttingInformation(List<KeyValuePair<KeyValuePair<Clip, ICTM>, string>> cutImageTransformationList, string outputFile, List<PerforationConfiguration> pagePerforationConfigList)
        {
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(outputFile, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("CutPaths");
                foreach (PerforationConfiguration perforation in pagePerforationConfigList ?? new List<PerforationConfiguration>())
                {
                    writer.WriteStartElement("Perforation");
                    writer.WriteElementString("CutLength", XmlConvert.ToString(perforation.PerforationCutLenght));
                    writer.WriteElementString("BarLength", XmlConvert.ToString(perforation.PerforationBarLenght));
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<KeyValuePair<Clip, ICTM>, string> cut in cutImageTransformationList)
                {
                    Clip clip = cut.Key.Key;
                    ICTM ctm = cut.Key.Value;
                    writer.WriteStartElement("CutPath");
                    writer.WriteElementString("Description", cut.Value ?? string.Empty);
                    // Corners in cutting order: top left, top right, bottom right, bottom left.
                    double[,] corners = { { clip.X0, clip.Y0 }, { clip.X1, clip.Y0 }, { clip.X1, clip.Y1 }, { clip.X0, clip.Y1 } };
                    for (int i = 0; i < 4; i++)
                    {
                        double x = corners[i, 0];
                        double y = corners[i, 1];
                        if (ctm != null)
                        {
                            double tx = ctm.a0 * x + ctm.a2 * y + ctm.a4;
                            y = ctm.a1 * x + ctm.a3 * y + ctm.a5;
                            x = tx;
                        }
                        writer.WriteStartElement("Point");
                        writer.WriteAttributeString("x", XmlConvert.ToString(x));
                        writer.WriteAttributeString("y", XmlConvert.ToString(y));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
    }
}
