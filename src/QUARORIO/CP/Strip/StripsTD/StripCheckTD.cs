/*
 * Compares a strip from the strip pool with the image file it names and corrects the stored size
 * when the two differ. CheckStrip finds the pool element by id and reads its stored width, height
 * and file path from the description XML through GetStripInfo. It then asks the image reader for
 * the file's size and converts both values to mm, using GetImageDim instead when the file is
 * flagged as a QUARORIO image. On a mismatch it rewrites the strip XML in mm with UpdateStripXML,
 * wraps it with GetStripXML and saves it through the database. User-defined strips are left as
 * they are.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using BasicTools.Logging;

using QUARORIO.BasicTools;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Controls;
using QUARORIO.CP.Tools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ChartData;
using QUARORIO.CPInterop;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Strip.StripsTD
{
    public class StripCheckTD
    {
        private IStripPool _stripPool;
        private IDbCommon2 _dbCommon;
        private IInterop _interop;

        public StripCheckTD(IStripPool stripPool, IDbCommon2 dbCommon, IInterop interop)
        {
            this._stripPool = stripPool;
            this._dbCommon = dbCommon;
            this._interop = interop;
        }

        /// <summary>
        /// Returns true only when a strip with this id either matches its file's size or has its
        /// stored size rewritten and saved successfully. foundStrip is set to the matching element
        /// even when the result is false, and stays null when no id matches. Every strip in the
        /// pool is visited, so if the id appears more than once, foundStrip holds the last match.
        /// </summary>
        public bool CheckStrip(Guid stripId, out GUIControlingElement foundStrip)
        {

            foundStrip = null;
            bool found = false;
            foreach (GUIControlingElement element in this._stripPool.GetStrips())
            {
                if (element.id != stripId)
                {
                    continue;
                }

                foundStrip = element;

                double currentWidth = 0;
                double currentHeight = 0;
                string filePathName = string.Empty;

                // The result is not checked. If parsing fails, width and height stay at their
                // reset value of 0, or keep any value already read, and the path stays empty. The
                // file lookup below then receives those values.
                this.GetStripInfo(element.description, ref currentWidth, ref currentHeight, ref filePathName);

                ImageCOMInfo imageCOMInfo = new ImageCOMInfo(this._interop);
                imageCOMInfo.InParams.CompleteInfo = true;
                imageCOMInfo.InParams.RasterInfo = false;
                if (!imageCOMInfo.GetFileInfo(filePathName, true))
                {
                    continue;
                }

                if (!imageCOMInfo.OutParams.IsValid)
                {
                    continue;
                }

                double fileWidth = imageCOMInfo.OutParams.Width;
                double fileHeight = imageCOMInfo.OutParams.Height;
                // Each axis is converted on its own because the reader reports a separate unit for
                // width and height. For example, 8.5 in becomes 215.9 mm, which matches the mm
                // values from GetStripInfo.
                if (imageCOMInfo.OutParams.WidthUnit == LengthUnit.inch)
                {
                    fileWidth *= 25.4;
                }

                if (imageCOMInfo.OutParams.HeightUnit == LengthUnit.inch)
                {
                    fileHeight *= 25.4;
                }

                // When IsQUARORIOImage is set, the size read above is replaced by one worked out
                // from the pixel count and resolution in the XML. A failure there skips the strip.
                if (imageCOMInfo.OutParams.IsQUARORIOImage && !this.GetImageDim(imageCOMInfo.OutParams.XML, ref fileWidth, ref fileHeight))
                {
                    continue;
                }

                // Comparer.IsNotEqual is called with the argument 1 on each axis. A difference on
                // either axis is enough to start a rewrite.
                if (Comparer.IsNotEqual(currentWidth, fileWidth, 1) || Comparer.IsNotEqual(currentHeight, fileHeight, 1))
                {
                    // A user-defined strip keeps its stored size: it is skipped and so does not
                    // count as found.
                    if (this._stripPool.GetParamsStrip(element.description).UserDefined)
                    {
                        continue;
                    }

                    // The unit is always written as mm, because fileWidth and fileHeight were
                    // converted to mm above.
                    string paramsStripNew = this.UpdateStripXML(element.description, fileWidth, fileHeight, LengthUnit.mm);
                    if (string.IsNullOrEmpty(paramsStripNew))
                    {
                        continue;
                    }

                    // The strip's own XML is wrapped in a Strips root before being handed to
                    // SetStrips. A false result from SetStrips skips the strip, so it is not
                    // counted as found.
                    paramsStripNew = this.GetStripXML(paramsStripNew);
                    if (!this._dbCommon.SetStrips(paramsStripNew))
                    {
                        continue;
                    }
                }

                found = true;
            }

            return found;
        }

        #region private methods

        /// <summary>
        /// Loads the strip XML, overwrites StripWidth, StripHeight and StripUnit under Params, and
        /// returns the whole document. Any exception, such as unparsable XML, returns null, which
        /// the caller treats like an empty result.
        /// </summary>
        private string UpdateStripXML(string paramsStrip, double fileWidth, double fileHeight, LengthUnit lengthUnit)
        {
            string retValue = string.Empty;

            try
            {
                XmlDocument xmldoc = new XmlDocument();

                xmldoc.LoadXml(paramsStrip);
                XmlElement rootNode = xmldoc.DocumentElement;

                // XmlConvert writes numbers without regard to culture, so the decimal separator is
                // always a dot.
                XmlTool.GetXmlNode(rootNode, "Params/StripWidth").InnerText = XmlConvert.ToString(fileWidth);
                XmlTool.GetXmlNode(rootNode, "Params/StripHeight").InnerText = XmlConvert.ToString(fileHeight);
                XmlTool.GetXmlNode(rootNode, "Params/StripUnit").InnerText = lengthUnit.ToString();

                retValue = xmldoc.OuterXml;
            }
            catch (Exception)
            {
                return null;
            }

            return retValue;
        }

        /// <summary>
        /// WriteRaw copies paramNode without escaping, so it must already be well-formed XML. The
        /// output is an XML declaration followed by a Strips element that contains it.
        /// </summary>
        private string GetStripXML(string paramNode)
        {
            XmlTextWriterString writer = new XmlTextWriterString();

            writer.WriteStartDocument();

            writer.WriteStartElement("Strips");

            writer.WriteRaw(paramNode);

            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();

            return writer.GetXml();
        }

        /// <summary>
        /// Works out the physical size in mm as pixels divided by pixels per mm. A dpi value is
        /// divided by 25.4 first, e.g. 2480 px at 300 dpi gives 300 / 25.4 ≈ 11.81 px/mm and 2480 /
        /// 11.81 ≈ 210 mm. Any other unit value leaves the resolution unchanged. Empty XML or an
        /// exception returns false with both sizes at 0. A zero resolution does not throw; the
        /// double division then gives an infinite size.
        /// </summary>
        private bool GetImageDim(string xml, ref double fileWidth, ref double fileHeight)
        {
            bool retValue = false;

            fileWidth = 0;
            fileHeight = 0;

            if (string.IsNullOrEmpty(xml))
            {
                return retValue;
            }

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xml);
                XmlElement rootNode = xmldoc.DocumentElement;

                // Width and height are pixel counts and must parse as integers; otherwise
                // XmlConvert throws and the method returns false.
                int width = XmlConvert.ToInt32(XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/width"));
                int height = XmlConvert.ToInt32(XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/height"));

                double xResolution = XmlConvert.ToDouble(XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/x_resolution"));
                if (XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/x_unit") == "gmgres2_dpi")
                {
                    xResolution /= 25.4;
                }

                double yResolution = XmlConvert.ToDouble(XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/y_resolution"));
                if (XmlTool.ReadXmlNode(rootNode, "gmgimage2_read_out/y_unit") == "gmgres2_dpi")
                {
                    yResolution /= 25.4;
                }

                fileWidth = width / xResolution;
                fileHeight = height / yResolution;

                retValue = true;
            }
            catch (Exception)
            {
                return false;
            }

            return retValue;
        }

        /// <summary>
        /// Reads the stored width, height and unit under Params and converts inches to mm. The
        /// outputs are cleared first, but an exception partway keeps any value already read and
        /// returns false.
        /// </summary>
        private bool GetStripInfo(string paramsStrip, ref double w, ref double h, ref string filePathName)
        {

            bool retValue = false;

            w = 0;
            h = 0;
            filePathName = string.Empty;

            if (string.IsNullOrEmpty(paramsStrip))
            {
                return retValue;
            }

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(paramsStrip);
                XmlElement rootNode = xmldoc.DocumentElement;

                string s = XmlTool.ReadXmlNode(rootNode, "Params/StripWidth");
                w = XmlConvert.ToDouble(s);
                s = XmlTool.ReadXmlNode(rootNode, "Params/StripHeight");
                h = XmlConvert.ToDouble(s);
                s = XmlTool.ReadXmlNode(rootNode, "Params/StripUnit");
                // The unit name is matched without regard to case, so "MM" and "mm" are both
                // accepted. A name that is not in LengthUnit throws, which is caught and returns
                // false.
                LengthUnit u = (LengthUnit)Enum.Parse(typeof(LengthUnit), s, true);
                if (u == LengthUnit.inch)
                {
                    w = w * 25.4;
                    h = h * 25.4;
                }

                // FilePathName is read directly under the root, not under Params like the size
                // values.
                filePathName = XmlTool.ReadXmlNode(rootNode, "FilePathName");

                retValue = true;
            }
            catch (Exception)
            {
                return false;
            }

            return retValue;
        }

        #endregion
    }
}
