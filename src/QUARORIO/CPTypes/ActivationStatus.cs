/*
 * Defines the activation states as an enum, where only the first three members carry localized
 * display labels looked up in the resources by their SearchValue keys.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  /// <summary>
  /// Values are implicit: Activated=0 is the default, NotDownloaded=1, Deactivated=2. Reordering
  /// changes these numbers.
  /// </summary>
  public enum ActivationStatus
  {
    [QUARORIOLabel("Activated", SearchValue = "ActivationStatus_Activated", ResourceType = typeof(Resources))]
    Activated,
    [QUARORIOLabel("Not Downloaded", SearchValue ="ActivationStatus_NotDownloaded", ResourceType = typeof(Resources))]
    NotDownloaded,
    [QUARORIOLabel("Deactivated", SearchValue = "ActivationStatus_Deactivated", ResourceType = typeof(Resources))]
    Deactivated,
    /// <summary>
    /// From here on members have no label attribute and continue the implicit numbering, so Enabled
    /// is 3 and Standard is 21.
    /// </summary>
    Enabled,
    NotRequested,
    Removed,
    Provisional,
    notActiveAssemblyPaper,
    CANDIDATE,
    NotActive,
    AsIs,
    Demo,
    Deleted,
    Normal,
    Create,
    NotDeactivated,
    notActivated,
    OutOfSync,
    CanBeActivated,
    NotActivateable,
    Tolerate,
    Standard,
  }
}
