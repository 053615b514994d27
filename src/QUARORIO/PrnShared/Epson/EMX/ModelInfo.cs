using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    /// <summary>
    /// The printer model an EMX media or custom paper setting was made for; read with the file, not
    /// evaluated.
    /// </summary>
    [XmlRoot(ElementName = "ModelInfo")]
    public class ModelInfo
    {
    }
}
