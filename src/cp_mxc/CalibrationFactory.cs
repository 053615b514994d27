/*
 * Hands out calibration objects for colour profiles named by file path, and reports profile
 * colour-space details as an XML string. The flag field set by the constructor and
 * SetPaperTintSimulation is read by GetCalibrationInterface, both as part of the lookup key in a
 * RefList and when configuring a newly built CalibrateNxN. GetCalibrationInterfaceEx takes the
 * flag as an argument instead. Both look up an existing CalibrateNxN for the path and flag, build
 * and register one on a miss, and wrap the result in a new CaliNxNClient. GetColorSpaces and
 * GetCalibrationInfoXml each read the profile file again on every call.
 */
using System;
using System.Xml;

using System.Runtime.InteropServices; // for GUIDATTRIBUTE below
using System.Runtime.ExceptionServices;


using QUARORIO.ColorManagement.Profile;


using QUARORIO.ColorManagement;




namespace cp_mxc
{
    ///  Calibration Factory Object
    [ComVisible ( true ) ]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2F95C004-2D3F-4ce0-8DC5-A89D3E88A098")]
    public partial class CalibrationFactory : ICalibrationFactory, ICalibrationFactoryEx, ICalibrationInfo, ICalibrationPaperTint, ICalibrationInfoXml, IDisposable
    {



        /// <summary>
        /// Starts as true in the constructor. GetCalibrationInterface uses it as part of the cache
        /// key and as the setting for any new calibration object.
        /// </summary>
        protected bool _paperTintSimulation;
        
        public CalibrationFactory()
        {
            this._paperTintSimulation = true;
        }




        /// <summary>
        /// Only later GetCalibrationInterface calls read the new value.
        /// </summary>
        public virtual void SetPaperTintSimulation([MarshalAs(UnmanagedType.U1)] bool tintSim)
        {
            this._paperTintSimulation = tintSim;
        }

        /// <summary>
        /// Parses the profile at the path, then passes it to the overload that takes a parsed
        /// profile, which writes the four ref values.
        /// </summary>
        public virtual void GetColorSpaces(String profilePathName, ref ColorSpaceDefinition.ColorSpaceTypes inCS,  ref Int32 inChannels,
            ref  ColorSpaceDefinition.ColorSpaceTypes outCS,  ref  Int32 outChannels)
        {
            QUARORIO.ColorManagement.Profile.Profile prof;
            prof = new ProfileSerializer().ReadProfile(profilePathName);
            GetColorSpaces( prof, ref inCS,  ref  inChannels,
             ref     outCS,  ref  outChannels);
        }

        /// <summary>
        /// The path and the current flag together select the cached entry, so one path can have
        /// separate entries for true and false.
        /// </summary>
        public virtual void GetCalibrationInterface(string profilePathName, ref ICalibrationNxN iCalibrationClient)
        {
            CalibrateNxN cali;
            CalibrateNxN newCali = null;
            RefList refList = new RefList();
            cali = null;

            try
            {
                // Any failure here other than out-of-memory is swallowed and leaves cali null, so
                // the code falls through and builds a new calibration object.
                refList.CheckList();
                cali = refList.GetEntry(profilePathName, this._paperTintSimulation);
            }
            catch (OutOfMemoryException excp)
            {
              
                throw excp;
            }
            catch (Exception)
            {
            }

            if (cali == null)
            {
                newCali = new CalibrateNxN();
                newCali.SetPaperTintSimulation(this._paperTintSimulation);
                // Init is outside any try block, so its exceptions reach the caller and nothing is
                // registered.
                newCali.Init(profilePathName);
                try
                {
                    // If registration fails with anything but out-of-memory, the new object is
                    // still returned, just not cached for later calls.
                    refList.AddEnty(new RefEntry(ref newCali, profilePathName, this._paperTintSimulation));
                }
                catch (OutOfMemoryException excp)
                {
               
                    throw excp;
                }
                catch (Exception)
                {
                }
                cali = newCali;
            }

            // Every call returns a fresh client wrapper, even when the underlying calibration
            // object is shared from the list.
            iCalibrationClient = new CaliNxNClient(cali);
        }

        /// <summary>
        /// Same lookup-or-build flow as GetCalibrationInterface, but the tint flag comes from the
        /// argument rather than the field.
        /// </summary>
        public virtual void GetCalibrationInterfaceEx(string profilePathName, [MarshalAs(UnmanagedType.U1)] bool paperTintSimulation, ref ICalibrationNxN iCalibrationClient)
        {
            CalibrateNxN cali;
            CalibrateNxN newCali = null;
            RefList refList = new RefList();
            cali = null;

            try
            {
                refList.CheckList();
                cali = refList.GetEntry(profilePathName, paperTintSimulation);
            }
            catch (OutOfMemoryException excp)
            {

                throw excp;
            }
            catch (Exception)
            {
            }

            if (cali == null)
            {
                newCali = new CalibrateNxN();
                // On a cache miss the argument also becomes this factory's flag, so later
                // GetCalibrationInterface calls use it.
                this._paperTintSimulation = paperTintSimulation;
                newCali.SetPaperTintSimulation(paperTintSimulation);
                newCali.Init(profilePathName);
                try
                {
                    refList.AddEnty(new RefEntry(ref newCali, profilePathName, paperTintSimulation));
                }
                catch (OutOfMemoryException excp)
                {
                  
                    throw excp;
                }
                catch (Exception)
                {
                }
                cali = newCali;
            }

            iCalibrationClient = new CaliNxNClient(cali);
        }

        /// <summary>
        /// The profile's measure-device specification string is the base document, and seven
        /// elements are appended under its root element.
        /// </summary>
        public virtual void GetCalibrationInfoXml(string profilePathName, ref string caliInfoXml)
        {
            XmlDocument xmlDoc;
            XmlNode rootXmlNode;

            QUARORIO.ColorManagement.Profile.Profile prof;
            string msdt = null;
            prof = new ProfileSerializer().ReadProfile(profilePathName);
            msdt = string.Empty;
            // A profile that cannot be read gives an empty out string and an ArgumentException.
            if (prof == null)
            {
                caliInfoXml = string.Empty;
                throw new ArgumentException();
            }

            msdt = prof.MeasureDeviceSpecification;
            // An empty specification falls back to the stored calibration-device string, and the
            // method throws if none can be fetched.
            if (msdt.Length == 0)
            {
                if (MeasureDeviceSpecManaged.GetStorageString(DeviceType.Calibration, out msdt) != true)
                    throw new ArgumentException();
            }

            xmlDoc = new XmlDocument();
            // The specification must be well-formed XML with a root element, because every added
            // node is appended under DocumentElement.
            xmlDoc.LoadXml(msdt);
            rootXmlNode = xmlDoc.DocumentElement;

            // add TAC value 
            XmlElement tacElement = xmlDoc.CreateElement("SpotColorTAC");
            var iCSIn = ColorSpaceDefinition.ColorSpaceTypes.Undefined;
            var iCSOut = ColorSpaceDefinition.ColorSpaceTypes.Undefined;
            Int32 channelsOut = default(Int32);
            Int32 channelsIn = default(Int32);
            double tac = prof.SpotColorTAC;
            // The double is written with its default ToString, so a TAC of 300 becomes "300".
            tacElement.InnerXml = tac.ToString();
            rootXmlNode.AppendChild(tacElement);
            iCSIn = 0;
            iCSOut = 0;
            // Passing the already parsed profile avoids reading the file a second time.
            this.GetColorSpaces( prof, ref iCSIn,  ref channelsIn,  ref iCSOut, ref channelsOut);

            XmlNode inChannelCount = rootXmlNode.AppendChild(xmlDoc.CreateElement("InChannelsCount"));

            string innerTextInCC = System.Convert.ToString(channelsIn);
            inChannelCount.InnerText = innerTextInCC;
            XmlNode outChannelCount = rootXmlNode.AppendChild(xmlDoc.CreateElement("OutChannelsCount"));
            string innerTextOutCC = System.Convert.ToString(channelsOut);
            outChannelCount.InnerText = innerTextOutCC;
            XmlNode inCSNode = rootXmlNode.AppendChild(xmlDoc.CreateElement("InChannelsColorSpace"));
            // Converting the enum gives its member name, while the AsInt element below holds the
            // numeric value of the same member.
            string innerTextInCS = System.Convert.ToString(iCSIn);
            inCSNode.InnerText = innerTextInCS;
            XmlNode inCSasIntNode = rootXmlNode.AppendChild(xmlDoc.CreateElement("InChannelsColorSpaceAsInt"));
            string innerTextInCSasInt = System.Convert.ToString((Int32)iCSIn);
            inCSasIntNode.InnerText = innerTextInCSasInt;
            XmlNode outCSNode = rootXmlNode.AppendChild(xmlDoc.CreateElement("OutChannelsColorSpace"));
            string innerTextOutCS = System.Convert.ToString(iCSOut);
            outCSNode.InnerText = innerTextOutCS;
            XmlNode outCSasIntNode = rootXmlNode.AppendChild(xmlDoc.CreateElement("OutChannelsColorSpaceAsInt"));
            string innerTextOutCSasInt = System.Convert.ToString((Int32)iCSOut);
            outCSasIntNode.InnerText = innerTextOutCSasInt;

            // OuterXml serialises the whole document, including the appended elements.
            caliInfoXml = xmlDoc.OuterXml; 
        }

        /// <summary>
        /// Does nothing here; subclasses can override it to release their own resources.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        // ------------------------------------------------------------------------
        #region IDisposable Members

        public void Dispose()
        {
            // Runs the virtual Dispose(true) so that overrides take effect, then stops any
            // finaliser from running for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }  // class CalibrationFactory


}
