/*
 * Holds, unchanged after construction, an element's id, its rectangle as position and size, and
 * the side of the element it is placed on. All fields are readonly and public.
 */
using System;
using QUARORIO.BasicTypes.Types;


namespace QUARORIO.CacheStructure.Controllers
{
    public class RectHelper
    {
        public readonly Guid            ID;
        public readonly double          X;
        public readonly double          Y;
        public readonly double          Width;
        public readonly double          Height;
        public readonly ElementPostion  Pos;

        public RectHelper(Guid id, double x, double y, double w, double h, ElementPostion pos)
        {
            ID     = id;
            X      = x;
            Y      = y;
            Width  = w;
            Height = h;
            Pos    = pos;
        }
    }
}
