/*
 * Builds this printer family's USB device list as an XML string. It takes connection strings from
 * MiUsbDeviceName and wraps each one in a PRN element under the USB root. Each PRN gets six child
 * fields, and every field holds that same connection string. When no device is found, the caller
 * receives only the empty seed document.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Mimaki.Capabilities;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace QUARORIO.Printers.Mimaki
{
    /// <summary>
    /// Override USB functions for Mimaki. This uses the Mimaki C# SDK to build
    /// a list of Mimaki devices.
    /// </summary>
    public class MimakiUSBConnection : PrinterUSBConnection
    {
        private string _initXml = "<?xml version=\"1.0\"?><USB/>";
        private XmlNode CreateNode(XmlDocument xmlDoc, string nodeName, string nodeValue)
        {
            XmlElement element = (XmlElement)xmlDoc.CreateNode("element", nodeName, "");
            element.SetAttribute("t", "s");
            element.InnerText = nodeValue;
            return element;
        }

        /// <summary>
        /// Get the list of Mimaki USB Printers using the SDK
        /// </summary>
        /// <param name="usbXML">Serialized XML of list of Mimaki usb printers.</param>
        protected override void GetUSBPrintDevices(ref string usbXML)
        {
            // The empty list created here is replaced at once by the list the SDK returns.
            List<string> connectionstrings = new List<string>();
            connectionstrings = MiUsbDeviceName.MiUsbConnectionString();

            // Set before the empty check so the ref output never keeps the caller's earlier value.
            usbXML = _initXml;
            if (connectionstrings.Count == 0)
                return;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_initXml);
            XmlNode eles = xmlDoc.DocumentElement;
            // Example: two connection strings produce two PRN elements, each with GUIName through
            // RAW holding its own string.
            foreach (string strConn in connectionstrings)
            {
                XmlNode ele = xmlDoc.CreateNode("element", "PRN", "");
                XmlNode GUIName = CreateNode(xmlDoc, "GUIName", strConn);
                XmlNode REFName = CreateNode(xmlDoc, "REFName", strConn);
                XmlNode SerialNo = CreateNode(xmlDoc, "SerialNo", strConn);
                XmlNode VID = CreateNode(xmlDoc, "VID", strConn);
                XmlNode PID = CreateNode(xmlDoc, "PID", strConn);
                XmlNode RAW = CreateNode(xmlDoc, "RAW", strConn);
                ele.AppendChild(GUIName);
                ele.AppendChild(REFName);
                ele.AppendChild(SerialNo);
                ele.AppendChild(VID);
                ele.AppendChild(PID);
                ele.AppendChild(RAW);
                eles.AppendChild(ele);
            }
            // OuterXml keeps the XML declaration loaded from the seed string.
            usbXML = xmlDoc.OuterXml;
        }
    }
}
