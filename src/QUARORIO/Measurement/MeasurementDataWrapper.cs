using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Measurement
{
    /// <summary>
    /// The results of one measurement: the measurement conditions (illumination, observer, filter,
    /// device type) and, for each measured patch, its input values (C, M, Y, K and up to four more
    /// channels, -1 where a channel is absent), its Lab values and its spectrum. The spectral
    /// layout (number of values, start, step and range in nm) is the same for all patches.
    /// The data is kept as XML: ToString() gives it, the string constructor and AddXml read it.
    /// </summary>
    public class MeasurementDataWrapper : IDisposable
    {
        private const int IndexChannels = 8;
        private const int DefaultSpectrumStart = 380;
        private const int DefaultSpectrumStep = 10;

        private string _illumination;
        private string _observer;
        private ushort _filter;
        private int _deviceType;
        private bool _measured;
        private string _description = string.Empty;
        private string _deviceId = string.Empty;
        private uint _resultState;

        private int _spectrumSize;
        private int _spectrumStart;
        private int _spectrumStep;
        private int _spectrumRange;

        private List<double[]> _index = new List<double[]>();
        private List<double[]> _lab = new List<double[]>();
        private List<double[]> _spectrum = new List<double[]>();

        /// <summary>
        /// The outcome of the measurement the data holds.
        /// </summary>
        public enum ResultState : uint
        {
            Ok = 0
        }

        /// <summary>
        /// measured is true for an actual measurement, false for reference (target) values.
        /// </summary>
        public MeasurementDataWrapper(string illumination, string observer, ushort filter, int deviceType, bool measured)
        {
            _illumination = illumination;
            _observer = observer;
            _filter = filter;
            _deviceType = deviceType;
            _measured = measured;
        }

        public MeasurementDataWrapper(ushort illumination, ushort observer, ushort filter, int deviceType, bool measured)
            : this(illumination.ToString(CultureInfo.InvariantCulture), observer.ToString(CultureInfo.InvariantCulture), filter, deviceType, measured)
        {
        }

        /// <summary>
        /// Takes the conditions and the spectral layout of other; the patch data starts empty.
        /// </summary>
        public MeasurementDataWrapper(MeasurementDataWrapper other)
            : this(other._illumination, other._observer, other._filter, other._deviceType, other._measured)
        {
            _description = other._description;
            _deviceId = other._deviceId;
            _spectrumSize = other._spectrumSize;
            _spectrumStart = other._spectrumStart;
            _spectrumStep = other._spectrumStep;
            _spectrumRange = other._spectrumRange;
        }

        public MeasurementDataWrapper(string xml)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            _illumination = root.GetAttribute("Illumination");
            _observer = root.GetAttribute("Observer");
            _filter = ushort.Parse(root.GetAttribute("Filter"), CultureInfo.InvariantCulture);
            _deviceType = int.Parse(root.GetAttribute("DeviceType"), CultureInfo.InvariantCulture);
            _measured = root.GetAttribute("Measured") != "false";
            _description = root.GetAttribute("Description");
            _deviceId = root.GetAttribute("DeviceId");
            if (root.HasAttribute("ResultState"))
            {
                _resultState = uint.Parse(root.GetAttribute("ResultState"), CultureInfo.InvariantCulture);
            }
            XmlElement spectrum = root["Spectrum"];
            if (spectrum != null)
            {
                _spectrumSize = int.Parse(spectrum.GetAttribute("Size"), CultureInfo.InvariantCulture);
                _spectrumStart = int.Parse(spectrum.GetAttribute("Start"), CultureInfo.InvariantCulture);
                _spectrumStep = int.Parse(spectrum.GetAttribute("Step"), CultureInfo.InvariantCulture);
                _spectrumRange = int.Parse(spectrum.GetAttribute("Range"), CultureInfo.InvariantCulture);
            }
            ReadPatches(root);
        }

        /// <summary>
        /// Appends the patches of another measurement with the same spectral layout.
        /// </summary>
        public void AddXml(string xml)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            ReadPatches(doc.DocumentElement);
        }

        public void SetDescription(string description)
        {
            _description = description ?? string.Empty;
        }

        public void SetDeviceId(string deviceId)
        {
            _deviceId = deviceId ?? string.Empty;
        }

        public void SetResultState(uint resultState)
        {
            _resultState = resultState;
        }

        public void InitData(int size)
        {
            InitData(size, 0, 0, 0, 0);
        }

        /// <summary>
        /// A spectrum of spectrumSize values in 10 nm steps from 380 nm, as the spectrophotometers
        /// report it (36 values: 380 to 730 nm); the range is the width from the first to the last value.
        /// </summary>
        public void InitData(int size, int spectrumSize)
        {
            InitData(size, spectrumSize, DefaultSpectrumStart, DefaultSpectrumStep, (spectrumSize - 1) * DefaultSpectrumStep);
        }

        /// <summary>
        /// Makes room for size patches; every value starts at 0, the extra input channels at -1.
        /// </summary>
        public void InitData(int size, int spectrumSize, int spectrumStart, int spectrumStep, int spectrumRange)
        {
            _spectrumSize = spectrumSize;
            _spectrumStart = spectrumStart;
            _spectrumStep = spectrumStep;
            _spectrumRange = spectrumRange;
            _index = new List<double[]>(size);
            _lab = new List<double[]>(size);
            _spectrum = new List<double[]>(size);
            for (int i = 0; i < size; i++)
            {
                _index.Add(new double[] { 0, 0, 0, 0, -1, -1, -1, -1 });
                _lab.Add(new double[3]);
                _spectrum.Add(new double[spectrumSize]);
            }
        }

        public void SetCmykResults(int index, double c, double m, double y, double k)
        {
            double[] values = _index[index];
            values[0] = c;
            values[1] = m;
            values[2] = y;
            values[3] = k;
        }

        public void SetLabResults(int index, double l, double a, double b)
        {
            _lab[index] = new double[] { l, a, b };
        }

        public void SetSpectrumResults(int index, double[] spectrum)
        {
            if (spectrum.Length != _spectrumSize)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Spectrum has {0} values, {1} expected.", spectrum.Length, _spectrumSize));
            }
            _spectrum[index] = (double[])spectrum.Clone();
        }

        /// <summary>
        /// Takes the spectra of one patch measured under M0, M1 and M2 and keeps the one the
        /// filter of the data selects (its StandardProofControlFilter value); M0 for any other filter.
        /// </summary>
        public void SetSpectrumResults(int index, double[] spectrumM0, double[] spectrumM1, double[] spectrumM2)
        {
            switch ((StandardProofControlFilter)_filter)
            {
                case StandardProofControlFilter.M1:
                    SetSpectrumResults(index, spectrumM1);
                    break;
                case StandardProofControlFilter.M2:
                case StandardProofControlFilter.UVCut:
                    SetSpectrumResults(index, spectrumM2);
                    break;
                default:
                    SetSpectrumResults(index, spectrumM0);
                    break;
            }
        }

        /// <summary>
        /// The illumination as its MeasurementConstants.Illumination value; the data may hold the
        /// number or the name.
        /// </summary>
        public ushort GetIllumination()
        {
            return ToCode(_illumination, typeof(MeasurementConstants.Illumination));
        }

        /// <summary>
        /// The observer as its MeasurementConstants.Observer value; the data may hold the number
        /// or the name.
        /// </summary>
        public ushort GetObserver()
        {
            return ToCode(_observer, typeof(MeasurementConstants.Observer));
        }

        public ushort GetFilter()
        {
            return _filter;
        }

        public int GetSize()
        {
            return _index.Count;
        }

        public double[] GetCmyk(int index)
        {
            double[] values = _index[index];
            return new double[] { values[0], values[1], values[2], values[3] };
        }

        /// <summary>
        /// The Lab values as measured.
        /// </summary>
        public double[] GetInputLab(int index)
        {
            return (double[])_lab[index].Clone();
        }

        /// <summary>
        /// The Lab values for the given device type. The data holds one data set, measured with
        /// the device type it was created for, so its Lab values are returned.
        /// </summary>
        public double[] GetLab(int index, int deviceType)
        {
            return GetInputLab(index);
        }

        /// <summary>
        /// The Lab values for the device type of the data.
        /// </summary>
        public double[] GetLab(int index)
        {
            return GetLab(index, _deviceType);
        }

        public ushort GetDeviceType()
        {
            return (ushort)_deviceType;
        }

        public double[] GetSpectrum(int index)
        {
            return (double[])_spectrum[index].Clone();
        }

        public int GetSpectrumSize()
        {
            return _spectrumSize;
        }

        public int GetSpectrumStart()
        {
            return _spectrumStart;
        }

        public int GetSpectrumStep()
        {
            return _spectrumStep;
        }

        public int GetSpectrumRange()
        {
            return _spectrumRange;
        }

        /// <summary>
        /// One row per patch: L, a, b, C, M, Y, K.
        /// </summary>
        public double[,] GetResult(int deviceType)
        {
            double[,] result = new double[GetSize(), 7];
            for (int i = 0; i < GetSize(); i++)
            {
                double[] lab = GetLab(i, deviceType);
                double[] cmyk = GetCmyk(i);
                result[i, 0] = lab[0];
                result[i, 1] = lab[1];
                result[i, 2] = lab[2];
                result[i, 3] = cmyk[0];
                result[i, 4] = cmyk[1];
                result[i, 5] = cmyk[2];
                result[i, 6] = cmyk[3];
            }
            return result;
        }

        /// <summary>
        /// The data as CGATS.17 text: CMYK, Lab and, where there is a spectrum, the spectral values.
        /// </summary>
        public string GetCGATS()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("CGATS.17");
            sb.AppendLine("DESCRIPTOR \"" + _description + "\"");
            sb.AppendLine("MEASUREMENT_SOURCE \"Illumination=" + _illumination + " ObserverAngle=" + _observer + " Filter=" + _filter.ToString(CultureInfo.InvariantCulture) + "\"");
            List<string> fields = new List<string> { "SAMPLE_ID", "CMYK_C", "CMYK_M", "CMYK_Y", "CMYK_K", "LAB_L", "LAB_A", "LAB_B" };
            for (int s = 0; s < _spectrumSize; s++)
            {
                fields.Add("SPECTRAL_NM" + (_spectrumStart + s * _spectrumStep).ToString("000", CultureInfo.InvariantCulture));
            }
            sb.AppendLine("NUMBER_OF_FIELDS " + fields.Count.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("BEGIN_DATA_FORMAT");
            sb.AppendLine(string.Join(" ", fields.ToArray()));
            sb.AppendLine("END_DATA_FORMAT");
            sb.AppendLine("NUMBER_OF_SETS " + GetSize().ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("BEGIN_DATA");
            for (int i = 0; i < GetSize(); i++)
            {
                List<string> values = new List<string> { (i + 1).ToString(CultureInfo.InvariantCulture) };
                foreach (double v in GetCmyk(i)) values.Add(Format(v));
                foreach (double v in _lab[i]) values.Add(Format(v));
                foreach (double v in _spectrum[i]) values.Add(Format(v));
                sb.AppendLine(string.Join(" ", values.ToArray()));
            }
            sb.AppendLine("END_DATA");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the Lab and CMYK rows for the device type to the log.
        /// </summary>
        public void Log(int deviceType)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "Measurement data ({0} patches, device type {1}):", GetSize(), deviceType).AppendLine();
            double[,] result = GetResult(deviceType);
            for (int i = 0; i < GetSize(); i++)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0}: Lab {1} {2} {3} CMYK {4} {5} {6} {7}", i,
                    Format(result[i, 0]), Format(result[i, 1]), Format(result[i, 2]),
                    Format(result[i, 3]), Format(result[i, 4]), Format(result[i, 5]), Format(result[i, 6])).AppendLine();
            }
            global::BasicTools.Logging.Logging.LogMessage(sb.ToString());
        }

        public override string ToString()
        {
            return GetXml();
        }

        /// <summary>
        /// The data as XML, as the string constructor and AddXml read it.
        /// </summary>
        public string GetXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("MeasurementData");
            doc.AppendChild(root);
            root.SetAttribute("Illumination", _illumination);
            root.SetAttribute("Observer", _observer);
            root.SetAttribute("Filter", _filter.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("DeviceType", _deviceType.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("Measured", _measured ? "true" : "false");
            root.SetAttribute("Description", _description);
            root.SetAttribute("DeviceId", _deviceId);
            root.SetAttribute("ResultState", _resultState.ToString(CultureInfo.InvariantCulture));
            XmlElement spectrum = doc.CreateElement("Spectrum");
            spectrum.SetAttribute("Size", _spectrumSize.ToString(CultureInfo.InvariantCulture));
            spectrum.SetAttribute("Start", _spectrumStart.ToString(CultureInfo.InvariantCulture));
            spectrum.SetAttribute("Step", _spectrumStep.ToString(CultureInfo.InvariantCulture));
            spectrum.SetAttribute("Range", _spectrumRange.ToString(CultureInfo.InvariantCulture));
            root.AppendChild(spectrum);
            for (int i = 0; i < GetSize(); i++)
            {
                XmlElement patch = doc.CreateElement("Patch");
                patch.SetAttribute("Index", Join(_index[i]));
                patch.SetAttribute("Lab", Join(_lab[i]));
                patch.SetAttribute("Spectrum", Join(_spectrum[i]));
                root.AppendChild(patch);
            }
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                doc.Save(writer);
                return writer.ToString();
            }
        }

        public void Dispose()
        {
            _index.Clear();
            _lab.Clear();
            _spectrum.Clear();
        }

        protected void SetIndex(int index, double[] values)
        {
            double[] row = _index[index];
            for (int i = 0; i < IndexChannels; i++)
            {
                row[i] = values[i];
            }
        }

        protected double[] GetIndexValues(int index)
        {
            return (double[])_index[index].Clone();
        }

        private void ReadPatches(XmlElement root)
        {
            foreach (XmlNode node in root.SelectNodes("Patch"))
            {
                XmlElement patch = (XmlElement)node;
                _index.Add(Split(patch.GetAttribute("Index")));
                _lab.Add(Split(patch.GetAttribute("Lab")));
                _spectrum.Add(Split(patch.GetAttribute("Spectrum")));
            }
        }

        private static ushort ToCode(string value, Type enumType)
        {
            ushort code;
            if (ushort.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
            {
                return code;
            }
            return Convert.ToUInt16(Enum.Parse(enumType, value, true), CultureInfo.InvariantCulture);
        }

        private static string Format(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        private static string Join(double[] values)
        {
            string[] parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            }
            return string.Join(" ", parts);
        }

        private static double[] Split(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new double[0];
            }
            string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double[] values = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return values;
        }
    }
}
