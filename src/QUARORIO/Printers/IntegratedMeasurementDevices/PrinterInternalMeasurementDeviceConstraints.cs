/*
 * Builds measurement-device constraints for a printer from its XML. It locates a MeasurementDevice
 * node, reads the sheet and roll support flags, and fills strip position limits for
 * calibration-check and proof jobs. For some printer type ids it then overwrites MaxRight with
 * fixed values. Create returns null for null input, a missing node, a failed fill or an
 * XmlException. The proof-position checks compare against the proof-job MaxRight it sets.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
using QUARORIO.Geometrics;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    internal partial class PrinterInternalMeasurementDeviceConstraints : IPrinterInternalMeasurementDeviceConstraints
    {
        /// <summary>
        /// These ids are used only to choose which fixed MaxRight value, if any, overrides the
        /// limits in Create.
        /// </summary>
        private static readonly Guid s_eps4900ID = new Guid( "F5CC1A73-25DC-4b47-A36A-36E0430A3037" );
        private static readonly Guid s_eps7900WhiteID = new Guid( "78C7AE3A-4A90-4ad9-BF4A-4BB6554665E6" );
        private static readonly Guid s_eps7900ID = new Guid( "632A0BF4-11EF-4bc0-B4CF-3871072C5ADB" );
        private static readonly Guid s_eps9900ID = new Guid( "43043103-a1de-4eb5-b1c6-b849e720fa35" );
        private static readonly Guid s_eps7890ID = new Guid( "006C64F5-DD75-484d-A56E-A906306F3878" );
        private static readonly Guid s_eps9890ID = new Guid( "5B6D49E6-7F8A-40e8-AC2A-74D55E2CF8D4" );
        

        /// <summary>
        /// Fields are set only through the object initializer at the end, so Create is how shown
        /// code obtains an instance.
        /// </summary>
        internal static PrinterInternalMeasurementDeviceConstraints Create( XmlElement printerXml, Guid printerType )
        {
            if ( printerXml == null )
                return null;

            try
            {
                // Three locations are tried in order, and the first node found is used.
                XmlNode measurementDeviceXml = XmlTool.GetXmlNode( printerXml,
                    "Printer|Extra|PrinterSpecifics|MeasurementDevice" );
                if ( measurementDeviceXml == null )
                    measurementDeviceXml = XmlTool.GetXmlNode( printerXml, "MeasurementDevice" );
                
                if ( measurementDeviceXml == null )
                    measurementDeviceXml = XmlTool.GetXmlNode( printerXml, "PrinterSpecifics|MeasurementDevice" );

                if ( measurementDeviceXml == null )
                    return null;

                // Each flag is false when its element is absent.
                bool sheetSupported = XmlTool.ReadXmlNodeBool( measurementDeviceXml, "SheetSupported", false );
                bool rollSupported = XmlTool.ReadXmlNodeBool( measurementDeviceXml, "RollSupported", false );

                XmlNode stripConstraints4BaseStripCo = measurementDeviceXml.SelectSingleNode( "StripLimitsForCaliCheckJob" );
                XmlNode stripConstraints4ProofJob = measurementDeviceXml.SelectSingleNode( "StripLimitsForProofJob" );
                
                StripPositionLimits baseCoLimits = null;
                StripPositionLimits proofJobLimits = null;

                // Both limit sections must be present. If only one exists, both are ignored and
                // default-constructed limits are used.
                if ( stripConstraints4BaseStripCo != null && stripConstraints4ProofJob != null )
                {
                    baseCoLimits = new StripPositionLimits();
                    if ( !QUARORIOXmlSerializableAttribute.FillObject( stripConstraints4BaseStripCo.OuterXml, baseCoLimits ) )
                    {
                        Trace.TraceError( string.Format( "{0}: {1}: {2}", "PrinterInternalMeasurementDeviceConstraints", "Create", "FillObject() failed." ) );
                        return null;
                    }
                    proofJobLimits = new StripPositionLimits();
                    if ( !QUARORIOXmlSerializableAttribute.FillObject( stripConstraints4ProofJob.OuterXml, proofJobLimits ) )
                    {
                        Trace.TraceError( string.Format( "{0}: {1}: {2}", "PrinterInternalMeasurementDeviceConstraints", "Create", "FillObject() failed." ) );
                        return null;
                    }

                    // For listed types MaxRight overrides the XML value, with one value assigned
                    // to both limit objects. Other types keep MaxRight from the XML.
                    if (printerType == s_eps7900ID || printerType == s_eps7900WhiteID || printerType == s_eps7890ID)
                    {
                        baseCoLimits.MaxRight = proofJobLimits.MaxRight = 512.5;
                    }
                    else if (printerType == s_eps9900ID || printerType == s_eps9890ID)
                    {
                        baseCoLimits.MaxRight = proofJobLimits.MaxRight = 1002.2;
                    }
                    else if (printerType == s_eps4900ID)
                    {
                        baseCoLimits.MaxRight = proofJobLimits.MaxRight = 439.5;
                    }
                }
                else
                {
                    // Without XML limits, only two type ids get a MaxRight value. Every other type
                    // keeps what the StripPositionLimits constructor sets.
                    baseCoLimits = new StripPositionLimits();
                    proofJobLimits = new StripPositionLimits();
                    if ( printerType == s_eps7900ID )
                    {
                        baseCoLimits.MaxRight = proofJobLimits.MaxRight = 512.5;
                    }
                    else if ( printerType == s_eps9900ID )
                    {
                        baseCoLimits.MaxRight = proofJobLimits.MaxRight = 1002.2;
                    }
                }
                
                return new PrinterInternalMeasurementDeviceConstraints
                {
                    _sheetSupported = sheetSupported,
                    _rollSupported = rollSupported,
                    _caliCheckJobLimits = baseCoLimits,
                    _proofJobLimits = proofJobLimits
                };
            }
            catch ( XmlException xmlException )
            {
                // Only XmlException is caught here, and any other exception propagates to the
                // caller.
                global::BasicTools.Logging.Logging.LogException( xmlException );
                return null;
            }
        }



        /// <summary>
        /// Only the right edge is checked, and a value equal to the limit is allowed: with MaxRight
        /// 512.5, Right 512.5 passes and 512.6 fails.
        /// </summary>
        internal bool IsProofStripPositionAllowed( Caching.Interfaces.ILayout stripCoordinate )
        {
            if ( stripCoordinate.Right > _proofJobLimits.MaxRight )
                return false;

            return true;
        }

        /// <summary>
        /// Same rule as the layout check, applied to a bare right coordinate.
        /// </summary>
        internal bool IsProofStripRightPositionAllowed( double rightPosition )
        {
            if ( rightPosition > _proofJobLimits.MaxRight )
                return false;

            return true;
        }
    }
}
