/*
 * How color profiles travel with a job: embedded, which gives a read-only job, or linked, which
 * gives an editable one; Default has no label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum ColorManagementType
  {
    [QUARORIOLabel("Embed Color Profiles (Read-Only Job)", SearchValue = "RemoteSite_EmbedColorProfiles", ResourceType = typeof(Properties.Resources))]
    EmbedColorProfiles,

    [QUARORIOLabel("Link to Color Profiles (Editable Job)", SearchValue = "RemoteSite_LinkToColorProfiles", ResourceType = typeof(Properties.Resources))]
    LinkToColorProfiles,
    Default
  }
}
