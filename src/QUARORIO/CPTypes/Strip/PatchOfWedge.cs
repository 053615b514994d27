/*
 * Holds one wedge patch's name, tint and ink index as plain settable properties.
 */
using QUARORIO.CP.Standard;

namespace QUARORIO.CPTypes.Strip
{
    public class PatchOfWedge
    {
        private string _name;
        private double _tint;


        private PCIMultiColorIndex _ink;


        /// <summary>
        /// Starts with an empty ink index so Ink is non-null until it is replaced; Name stays null
        /// and Tint stays 0.
        /// </summary>
        public PatchOfWedge()
        {
            _ink = new PCIMultiColorIndex();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double Tint
        {
            get { return _tint; }
            set { _tint = value; }
        }

        public PCIMultiColorIndex Ink
        {
            get { return _ink; }
            set { _ink = value; }
        }
    }
}
