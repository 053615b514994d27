/*
 * Holds one fixed double, set at construction and never changed, and returns it read-only as the
 * Size that ICapSize requires.
 */
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    public class CnBorderlessSize : ICapSize
    {
        private double _size;

        public CnBorderlessSize(double size)
        {
            _size = size;
        }

        public double Size
        {
            get
            {
                return _size;
            }
        }
    }
}
