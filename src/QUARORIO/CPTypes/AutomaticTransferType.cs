/*
 * Kinds of remote transfer target; Ftp, NetworkLocation and Flow carry localized labels found by
 * resource key, while Amazon has none.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum AutomaticTransferType
  {
    [QUARORIOLabel("FTP", SearchValue = "RemoteSite_Ftp", ResourceType = typeof(Properties.Resources))]
    Ftp,

    [QUARORIOLabel("Network Location", SearchValue = "RemoteSite_NetworkLocation", ResourceType = typeof(Properties.Resources))]
    NetworkLocation,

    [QUARORIOLabel("Flow", SearchValue = "RemoteSite_Flow", ResourceType = typeof(Properties.Resources))]
    Flow,
    Amazon,
  }
}
