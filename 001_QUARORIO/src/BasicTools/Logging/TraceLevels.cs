using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BasicTools.Logging
{
  ///<summary>
  /// Specifies the level of important a given diagnostic trace message has
  ///
  ///<example>
  /// Setting a TraceSwitch instance to level "Info" will trace all events <br />
  /// from levels "Error", "Warning" and "Info".
  ///</example>
  ///</summary>
  [Serializable]
  [ComVisible(false)]
  public enum TraceLevels : int
  {
    ///<summary>
    /// Error - shows errors only
    ///</summary>
    Error,
    ///<summary>
    /// Warning - shows errors and warnings
    ///</summary>
    Warning,
    ///<summary>
    /// Info - shows errors, warnings and informations
    ///</summary>
    Info,
    ///<summary>
    /// Verbose - shows all messages
    ///</summary>
    Verbose,
    ///<summary>
    /// The names other parts give the four levels above: each stands for the level it equals.
    ///</summary>
    ExceptionDetails = Error,
    Errors = Error,
    CriticalEvent = Error,
    Level0 = Error,
    Exception = Error,
    Severe = Error,
    error = Error,
    Critical = Error,
    ERROR = Error,
    DetailFailures = Error,
    Alert = Error,
    ErrorHandling = Error,
    MinimalLevel = Error,
    Fails = Error,
    Fatal = Error,
    Warnings = Warning,
    High = Warning,
    WARN = Warning,
    Important = Warning,
    WARNLog = Warning,
    NonFatal = Warning,
    Information = Info,
    Basic = Info,
    Normal = Info,
    General = Info,
    Medium = Info,
    Default = Info,
    Production = Info,
    RemoteService = Info,
    SystemOnly = Info,
    Registration = Info,
    TraceLevel1 = Info,
    Message = Info,
    Program = Info,
    System = Info,
    Concise = Info,
    Results = Info,
    Informational = Info,
    Base = Info,
    Main = Info,
    Operation = Info,
    Job = Info,
    Inform = Info,
    normal = Info,
    Always = Info,
    Usually = Info,
    Info0 = Info,
    Project = Info,
    Notification = Info,
    Session = Info,
    Debug = Verbose,
    Detailed = Verbose,
    Function = Verbose,
    Full = Verbose,
    Level3 = Verbose,
    L5 = Verbose,
    Detail = Verbose,
    Dump = Verbose,
    API = Verbose,
    TraceLevel3 = Verbose,
    Diagnostic = Verbose,
    All = Verbose,
    VisitorTracing = Verbose,
    Api = Verbose,
    Miscellaneous = Verbose,
    Extended = Verbose,
    Trace = Verbose,
    Total = Verbose,
    Details = Verbose,
    Debug2 = Verbose,
    Verbose3 = Verbose,
    Stream = Verbose,
    Database = Verbose,
    Ignore = Verbose,
    Context = Verbose,
    VerboseLevel = Verbose,
    DebugLevel3 = Verbose,
    VisitorCalls = Verbose,
    IfcTrace = Verbose,
    Methods = Verbose,
    LogXhigh = Verbose,
    Flow = Verbose,
    detailed = Verbose,
    TraceInt = Verbose,
    Debug3 = Verbose,
    InternalMessage = Verbose,
    Signatures = Verbose,
    VerboseInfo = Verbose,
    VerboseWarning = Warning
  }
}
