using QUARORIO.BasicTypes.States;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Strip;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// Use in this order: StartJob, then StartWaitingForResult, then EndJob. The job is
    /// IDisposable, so it should be disposed once EndJob has run and it is no longer needed.
    /// </summary>
    public interface IHwMeasureJob : IHwJob, IDisposable
    {
        bool StartJob(IcpPrintJob job);

        /// <summary>
        /// This needs to be called after once the initial handling of the job is done.
        /// This start the actual waiting for the measure result of the hardware.
        /// </summary>
        void StartWaitingForResult();

        /// <summary>
        /// This needs to be called when the job is finished, i.e. either the result is delivered to the 
        /// waiting thread of the actual rip process or in error case to interrupt that waiting threads wait operation
        /// </summary>
        void EndJob();

        /// <summary>
        /// Time it takes to measure a strip in milliseconds [ms]
        /// </summary>
        int MeasurementTime { get; }

        /// <summary>
        /// Time for drying a strip in milliseconds [ms]
        /// </summary>
        int DryingTime { get; }

        event EventHandler<MeasureStateEventArgs> OnMeasureStateChanged;
    }

    /// <summary>
    /// Hold and cancel go through requests. The interface reports a requested hold
    /// (IsHoldRequested) separately from an effective one (IsHeld), so the two can differ.
    /// </summary>
    public interface IPrinterScheduler
    {
        void Enqueue(IcpTicket ticket);

        void ActualizePriority(IcpTicket ticket);

        System.Collections.Generic.List<Guid> GetScheduledGuids();

        /// <summary>
        /// This is paired with RealizeProposal: a proposal is first made within the given budget
        /// and then realized with an action loader.
        /// </summary>
        ISchedulerProposal ProposeUtilization(ISchedulerBudget budget);

        void RealizeProposal(ISchedulerProposal proposal, IActionLoader loader);

        void RequestHold();

        bool IsHoldRequested();

        bool IsHeld();

        void RequestNormalOperation();

        void RequestCancelAll();

        bool IsCancelAllRequested();

        bool IsIdle();

        /// <summary>
        /// Returns the IcpTicket objects themselves, whereas GetScheduledGuids returns only ids.
        /// </summary>
        System.Collections.Generic.List<IcpTicket> ExtractAllEnqueuedTickets();
    }
}

namespace QUARORIO.PrnShared.Api.CpAction
{
    #region CP05 XML FRAME WORK INTERFACES
    /// <summary>
    /// JobXmlUnparsed holds the job XML as a plain string next to the typed members.
    /// </summary>
    public interface ICp05PrintJobXml
    {
        // all pages must have same unit
        QUARORIO.BasicTypes.Types.LengthUnit PageSizeUnit { get; }

        /// <summary>
        /// If at least one page "has" some specific settings, this object has the union of all those settings. I.e. only the occuring parameters had been filled with values.
        /// If no page settings exist all the settings are set to null?
        /// </summary>
        Cp05PrintJobXmlHwSettings SpreadHwSettings { get; }

        /// <summary>
        /// All pages share PageSizeUnit, so page sizes can be compared or summed without converting
        /// units.
        /// </summary>
        IcpPage[] Pages { get; }

        IcpPrintJobHwSettings HwSettings { get; }

        /// <summary>
        /// These are page-level hardware overrides. Whatever a page leaves unset is taken from the
        /// job-level HwSettings.
        /// </summary>
        IcpPrintJobPageCalisetHwSettings[] CalisetHwSettings { get; }

        IcpFileOutSimulation FileOutSettings { get; }

        string JobName { get; }

        string JobNumber { get; }

        int JobCopies { get; }

        PrintJobPurpose Purpose { get; }

        IcpAdvancedPaper AdvancedPaper { get; }

        string JobXmlUnparsed { get; }


        IcpCutJob CutJob { get; }

        IcpImage[] Images { get; }

        IcpJobStrip[] JobStrips { get; }

        IcpMultiLayer MultiLayer { get; }

        IcpMeasureJob MeasureJob { get; }
    }
    #endregion

    public interface IcpAdvancedPaperUiFrontend : IAdvancedPaper, IAdvancedPaperLegacy, ICloneable, IAdvancedPaperWithParent
    {
        void CopyData(ICapPaper from);
    } 

    /// <summary>
    /// Only DataWrapper, LabelPath and PreferedSoftwareFilter can be set, so results, label path
    /// and filter can be filled in after the chart exists. Everything else is read-only through
    /// this interface.
    /// </summary>
    public interface IcpMeasureChart
    {
        Guid FrameId { get; }
        Guid WedgeID { get; }
        Guid ControlId { get; }
        Guid StandardId { get; }
        string StandardName { get; }
        Guid CaliDetailId { get; }
        string ImageName { get; }
        string Profile { get; }
        string ProfileType { get; }
        string GamutFile { get; }
        int DifferenceMetric { get; }
        int DifferenceCalculationSpace { get; }
        double OutOfGamutLowerBoundary { get; }
        double OutOfGamutUpperBoundary { get; }
        double OffsetX { get; }
        double OffsetY { get; }
        int ChartId { get; }
        QUARORIO.CPTypes.System.ChartType ChartType { get; }
        string TargetType { get; }
        double StartX { get; }
        double StartY { get; }
        int PatchCount { get; }
        /// <summary>
        /// Each axis count is a short, so there are at most 32767 patches per axis. PatchCount is a
        /// separate int.
        /// </summary>
        short PatchCountX { get; }
        short PatchCountY { get; }
        double PatchSizeX { get; }
        double PatchSizeY { get; }
        bool IsHexagonal { get; }
        QUARORIO.BasicTypes.Definitions.t_labResult2[] Patches { get; }
        QUARORIO.Measurement.MeasurementDataWrapper2 DataWrapper { get; set; }
        string LabelPath { get; set; }
        bool NeedsVerification { get; }
        bool Valid{ get; }
        QUARORIO.CPTypes.Types.StandardProofControlFilter PreferedSoftwareFilter { get; set; }
        IcpMeasureSpot[] Spots { get; }
        bool IsSpotMeasurement { get; }
    }

    /// <summary>
    /// MeasureJobID is settable, so the id can be assigned after the job object exists.
    /// </summary>
    public interface IcpMeasureJob : IcpAction
    {
        Guid MeasureJobID { get; set; }
        IcpMeasureChart[] Charts { get; }
        System.Collections.Generic.IEnumerable<IcpMeasureChart> ValidCharts { get; }
        bool NeedsLabel { get; }
        QUARORIO.CPTypes.Types.StandardProofControlFilter PreferedSWFilter { get; }
    }

    public interface IcpPrintJob : IcpAction
    {
        string JobXml4Printimage { get; }
        IcpPage[] Pages { get; }
        IcpPrintJobHwSettings HwSettings { get; }
        IcpFileOutSimulation FileOut { get; }
        string JobName { get; }
        string JobNumber { get; }
        int JobCopies { get; }
        /// <summary>
        /// ProcessingResolutionDpi, ChainVersion, NonSquareX, NonSquareY, ReversePrintRoland and
        /// DongleSerialNo are settable and can be assigned after the job object exists.
        /// </summary>
        double ProcessingResolutionDpi { get; set; }
        int ChainVersion { get; set; }
        double NonSquareX { get; set; }
        double NonSquareY { get; set; }
        // set this flag to mirror vertically produced output
        bool ReversePrintRoland { get; set; }
        uint DongleSerialNo { get; set; }
        PrintJobPurpose Purpose { get; }

       
        #region these members where used to be just stored in CpPrintJob

        IcpCutJob CutJob { get; }
        
        IcpImage[] Images { get; }

        IcpJobStrip[] JobStrips { get; }

        IcpMultiLayer MultiLayer { get; }
        #endregion

        IcpMeasureJob MeasurementJob { get; set; }
        bool HasMeasureJob {get;}
        bool HasLabelJob { get; }
        IcpMeasurementDbAdapter MeasurementDb { get; }

        /// <summary>
        /// Indicates whether print engine will print on the borderless media.
        /// sheets, rolls of paper... in this case prints contents already contains bleeding
        /// </summary>
        bool HorizontalBorderless { get; }

        /// <summary>
        /// Indicates whether print engine does not respect margins and think
        /// that job is borderless (true) or it does (false).
        /// </summary>
        bool VerticalBorderless { get; }

        string PaperPath { get; }

        void SetDirtyReadFlg();
    }

    /// <summary>
    /// Printmode, Paper, ParentPaperId, ProcessResolution and AdvancedPaper can be set per page.
    /// Scaling, mirroring, channel count and calibration file are read-only here.
    /// </summary>
    public interface IcpPrintJobPageCalisetHwSettings
    {
        #region methods for aquiring things

        void MeetPrinter(IConfiguredPrinter printer);

        #endregion

        #region parameters
        /// <summary>
        /// each page might or might not have it's own printmode. if not the settings of the job are used
        /// </summary>
        ICapPrintmode Printmode { get; set; }

        /// <summary>
        /// each page might or might not have it's own paper. if not the settings of the job are used
        /// </summary>
        ICapPaper Paper { get; set; }

        Guid ParentPaperId { get; set; }

        /// <summary>
        /// each page might or might not have it's own resolution / quality setting. if not the settings of the job are used.
        /// Changing this setting changes the dpi however the scaling in kk (ScaleSquareXFactor) has to be set aswell.
        /// </summary>
        Resolution ProcessResolution { get; set; }

        /// <summary>
        /// ScaleSquare is a correction to counterweight a printer who's class has some issues describing the output resolution.
        /// </summary>
        double ScaleSquareXFactor { get; }

        /// <summary>
        /// ScaleSquare is a correction to counterweight a printer who's class has some issues describing the output resolution.
        /// </summary>
        double ScaleSquareYFactor { get; }

        /// <summary>
        /// Not supported via UI.... internal use only
        /// </summary>
        string CalibrationFileName { get; }

        /// <summary>
        /// each page might or might not have it's own channel setting. if not the settings of the job are used
        /// </summary>
        ICapChannelCount ChannelCount { get; }

        /// <summary>
        /// each page might or might not have it's own mirror setting. if not the settings of the job are used
        /// </summary>
        bool VerticalMirror { get; }

        /// <summary>
        /// each page might or might not have it's own mirror setting. if not the settings of the job are used
        /// </summary>
        bool HorizontalMirror { get; }

        IcpAdvancedPaper AdvancedPaper { get; set; }

        #endregion
    }

    public interface IcpStrip
    {
        Guid Id { get; }

        string[] SpotColors { get; }

        QUARORIO.CPTypes.Classes.IndexChannelDefinition IndexChannelDefinition { get; }

        IcpMeasureParams MeasureParameter { get; }
    }
}
