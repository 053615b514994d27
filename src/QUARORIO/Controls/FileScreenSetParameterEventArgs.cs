/*
 * Holds the event data for a file screen parameter change: a channel identifier, a file name, a
 * separation colour string and two double values, each readable and writable through its own
 * property.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public class FileScreenSetParameterEventArgs : EventArgs
    {
        Guid _channelId;
        string _fileName;
        string _separationColorValue;
        double _angleValue;
        double _formatValue;

        public Guid ChannelId
        {
            get { return _channelId; }
            set { _channelId = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string SeparationColorValue
        {
            get { return _separationColorValue; }
            set { _separationColorValue = value; }
        }

        public double AngleValue
        {
            get { return _angleValue; }
            set { _angleValue = value; }
        }

        public double FormatValue
        {
            get { return _formatValue; }
            set { _formatValue = value; }
        }

        /// <summary>
        /// Leaves ChannelId as Guid.Empty, both strings null and both doubles zero until the
        /// properties are assigned.
        /// </summary>
        public FileScreenSetParameterEventArgs()
        { }

        /// <summary>
        /// Fills every field in one step; no argument is checked, so null strings and any double
        /// value are stored as given.
        /// </summary>
        public FileScreenSetParameterEventArgs(Guid channelId, string fileName, string separationColorValue, double angleValue, double formatValue)
        {
            _channelId = channelId;
            _fileName = fileName;
            _separationColorValue = separationColorValue;
            _angleValue = angleValue;
            _formatValue = formatValue;
        }
    }
}
