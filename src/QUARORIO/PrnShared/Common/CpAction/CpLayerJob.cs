/*
 * Describes one layer of a print job and reads itself from XML through a custom IXmlSerializable
 * implementation. ReadXml picks up LayerOrder and Repetitions, skips Channels and Layout, and
 * takes the Caliset hardware settings from inside Settings. WriteXml emits nothing, so this type
 * is read from XML but not written back. The Roland and Caliset values LastLayer, HwSettings and
 * ReversePrintRoland, and the non-square factors, are set only through their properties. Clone
 * returns a shallow copy, so the copy shares the settings objects with the original.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common.Serialization;
using System.Xml.Schema;

namespace QUARORIO.PrnShared.Common.CpAction
{
    public class CpLayerJob : IcpLayerJob, IXmlSerializable, ICloneable
    {
        #region Members

        /// <summary>
        /// These values stay as defaults when the XML omits them: one repetition, and scale factors
        /// of 1 on both axes.
        /// </summary>
        private int _repetitions = 1;
        private int _layerOrder;
        private double _nonSquareX = 1;
        private double _nonSquareY = 1;
        public bool _lastLayer = false;
        private IcpPrintJobPageHwSettings _hwSettings = null;
        private bool _reversePrintRoland = false;
        private IcpPrintJobPageCalisetHwSettings _hwCalisetSettings;

        #endregion
        #region Interface IcpLayerJob

        public int LayerOrder
        {
            get { return _layerOrder; }
        }

        public int Repetitions
        {
            get { return _repetitions; }
        }
        /// <summary>
        /// This parameter is used only for Caliset printer into cp03, and works as a switch
        /// </summary>
        public bool LastLayer
        {
            get { return _lastLayer; }
            set { _lastLayer = value; }
        }
        /// <summary>
        /// This parameter is used only for Roland printers into cp03, and it contains Test Strip and Reverse Print setting
        /// </summary>
        public IcpPrintJobPageHwSettings HwSettings
        {
            get { return _hwSettings; }
            set { _hwSettings = value; }
        }

        public double NonSquareX
        {
            get { return _nonSquareX; }
            set { _nonSquareX = value; }
        }

        public double NonSquareY
        {
            get { return _nonSquareY; }
            set { _nonSquareY = value; }
        }

        public bool ReversePrintRoland
        {
            get { return _reversePrintRoland; }
            set { _reversePrintRoland = value; }
        }

        public IcpPrintJobPageCalisetHwSettings HwCalisetSettings
        {
            get { return _hwCalisetSettings; }
        } 

        #endregion

        /// <summary>
        /// Returns null for this type of serialization
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            bool result = true;
            // The loop ends when Read returns false at the end of the input. Each handled element
            // consumes itself and continues without calling Read, because reading its content
            // already moves the reader past it.
            while (result)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "LayerOrder")
                    {
                        _layerOrder = reader.ReadElementContentAsInt();
                        continue;
                    }
                    if (reader.Name == "Repetitions")
                    {
                        _repetitions = reader.ReadElementContentAsInt();
                        continue;
                    }


                    // A matching element here does not continue. After Skip, the checks below run
                    // on whatever node now follows the skipped subtree.
                    if (reader.Name == "Channels")
                    {
                        reader.Skip();
                    }

                    if (reader.Name == "Layout")
                    {
                        reader.Skip();
                    }

                    if (reader.Name == "Settings")
                    {
                        // ReadToFollowing searches forward for the next element with this name
                        // anywhere after the current position, not only inside Settings.
                        // ReadOuterXml then returns that element's markup and moves past it.
                        reader.ReadToFollowing("InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings");
                        string calisetSettingsXml = reader.ReadOuterXml();
                        this._hwCalisetSettings = Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings>(calisetSettingsXml).Node;
                        continue;
                    }
                }
                result = reader.Read();

            }
            // This closes the reader that the caller passed in, so the caller cannot read from it
            // afterwards.
            reader.Close();

        }

        public void WriteXml(XmlWriter writer)
        {
        }

        public object Clone()
        {
            // MemberwiseClone copies fields only, so HwSettings and HwCalisetSettings reference
            // the same objects in both instances.
            return this.MemberwiseClone();
        }
    }
}
