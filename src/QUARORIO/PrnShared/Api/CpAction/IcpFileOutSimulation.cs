using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpFileOutSimulation
  {
    /// <summary>
    /// true if the print simulation to file should be enabled
    /// </summary>
    bool Enabled { get; }

    /// <summary>
    /// Resolution of the channels output. at 1200x1200 is the file size 630kb per channel
    /// </summary>
    int ResolutionDPI { get; }

    /// <summary>
    /// A directory to store the resulting tif files. If not defined the current directory is used.
    /// </summary>
    string OutputPath { get; }

    /// <summary>
    /// Set after the print job. For debuging.
    /// </summary>
    [XmlIgnore]
    string OutputFile { get; set; }  
  }
}
