/*
 * A named color that exposes its screen color, Lab and CMYK values and its definition, all filled
 * in through ILoaded.Load.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using System.Drawing;

namespace QUARORIO.Colors
{
    public interface IColorItem : ILoaded
    {
        string ColorName { get; }
        Color Color { get; }
        Lab Lab { get; }
        CMYK CMYK { get; }
        IColorDefinitionAdmin ColorDef { get; }
    }
}
