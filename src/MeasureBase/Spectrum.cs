/*
 * Stores spectral samples as floats and hands them out as doubles.
 */
using System;

namespace MeasureBase
{
    public class Spectrum
    {       
        float[] _data;

        /// <summary>
        /// Keeps the caller's array itself, so later changes to that array show through.
        /// </summary>
        public Spectrum(float[] data)
        {
            _data = data;
        }

        public Spectrum(double[] data)
        {
            _data = Array.ConvertAll(data, d=> (float)d);
        }

        public double[] Data
        {
            get
            {
                // Each read widens the samples into a new array, so callers cannot alter the
                // stored samples.
                double[] retval = new double[_data.Length];
                for (int i = 0; i < _data.Length; i++)
                {
                    retval[i] = _data[i];
                }
                return retval;
            }
        }

        public int Size
        {
            get
            {
                return _data.Length;
            }
        }
    }
}
