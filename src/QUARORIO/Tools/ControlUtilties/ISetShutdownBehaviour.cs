/*
 * Declares a setter choosing a ShutdownBehaviour for indefinite waiting.
 */
using System.Windows.Forms;


namespace QUARORIO.Tools.ControlUtilties
{
  public interface ISetShutdownBehaviour
  {
    void DefineIndefiniteWaiting (ShutdownBehaviour behaviour);
  }
}
