/*
 * Canon-specific paper and page hardware settings for print actions. CnCpAdvancedPaper extends the
 * common advanced paper with two independent sets of drying settings, one for the chart and one
 * for the wedge, each held in a private CnDrying object. The flat Chart* and Wedge* properties
 * read and write those objects directly, so both views always show the same state. Its copying
 * constructors fill the object in two steps: the common paper values are copied first, and the
 * Canon drying values are copied after them. The page hardware settings class adds auto cut, an
 * internal measurement device, its backing and a machine byte to the common page settings.
 */
using System.Collections.Concurrent;
using System.Xml.Serialization;
using Monitor = System.Threading.Monitor;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

using QUARORIO.PrnShared.Api.Capabilities;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Api;

using QUARORIO.PrnShared.Printer;

using QUARORIO.CPTypes.Printer;

using PrnTypes = QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using System;



namespace QUARORIO.PrnShared.Canon.CpAction
{
    /// <summary>
    /// Advanced paper with separate fan drying settings for the chart and for the wedge, stored
    /// under the XML node name "AdvancedPaper".
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
    [Serializable]
    public class CnCpAdvancedPaper :
        Common.CpAction.CpAdvancedPaper, ICnCpAdvancedPaper
    {
        /// <summary>
        /// Starts from the base defaults and the CnDrying defaults for both chart and wedge.
        /// </summary>
        public CnCpAdvancedPaper() : base()
        {
        }
        /// <summary>
        /// The base constructor receives the paper, and CopyFrom then copies it. Drying values are
        /// taken only when the paper is also an ICnCpAdvancedPaper.
        /// </summary>
        public CnCpAdvancedPaper(IAdvancedPaperWithParent paper) : base(paper)
        {
            CopyFrom(paper);
        }
        /// <summary>
        /// The base is built with its parameterless constructor here. CopyFrom then copies the
        /// common values and the drying values from the given paper.
        /// </summary>
        public CnCpAdvancedPaper(ICnCpAdvancedPaper paper)
        {
            CopyFrom(paper);
        }

        /// <summary>
        /// New drying starts with the fan on, the limit in use, 180 for both active time and limit,
        /// level and position zero, and air time 1.
        /// </summary>
        private class CnDrying : ICnDrying
        {
            bool _activeFan = true;
            bool _useActiveLimit = true;
            int _activeTime = 180;
            int _activeTimeLimit = 180;
            CnDryingLevel _level = 0;
            int _airTime = 1;
            CnDryingPosition _fanPosition = 0;

            public bool ActiveFan { get { return _activeFan; } set { _activeFan = value; } }
            public bool UseLimit { get { return _useActiveLimit; } set { _useActiveLimit = value; } }
            public int ActiveTime { get { return _activeTime; } set { _activeTime = value; } }
            public int ActiveTimeLimit { get { return _activeTimeLimit; } set { _activeTimeLimit = value; } }
            public CnDryingLevel Level { get { return _level; } set { _level = value; } }
            public CnDryingPosition FanPosition { get { return _fanPosition; } set { _fanPosition = value; } }
            public int AirTime { get { return _airTime; } set { _airTime = value; } }

        }
        
        /// <summary>
        /// Chart and wedge each get their own instance, so changing one never changes the other.
        /// Both start with fan on, limit in use and 180 for both active time and limit.
        /// </summary>
        ICnDrying _chartDrying = new CnDrying();
        ICnDrying _wedgeDrying = new CnDrying();

        /// <summary>
        /// Each property forwards to the drying object, so a value set through ChartDrying reads
        /// back here, and a value set here reads back through ChartDrying.
        /// </summary>
        public bool ChartUseDryingFan { get { return _chartDrying.ActiveFan; } set { _chartDrying.ActiveFan = value; } }
        public CnDryingLevel ChartDryingLevel { get { return _chartDrying.Level; } set { _chartDrying.Level = value; } }
        public int ChartDryingTime { get { return _chartDrying.ActiveTime; } set { _chartDrying.ActiveTime = value; } }
        public CnDryingPosition ChartDryingPosition { get { return _chartDrying.FanPosition; } set { _chartDrying.FanPosition = value; } }
        public bool ChartUseDryingTimeLimit { get { return _chartDrying.UseLimit; } set { _chartDrying.UseLimit = value; } }
        public int ChartDryingTimeLimit { get { return _chartDrying.ActiveTimeLimit; } set { _chartDrying.ActiveTimeLimit = value; } }
        public int ChartAirDryingTime { get { return _chartDrying.AirTime; } set { _chartDrying.AirTime = value; } }
        public bool WedgeUseDryingFan { get { return _wedgeDrying.ActiveFan; } set { _wedgeDrying.ActiveFan = value; } }
        public CnDryingLevel WedgeDryingLevel { get { return _wedgeDrying.Level; } set { _wedgeDrying.Level = value; } }
        public int WedgeDryingTime { get { return _wedgeDrying.ActiveTime; } set { _wedgeDrying.ActiveTime = value; } }
        public CnDryingPosition WedgeDryingPosition { get { return _wedgeDrying.FanPosition; } set { _wedgeDrying.FanPosition = value; } }
        public bool WedgeUseDryingTimeLimit { get { return _wedgeDrying.UseLimit; } set { _wedgeDrying.UseLimit = value; } }
        public int WedgeDryingTimeLimit { get { return _wedgeDrying.ActiveTimeLimit; } set { _wedgeDrying.ActiveTimeLimit = value; } }
        public int WedgeAirDryingTime { get { return _wedgeDrying.AirTime; } set { _wedgeDrying.AirTime = value; } }

        /// <summary>
        /// The flat Chart* and Wedge* properties are the serialized form; these objects expose the
        /// same state and are kept out of XML.
        /// </summary>
        [XmlIgnore]
        public ICnDrying ChartDrying { get { return _chartDrying; } }
        /// <summary>
        /// Kept out of XML like ChartDrying, so the wedge values are stored only once through the
        /// flat Wedge* properties.
        /// </summary>
        [XmlIgnore]
        public ICnDrying WedgeDrying { get { return _wedgeDrying; } }
        
        /// <summary>
        /// Only copies drying values when the source is a Canon paper. ChartUseDryingTimeLimit and
        /// WedgeUseDryingTimeLimit are copied as well.
        /// </summary>
        protected override void CopyFrom(IAdvancedPaperWithParent paper)
        {
            // The common paper values are copied first so that the drying values below are added
            // on top of them.
            base.CopyFrom(paper);
            // A paper that is not a Canon paper gives null here. Its drying values are then left
            // unchanged, for example at the defaults of a new object.
            ICnCpAdvancedPaper paperCn = paper as ICnCpAdvancedPaper;
            if (paperCn != null)
            {
                ChartUseDryingFan = paperCn.ChartUseDryingFan;
                ChartDryingLevel = paperCn.ChartDryingLevel;
                ChartDryingTime = paperCn.ChartDryingTime;
                ChartDryingPosition = paperCn.ChartDryingPosition;
                ChartUseDryingTimeLimit = paperCn.ChartUseDryingTimeLimit;
                ChartDryingTimeLimit = paperCn.ChartDryingTimeLimit;
                ChartAirDryingTime = paperCn.ChartAirDryingTime;
                WedgeUseDryingFan = paperCn.WedgeUseDryingFan;
                WedgeDryingLevel = paperCn.WedgeDryingLevel;
                WedgeDryingTime = paperCn.WedgeDryingTime;
                WedgeDryingPosition = paperCn.WedgeDryingPosition;
                WedgeUseDryingTimeLimit = paperCn.WedgeUseDryingTimeLimit;
                WedgeDryingTimeLimit = paperCn.WedgeDryingTimeLimit;
                WedgeAirDryingTime = paperCn.WedgeAirDryingTime;
            }
        }
    }

    /// <summary>
    /// Adds no members to the common caliset page settings and only provides the Canon-specific
    /// type.
    /// </summary>
    [Serializable]
    public class CnCpPrintJobPageCalisetHwSettings : Common.CpAction.CpPrintJobPageCalisetHwSettings
    {
    }

    [Serializable]
    public class CnCpPrintJobPageHwSettings : Common.CpAction.CpPrintJobPageHwSettings 
    { 
        /// <summary>
        /// Auto cut is on by default, and both measurement device settings start at their Default
        /// values.
        /// </summary>
        bool _autoCut = true;
        /// <summary>
        /// The measurement device starts as NoDevice and the backing as BlackBacking.
        /// </summary>
        InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.NoDevice;
        InternalMeasurementDeviceBackings _deviceBacking = InternalMeasurementDeviceBackings.BlackBacking;
    
        public bool AutoCut { get { return _autoCut; } set { _autoCut = value; } }
        public InternalMeasurementDevices MeasurementDevice { get { return _measurementDevice; } set { _measurementDevice = value; } }
        public InternalMeasurementDeviceBackings MeasurementDeviceBacking { get { return _deviceBacking; } set { _deviceBacking = value; } }

        /// <summary>
        /// An unset machine byte is 0, and its range is 0 to 255.
        /// </summary>
        byte _machineID;
        public byte MachineID { get { return _machineID; } set { _machineID = value; } }
    }
}
