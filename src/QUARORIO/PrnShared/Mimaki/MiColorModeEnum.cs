/*
 * Mimaki color modes, each labeled from the shared resources with a search value. The members are
 * numbered from 0 and match MiColorModeShortDescEnum position for position.
 */
using QUARORIO.CPTypes;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki
{
    public enum MiColorModeEnum
    {
        [QUARORIOLabel("CMYKLcLm", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "CMYKLcLm")]
        CMYKLcLm,
        [QUARORIOLabel("CMYKLcLmW", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "CMYKLcLmW")]
        CMYKLcLmW,
        /// <summary>
        /// The label key here is CMYKLcLmGl, while the search value is CMYKLcLmCl, which is the
        /// member name.
        /// </summary>
        [QUARORIOLabel("CMYKLcLmGl", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "CMYKLcLmCl")]
        CMYKLcLmCl,
        /// <summary>
        /// Cl, W and UV use the search values Clear, White and UVCuring rather than their member
        /// names.
        /// </summary>
        [QUARORIOLabel("Clear", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "Clear")]
        Cl,
        [QUARORIOLabel("White", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "White")]
        W,
        [QUARORIOLabel("CMYKLcLmReverse", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "CMYKLcLmReverse")]
        CMYKLcLmReverse,
        [QUARORIOLabel("WCMYKLcLm", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "WCMYKLcLm")]
        WCMYKLcLm,
        [QUARORIOLabel("WReverse", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "WReverse")]
        WReverse,
        [QUARORIOLabel("UV", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "UVCuring")]
        UV
    }
}
