/*
 * Read-only contract for the bounds of a strip position: minimum left and top, maximum right and
 * bottom as doubles, together with a LengthUnit.
 */
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using System.ComponentModel.Design.Serialization;
using QUARORIO.CPTypes.Types;

namespace QUARORIO
{
    namespace Geometrics
    {
        // describes the limits of a strip position
        public interface IStripPositionLimits
        {
            /// <summary>
            /// Only getters are declared, so the interface gives no way to change the limits.
            /// </summary>
            double MaxBottom
            {
                get;
            }

            double MaxRight
            {
                get;
            }

            double MinLeft
            {
                get;
            }

            double MinTop
            {
                get;
            }

            LengthUnit Unit
            {
                get;
            }
        }
    }
}
