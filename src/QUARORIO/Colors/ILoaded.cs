/*
 * Contract for objects filled from a color, CMYK, Lab and definition, reporting whether Load has
 * happened.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using System.Drawing;

namespace QUARORIO.Colors
{
    public interface ILoaded
    {
        void Load(Color color, CMYK cmyk, Lab lab, IColorDefinitionAdmin colorDef);
        bool IsLoaded { get; }
    }
}
