/*
 * Declares a portal that enqueues prerequisite tasks by priority or waits for their result, and a
 * namer that gives Windows Forms controls QA names, optionally monitoring them.
 */
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.BasicTools;

namespace QUARORIO.Tools.ControlUtilties
{
  interface IPrerequisitePortal
  {
    void CreatePrerequisiteAsyncEnqueue (PrerequisitePortalTask task, int priority);
    object CreatePrerequisiteWaitForResult (PrerequisitePortalTask task);
  }

  public interface IQAControlNamer
  {
    void ApplyTo(Control ctrl);
    void ApplyTo(Control ctrl, bool monitorIt);
    string BuildNameForQA(string internameName);
  }

  public enum QAmode
  {
    Enabled,
    Disabled
  }
}
