/*
 * Gloss enhancer switch; NULL is written to XML as empty text.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
    public enum HPGlossEnhancer
    {
        [XmlEnum("")]
        NULL,
        OFF,
        ON
    }
}
