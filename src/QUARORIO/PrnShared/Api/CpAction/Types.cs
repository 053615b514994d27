using System;

namespace QUARORIO.PrnShared.Api.CpAction
{
    /// <summary>
    /// Structure which describes the Resolution
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// Resulotion for x
        /// </summary>
        public double Horizontal;
        /// <summary>
        /// Resulotion for y
        /// </summary>
        public double Vertical;

        /// <summary>
        /// Enumeration which describes the units for the resolution
        /// </summary>
        public enum Units
        {
            /// <summary>
            /// Pixel per millimeter
            /// </summary>
            ppm,
            /// <summary>
            /// Dots per inch
            /// </summary>
            dpi
        } // end enum Unites

        /// <summary>
        /// Unit fore the values of the resolution
        /// </summary>
        public Units unit;

        /// <summary>
        /// Converts between the units for the resolution
        /// </summary>
        /// <param name="to">Unit for the result</param>
        /// <returns>Resolution structure with the converted values</returns>
        public Resolution Convert(Units to)
        {
            // The unit field of the result is set to the target unit.
            Resolution convertedRes = new Resolution();
            convertedRes.unit = to;
            if (unit == to)
            {
                convertedRes.Horizontal = Horizontal;
                convertedRes.Vertical = Vertical;
            }
            else
            {
                // Uses 25.4 millimetres per inch. Example: 720 dpi to ppm gives 28.35, and 10 ppm
                // to dpi gives 254.
                switch (to)
                {
                    case Units.ppm:
                        {
                            convertedRes.Horizontal = Horizontal / 25.4;
                            convertedRes.Vertical = Vertical / 25.4;
                            break;
                        }
                    case Units.dpi:
                        {
                            convertedRes.Horizontal = Horizontal * 25.4;
                            convertedRes.Vertical = Vertical * 25.4;
                            break;
                        }
                }
            }
            return convertedRes;
        } // end Convert

    } // end Resolution

    /// <summary>
    /// Generic class for valued attributes of properties
    /// </summary>
    /// <typeparam name="T">Type of the value that should be changed</typeparam>
    public class ChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Value after changed
        /// </summary>
        public T Current;
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="current">Value of the changed property</param>
        public ChangedEventArgs(T current)
        {
            Current = current;
        } // end ChangedEventArg

    } // end ChangedEventArgs
}
