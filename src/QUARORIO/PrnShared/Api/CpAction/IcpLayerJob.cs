namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpLayerJob
  {
    /// <summary>
    /// A layer repeated more than once must be ordered.
    /// </summary>
    int LayerOrder { get; }

    /// <summary>
    /// A layer shall be repeated this many times. value 0 means the layer should be printed once.
    /// </summary>
    int Repetitions { get; }

    /// <summary>
    /// true if this layer is the last layer job
    /// </summary>
    bool LastLayer { get; }

    /// <summary>
    /// Hw settings for the layer i.e. paper, quality
    /// </summary>
    IcpPrintJobPageHwSettings HwSettings { get; set; }
    
    /// <summary>
    /// Hw Caliset Settings for the layer
    /// </summary>
    IcpPrintJobPageCalisetHwSettings HwCalisetSettings { get; }

    /// <summary>
    /// Multiply the layer size.
    /// </summary>
    double NonSquareX { get; set; }

    /// <summary>
    /// Reverses the print direction of this layer on Roland devices.
    /// </summary>
    bool ReversePrintRoland { get; set; }

    /// <summary>
    /// Roland capable of printing in one side would
    /// require a deep modification in chassis configuration appsettings
    /// </summary>
   double NonSquareY { get; set; }
  }
}
