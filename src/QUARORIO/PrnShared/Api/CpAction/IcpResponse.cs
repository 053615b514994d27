using System.ComponentModel;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Response of an action; the Exception property keeps errors as a string so they can cross app
  /// domains.
  /// </summary>
  public interface IcpResponse : INotifyPropertyChanged
  {
    /// <summary>
    /// Mirrors the state of the action.
    /// </summary>
    CpActionState State { get; set; }

    /// <summary>
    /// Number used to indicate progress over time if any. The value returned shall be in range <0;1>
    /// </summary>
    ProgressManaged<CpResponsePhases> Progress { get; set; }

    /// <summary>
    /// It is because only strings can be serialized between the app domain in default
    /// </summary>
    string Exception { get; set; }

    /// <summary>
    /// Converts the exception into the string held in Exception.
    /// </summary>
    void FormatException(System.Exception ex);
  }
}
