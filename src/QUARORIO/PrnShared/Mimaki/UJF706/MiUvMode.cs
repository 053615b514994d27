/*
 * Values for a Mimaki UJF706 UV setting, stored as ushort. Each value has a label attribute tied
 * to Resources; Default's SearchValue differs from its label text.
 */
using QUARORIO.PrnShared.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
	public enum MiUvMode : ushort
	{
        [QUARORIOLabel("None", ResourceType = typeof(Resources), SearchValue = "None")]
        None = 0,
        [QUARORIOLabel("Default", ResourceType = typeof(Resources), SearchValue = "PrinterDefaultSettings")]
        Default = 1,
        [QUARORIOLabel("Custom", ResourceType = typeof(Resources), SearchValue = "Custom")]
        Custom = 2
    }
}
