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
    Verbose
  }
}
