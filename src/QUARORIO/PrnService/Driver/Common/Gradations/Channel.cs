using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace QUARORIO.PrnService.Driver.Common.Gradations
{
    /// <summary>
    /// Describes a channel.
    /// 
    /// A channel consists of an x-axis data array, an y-axis data array
    /// and a 2-dimensional y-axis data. The x-axis data are expected to be in increasing
    /// order. See <see cref="X" />, <see cref="Y" />, <see cref="Y_InkAmounts" />
    /// </summary>
    /// <example>
    /// <para>An example, how to create a <see cref="Channel" /> with four linear channels is shown below.
    /// Note, that the number of 1-channel <code>y</code> arrays is four (<code>yRows</code>).
    /// There could be more arrays with <code>yChannels</code> &gt; 1, where
    /// each instance corresponds to one independent <code>y</code> channel array.
    /// </para>
    /// <code>
    /// Channel channel = new Channel(new double[] {0, 100},
    /// 	new double[][] {new double[] {0,100}, new double[] {0,100},
    ///     new double[] {0,100}, new double[] {0,100}});
    /// </code>
    /// </example>
    public class Channel
    {
        private enum State
        {
            None,
            XData,
            YData,
            YinkAmountData
        }

        int _columns;
        int _yRows;
        int _inks = 1;
        int _dotSizes = 1;
        double[] _x, _yInkAmounts;
        double[][] _y;

        double[] _weights = new double[0];
        double[] _yield = new double[0];

        /// <summary>
        /// The emitter channel index
        /// 
        /// Channel index for light emitting printers such as LED printers.
        /// </summary>
        private int? _emitterChannelIndex;

        /// <summary>
        /// Constructs a channel with the specified <paramref name="columns" /> number
        /// of columns and <paramref name="yRows" />.
        /// Intially, the arrays of the channel are filled with zeroes.
        /// </summary>
        /// <param name="columns">Number of columns</param>
        /// <param name="yRows">Number of <code>y</code>-channel rows</param>
        public Channel(int columns, int yRows)
        {
            // Columns and rows are stored as given; no check for zero or negative sizes is made
            // here.
            _columns = columns;
            _yRows = yRows;

            _x = new double[columns];
            _y = new double[yRows][];
            for (int i = 0; i < yRows; ++i)
                _y[i] = new double[columns];
        }

        /// <summary>
        /// Constructs a copy of the <paramref name="source" />.
        /// </summary>
        /// <param name="source">Source channel</param>
        public Channel(Channel source)
        {
            // All arrays are cloned so the copy does not share data with its source.
            _columns = source._columns;
            _yRows = source._yRows;
            _inks = source._inks;
            _dotSizes = source._dotSizes;
            _weights = (double[])source._weights.Clone();
            _yield = (double[])source._yield.Clone();
            _yInkAmounts = source._yInkAmounts == null ? null : (double[])source._yInkAmounts.Clone();
            _emitterChannelIndex = source._emitterChannelIndex;
            _x = (double[])source._x.Clone();
            _y = Array.ConvertAll(source._y,
                delegate(double[] a)
                {
                    return (double[])a.Clone();
                });
        }

        /// <summary>
        /// Constructs a channel with the specified data arrays.
        /// </summary>
        /// <param name="x">Array of x data</param>
        /// <param name="y">Array of y data</param>
        /// <exception cref="ArgumentException">The array dimensions mismatch</exception>
        public Channel(double[] x, double[][] y)
        {
            // Every y row must have exactly as many values as x; a ragged row throws before any
            // field is set.
            if (x.Rank != 1 || y.Rank != 1 || Array.Exists(y, delegate(double[] a) { return a.Length != x.Length; }))
                throw new ArgumentException();

            _columns = x.Length;
            _yRows = y.Length;
            // Arrays are cloned so later changes to the caller's arrays do not reach this channel.
            _x = (double[])x.Clone();
            _y = Array.ConvertAll(y,
                delegate(double[] a)
                {
                    return (double[])a.Clone();
                });
        }

        /// <summary>
        /// Loads a channel from a stream.
        /// The format of the stream's contents is specified by CP05 specification.
        /// </summary>
        /// <param name="stream"></param>
        public Channel(Stream stream)
        {
            var delimiters = new char[] { ' ', '\t' };
            var xmlIndents = new char[] {'\t'};
            int columns = -1, rows = -1;
            var state = State.None;
            int n_rows = 0;

            using (var reader = new StreamReader(stream))
                while (!reader.EndOfStream)
                {
                    // Trimming tabs again strips indentation left by XML embedding, after
                    // whitespace trimming.
                    string line = reader.ReadLine().Trim().Trim(xmlIndents);

                    // Everything from "//" to the end of the line is a comment; a line holding
                    // only a comment is skipped as empty.
                    int pos = line.IndexOf("//");
                    if (pos >= 0)
                        line = line.Substring(0, pos);
                   
                    if (!string.IsNullOrEmpty(line))
                    {
                        var split = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                        // Keywords may appear in any order, but a numeric row is only accepted
                        // after its matching *_data_start keyword.
                        if (split[0] == "data_columns")
                        {
                            if (columns != -1)
                                throw new InvalidDataException("data_columns defined twice");

                            // Convert.ToInt32 uses the current culture; a missing value token
                            // throws IndexOutOfRangeException.
                            columns = Convert.ToInt32(split[1]);
                            if (columns <= 0)
                                throw new InvalidDataException("data_columns has to be >0");

                            state = State.None;
                        }
                        else if (split[0] == "data_rows")
                        {
                            if (rows != -1)
                                throw new InvalidDataException("data_rows defined twice");

                            rows = Convert.ToInt32(split[1]);
                            if (rows <= 0)
                                throw new InvalidDataException("data_rows has to be >0");

                            state = State.None;
                        }
                        else if (split[0] == "x_data_start")
                        {
                            // In this constructor _x, _y and _yInkAmounts start as null, so these
                            // checks catch a repeated block.
                            if (_x != null)
                                throw new InvalidDataException("x_data_start defined twice");

                            state = State.XData;
                            n_rows = 0;
                        }
                        else if (split[0] == "gradation_data_start")
                        {
                            if (_y != null)
                                throw new InvalidDataException("gradation_data_start defined twice");

                            state = State.YData;
                            n_rows = 0;
                        }
                        else if (split[0] == "inkamount_data_start")
                        {
                            if (_yInkAmounts != null)
                                throw new InvalidDataException("inkamount_data_start defined twice");

                            state = State.YinkAmountData;
                            n_rows = 0;
                        }
                        else if (split[0] == "inks")
                        {
                            // Inks and dot sizes must come before the first gradation row, since
                            // that row fixes the row count when data_rows is absent.
                            _inks = Convert.ToInt32(split[1]);
                            state = State.None;
                        }
                        else if (split[0] == "dot_sizes")
                        {
                            _dotSizes = Convert.ToInt32(split[1]);
                            state = State.None;
                        }
                        else if (split[0] == "axis2_weights")
                        {
                            // skip the first token, that is 'axis2_weights'
                            var s = new string[split.Length - 1];
                            Array.Copy(split, 1, s, 0, s.Length);
                            // Parsed with the invariant culture so a decimal point reads the same
                            // on every locale.
                            _weights = Array.ConvertAll(s, a => Convert.ToDouble(a, CultureInfo.InvariantCulture));

                            n_rows = 0;
                        }
                        else if (split[0] == "yield")
                        {
                            // skip the first token, that is 'yield'
                            var s = new string[split.Length - 1];
                            Array.Copy(split, 1, s, 0, s.Length);
                            _yield = Array.ConvertAll(s, a => Convert.ToDouble(a, CultureInfo.InvariantCulture));

                            n_rows = 0;
                        }
                        else if (split[0] == "emitter_channel_index")
                        {
                            _emitterChannelIndex = Convert.ToInt32(split[1]);
                        }
                        else // double array
                        {
                            var doubleArray = Array.ConvertAll(split,
                                a => Convert.ToDouble(a, CultureInfo.InvariantCulture));

                            // Every numeric row must match data_columns; if data_columns was never
                            // given, columns is -1 and any row throws.
                            if (doubleArray.Length != columns)
                                throw new InvalidDataException(string.Format("wrong size: {0} columns instead of {1}", doubleArray.Length, columns));

                            n_rows++;

                            if (state == State.XData)
                            {
                                if (n_rows > 1)
                                    throw new InvalidDataException(String.Format("row {0} encountered, expected {1}", n_rows, 1));

                                if (_x != null)
                                    throw new InvalidDataException("x_data defined twice");

                                _x = doubleArray;
                            }
                            else if (state == State.YData)
                            {
                                // Without data_rows the row count defaults to dot sizes times
                                // inks, e.g. 2 dot sizes and 4 inks give 8 rows.
                                if (rows == -1)
                                    rows = _dotSizes * _inks;
                                
                                if (n_rows > rows)
                                    throw new InvalidDataException(String.Format("row {0} encountered, expected {1}", n_rows, rows));

                                if (_y == null)
                                    _y = new double[rows][];

                                // Each row slot can be filled once; n_rows resets only on a new
                                // start keyword.
                                if (_y[n_rows - 1] != null)
                                    throw new InvalidDataException("x_data defined twice");

                                _y[n_rows - 1] = doubleArray;
                            }
                            else if (state == State.YinkAmountData)
                            {
                                if (_yInkAmounts == null)
                                    _yInkAmounts = new double[columns];
                                // Only the last ink-amount row is kept; each new row replaces the
                                // previous one.
                                _yInkAmounts = doubleArray;
                            }
                            else 
                            {
                                throw new InvalidDataException("unexpected double array");
                            }
                        }
                    }
                }
            _columns = columns;
            _yRows = rows;
            // The StreamReader already disposed the stream; closing it again has no further
            // effect.
            stream.Close();
        }

        /// <summary>
        /// Gets a default <see cref="Channel" /> for the specified number of bits per pixel.
        /// </summary>
        /// <param name="bitsPerPixels">Number of bits per pixel. The value has to be either <c>2</c>, <c>4</c> or <c>8</c>.</param>
        /// <returns>Default channel for Bitmappers</returns>
        public static Channel GetLinear(int bitsPerPixels)
        {
            // Zero bits per pixel means no channel at all, so callers must handle null.
            if (bitsPerPixels == 0)
                return null;

            // Two bits per pixel yield three identity curves, any other depth one curve from 0 to
            // 100.
            int channels = bitsPerPixels == 2 ? 3 : 1;
            var luts = new List<double[]>(channels);
            for (int i = 0; i < channels; i++)
                luts.Add(new double[] { 0, 100 });

            return new Channel(new double[] {0, 100}, luts.ToArray());
        }

        /// <summary>
        /// Gets data columns
        /// </summary>
        public int Columns 
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets y rows
        /// </summary>
        public int Rows
        {
            get { return _yRows; }
        }

        /// <summary>
        /// Gets the array containing x-axis data.
        /// </summary>
        public double[] X
        {
            get { return _x; }
        }

        /// <summary>
        /// Gets the array of y-axis data.
        /// </summary>
        public double[][] Y
        {
            get { return _y; }
        }

        /// <summary>
        /// Gets the array of ink amounts
        /// </summary>
        public double[] Y_InkAmounts
        {
            get { return _yInkAmounts; }
        }

        /// <summary>
        /// Gets one-dimensional channel from an index.
        /// </summary>
        public SingleChannel this[int subchannel]
        {
            get
            {
                return new SingleChannel(this, subchannel);
            }
        }

        /// <summary>
        /// Gets the number of inks.
        /// </summary>
        public int NumberOfInks
        {
            get { return _inks; }
        }

        /// <summary>
        /// Gets the number of dot sizes.
        /// </summary>
        public int NumberOfDotSizes
        {
            get { return _dotSizes; }
        }

        public double[] Axis2Weights
        {
            get { return _weights; }
        }

        public double[] Yield
        {
            get { return _yield; }
        }

        /// <summary>
        /// Gets the emitter channel index.
        /// </summary>
        public int? EmitterChannelIndex
        {
            get { return _emitterChannelIndex; }
        }
    }

    /// <summary>
    /// These methods could be inlined. However, they still exist in the API.
    /// </summary>
    static class GradationTools
    {
        public static ushort[,] Interpolate(int xSize, SingleChannel[] channels)
        {
            var lut = new ushort[channels.Length,xSize];

            int n = 0;
            foreach(var channel in channels)
            {
                var akima = new Akima(channel.X, channel.Y);

                for(int j = 0; j < xSize; j++)
                {
                    // Samples x evenly over 0..100, e.g. xSize 256 gives step 100/255; xSize 1
                    // divides by zero and yields NaN.
                    var y = akima.f((double) j/(xSize-1)*100);
                    // Clamps to 0..100 because the Akima spline can overshoot between points.
                    y = y < 0 ? 0 : y > 100 ? 100 : y;
                    // Scales percent to 16 bits with rounding, e.g. 50 gives 32768.
                    lut[n,j] = (ushort)(y/100*0xffff + 0.5);
                }

                n++;
            }

            return lut;
        }

        public static T[] Matrix2Vertor<T>(T[,] a)
        {
            var b = new T[a.Length];
            int n = 0;

            // Foreach over a 2D array runs in row-major order, so each channel's row stays
            // contiguous.
            foreach (var x in a)
            {
                b[n++] = x;
            }

            return b;
        }

        public static bool IsCP04StyleExternalGradsActive
        {
            get
            {
                // Defaults to "NO" when the value is absent; only a case-insensitive "YES" enables
                // the feature.
                string val = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringCurrentUser("SOFTWARE\\QUARORIO\\QUARORIO ColorProof\\Common", "External_Grads", "NO");
                
                if (string.IsNullOrEmpty(val))
                {
                    return false;
                }
                if (val.ToUpper() == "YES")
                {
                    return true;
                }
                return false;
            }
        }

        public static string CP04StyleExternalGradsBaseDirectory
        {
            get
            {
                return @"C:\QUARORIO_Dev_gradations\";
            }
        }
    }
}
