using System;
using System.Runtime.InteropServices;

namespace BasicTools.Logging
{
  ///<summary>
  ///	Denotes and identifies a subthreads that may occur within a Colorproof Product Process.
  /// These values are used in subthread trace of the product logging and debugging framework,
  /// and do not necessarily correspond to an actual thread-object.<br />
  /// To ensure proper logging, use the instance of ColorProofProductThread supplied
  /// by the ColorProofProductProcessInfo object which corresponds to your process and scope.
  ///</summary>
  [Serializable]
  [ComVisible(false)]
  public enum ColorProofProductThread
  {
    ///<summary>
    ///	Represents any subthread. This option is for internal trace purposes only. DO NOT use it to trace in your code.
    ///</summary>
    Any,
    ///<summary>
    ///	Represents the Main JobCreator (Colorproof Workflow) thread.
    ///</summary>
    JobCreator,

    ///<summary>
    ///	Represents the Main ColorProof thread.
    ///</summary>
    ColorProofMain,

    ///<summary>
    ///	Represents the workflow's optional background database updating worker thread.
    ///</summary>
    BackgroundDBUpdatesWorker,

    ///<summary>
    ///  Represents the AutoCali wizard thread in colorproof
    ///</summary>
    AutoCaliWizard,

    ///<summary>
    ///  Represents the RemoteCali wizard thread in colorproof
    ///</summary>
    RemoteCaliWizard,

    ///<summary>
    ///  Represents the Connection thread in PrinterConnection
    ///</summary>
    PrinterConnection,
    
    ///<summary>
    /// Represents a thread that does not derive from ColorProofProductThread. Example: 
    /// Any HashCalculatorThread will be identified as Independend
    ///</summary>
    Independend,

    /// <summary>
    /// further threads that log into their own file
    /// </summary>
    GUI_MAIN,
    StandardBaseCom,
    None,
    PrinterConnectionWatch,
    ProofMessenger,
    Main,
    ColorProof,
    GalvaFen,
    Core,
    Processing,
    Nesting,
    Undefined,
    Red,
    Driver_1,
    NonSpecificProcess,
    ExportImportTool,
    Workflow,
    ExportMeasurementService,
    DefaultCP,
    ConsoleApp1,
    blank,
    cyan,
    EpsonDriver,
    Driver,
    Print,
    DbSyncThread,
    ArtistProduct,
    Telemetry,
    eCPMain,
    CPSystem,
    CP2013,
    Contract,
    Example,
    PC,
    CloudServices
  }	
}
