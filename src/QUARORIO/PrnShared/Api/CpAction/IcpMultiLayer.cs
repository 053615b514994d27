using System.Collections.Generic;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// THe interface to access the container in an multi layer print action.
  /// </summary>
  public interface IcpMultiLayer
  {
    /// <summary>
    /// Collection of Layer Jobs in the ascendant order
    /// </summary>
    ICollection<IcpLayerJob> Layers { get; }

    /// <summary>
    /// true if the layer list shall be iterated in reverse order.
    /// </summary>
    bool ReverseOrder { get; }

    /// <summary>
    /// PrinterInstance is required not be null
    /// </summary>
    void MeetPrinter(IConfiguredPrinter printer);
  }
}
