using System;
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTools.Diagnostics
{
  ///<summary>
  /// Denotes and identifies the different main processes in the ColorProof workflow.
  /// These values are used in trace of the product logging and debugging framework<br />
  ///</summary>
  [Serializable]
  [ComVisible(false)]
  public enum ColorProofProductProcess
  {
    ///<summary>
    /// Represents any of the following processes. This option is for internal trace purposes only.<br />
    /// DO NOT use it to trace in your code.
    ///</summary>
    Any=0,

    ///<summary>
    /// Use it only for trace within the Colorproof Workflow software.
    ///</summary>
    ColorProof,
    ///<summary>
    /// Use it only for trace within the JobTicket software.
    ///</summary>
    Workflow,
    ///<summary>
    /// Use it only for trace within the JobTicket software.
    ///</summary>
    JobTicket,
    ///<summary>
    /// Use it only for trace within the RIP module (unsung).
    ///</summary>
    Rip,
    ///<summary>
    ///  Use it only for trace within the HotfolderMigrator program.
    ///</summary>
    HotfolderMigration
  }
}
