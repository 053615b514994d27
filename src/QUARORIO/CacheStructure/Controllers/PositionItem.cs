/*
 * Holds a plain pair of horizontal and vertical offsets, can only be created within its own
 * assembly, and prints as the two numbers separated by a space.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    public class PositionItem
    {
        /// <summary>
        /// Horizontal Position.
        /// </summary>
        public double OffsetX;

        /// <summary>
        /// Vertical Position.
        /// </summary>
        public double offY;

        internal PositionItem(double oX, double oY)
        {
            OffsetX = oX;
            offY = oY;
        }

        public override string ToString()
        {
            return OffsetX.ToString() + " " + offY.ToString();
        }
    }
}
