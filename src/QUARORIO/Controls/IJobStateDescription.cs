/*
 * Describes one job state entry: its text, an icon for the normal state and one for the finished
 * state, and selected and finished flags.
 */
using System.Drawing;

namespace QUARORIO.Controls
{
  public interface IJobStateDescription
  {
    string Description { get; set; }
    Image Icon { get; set; }
    Image IconFinished { get; set; }
    bool Selected { get; set; }
    bool Finished { get; set; }
  }
}
