/*
 * Simulates a measuring device that fills each chart patch with a random Lab colour and a
 * 36-channel spectrum on a background thread, so Measure returns before any patch is filled.
 * Measure(page) first stamps D50, two-degree and dummy-device metadata on the page. If a temp file
 * for that patch count already exists, it replays the values from that file. Otherwise it
 * generates random values and writes them to the file. The list overload always generates new
 * values. The workers and Cancel share the _inMeasurement flag: each worker checks it before every
 * patch and clears it when it finishes.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Threading;
using System.Globalization;
using System.IO;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement.Devices
{
    public class QUARORIODummyMeasureDevice : QUARORIOBaseMeasureDevice, IMeasureDevice
    {
        /// <summary>
        /// Measure sets this to true, and Cancel or the end of a worker sets it to false. Because
        /// it is checked only between patches, a cancel lets the current patch complete.
        /// </summary>
        bool _inMeasurement = false;
        public static readonly Guid DummyMeasureDeviceID = new Guid("DF5D8B2D-4F6A-4E28-99EF-D4C28F06BF36");
        Random _rnd;

        public QUARORIODummyMeasureDevice()
        {
            _rnd = new Random();
        }

        public QUARORIODummyMeasureDevice(MeasurementConstants.ColorSpace mode)
        {
            _rnd = new Random();
        }


        public override Bitmap DevicePicture { get { return null;}   }

     

        public override List<string> DeviceInformation { get  { return null; }  }

        /// <summary>
        /// The device is its own settings object, so properties such as UseUVCut are the ones
        /// shown.
        /// </summary>
        public override object PropertyObject { get { return this; } }

        /// <summary>
        /// The name is fixed, and the setter discards the value it is given.
        /// </summary>
        override public string Name
        {
            get { return "Dummy device"; }
            set { }
        }

        override public bool IsColorTransformationStandardReadOnly
        {
            get { return true; }
            set { }
        }

        public override UserControl MaintenanceControl
        {
            get { return null; }
        }

        public override bool CanSingleMeasure
        {
            get { return true; }
        }

        public override bool CanManuallyCalibrate
        {
            get { return true; }
        }

        public override bool CanReCalibrateDuringMeasurement
        {
            get { return false; }
        }

        public static bool IsAnyDeviceConnected
        {
            get { return true; }
        }


        public override bool IsChartValid(IChart chart)
        {
            return true;
        }

        public  override void  Measure(IChartPage page, IUserInterface userInterface)
        {
            page.Illumination = MeasurementConstants.Illumination.D50;
            page.Observer = MeasurementConstants.Observer.TwoDegree;
            page.MeasurementDeviceType = QUARORIO.ColorDomain.DeviceType.DummyType;
            page.DeviceName = "QUARORIODummyMeasureDevice";
            _inMeasurement = true;

            // The file name depends only on the patch count, so a later page with the same number
            // of patches replays whatever an earlier run saved.
            string filename = MakeFileName(page.Patches);

            if (!string.IsNullOrEmpty(filename) && System.IO.File.Exists(filename))
            {
                Thread workingThread = new Thread(new ParameterizedThreadStart(AsyncLoadPatches));
                workingThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                workingThread.CurrentCulture   = Thread.CurrentThread.CurrentCulture;
                // The worker casts its argument to List<IChartPatch>, so page.Patches must really
                // be that type, or the cast throws on the worker thread.
                workingThread.Start(page.Patches);
            }
            else
            {
                Thread workingThread = new Thread(new ParameterizedThreadStart(AsyncMeasurePatches));
                workingThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                workingThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                workingThread.Start(page.Patches);
            }
        }

        /// <summary>
        /// This overload leaves page metadata alone and always overwrites the saved file for this
        /// patch count with fresh random values.
        /// </summary>
        public  override void  Measure(List<IChartPatch> patches, IUserInterface userInterface)
        {
            _inMeasurement = true;
            Thread workingThread = new Thread(new ParameterizedThreadStart(AsyncMeasurePatches));
            workingThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            workingThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            workingThread.Start(patches);
        }

        private void AsyncMeasurePatches(object pt)
        {
            List<QUARORIO.Shared.Measurement.IChartPatch> patches = (List<QUARORIO.Shared.Measurement.IChartPatch>)pt;

            // FileMode.Create truncates any earlier file, so only the latest random run is kept.
            using (Stream str = File.Open(MakeFileName(patches), FileMode.Create))
            {
                StreamWriter sw = new StreamWriter(str);
                foreach (QUARORIO.Shared.Measurement.IChartPatch patch in patches)
                {
                    // After a cancel the file is left short. For example, stopping after 10 of 52
                    // patches leaves 390 lines, and 390/39 = 10 fails the load check, so the next
                    // run falls back to random values.
                    if (!_inMeasurement)
                    {
                        break;
                    }
                    // L lies in [0, 100), while a and b lie in (-100, 100].
                    double l = _rnd.NextDouble() * 100;
                    double a = 100 - _rnd.NextDouble() * 200;
                    double b = 100 - _rnd.NextDouble() * 200;
                    patch.AddColor(new BraraNexLab(l, a, b));
                    // Each patch takes 39 lines: L, a and b, then 36 spectrum values. The "F"
                    // format keeps two decimals, so replayed values are rounded.
                    sw.WriteLine(l.ToString("F"));
                    sw.WriteLine(a.ToString("F"));
                    sw.WriteLine(b.ToString("F"));

                    List<double> spectrumdata = new List<double>();
                    List<string> spectrumchannels = new List<string>();
                    for (int j = 0; j < 36; j++)
                    {
                        double rndVal = _rnd.NextDouble();
                        spectrumdata.Add(rndVal);
                        spectrumchannels.Add(j.ToString());
                        sw.WriteLine(rndVal.ToString("F"));
                    }
                    BraraNexSpectrum spectrum = new BraraNexSpectrum(spectrumdata, spectrumchannels);
                    spectrum.Step = 10;
                    // With Start 380 and Step 10, channels 0 to 35 cover 380 to 730.
                    spectrum.Start = 380;
                    spectrum.Range = 1;
                    patch.AddColor(spectrum);

                    patch.Measured = true;
                }
                sw.Flush();
            }
            _inMeasurement = false;
        }

        /// <summary>
        /// The name is built from the patch count: 52 gives lin.txt, 1363 gives chart.txt, and any
        /// other count, such as 100, gives chartpatch-100.txt. Every name is placed in the user's
        /// temp folder.
        /// </summary>
        private static string MakeFileName(IList<QUARORIO.Shared.Measurement.IChartPatch> patches)
        {
            string filename = string.Empty;
            if (patches.Count == 52)
            {
                filename = "lin.txt";
            }
            else if (patches.Count == 1363)
            {
                filename = "chart.txt";
            }
            else
            {
                filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "chartpatch-{0}.txt", patches.Count);
            }

            filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), filename);
            return filename;
        }

        private void AsyncLoadPatches(object pt)
        {
            List<QUARORIO.Shared.Measurement.IChartPatch> patches = (List<QUARORIO.Shared.Measurement.IChartPatch>)pt;
            string filename = MakeFileName(patches);

            try
            {
                string[] lines = System.IO.File.ReadAllLines(filename);
                // Integer division allows up to 38 extra lines. For 52 patches, both 2028/39 and
                // 2040/39 give 52.
                if (lines.Length / (3 + 36) == patches.Count)
                {
                    int j = 0;
                    foreach (QUARORIO.Shared.Measurement.IChartPatch patch in patches)
                    {
                        if (!_inMeasurement)
                        {
                            break;
                        }
                        double l = Convert.ToDouble(lines[j]);
                        double a = Convert.ToDouble(lines[j + 1]);
                        double b = Convert.ToDouble(lines[j + 2]);
                        patch.AddColor(new BraraNexLab(l, a, b));

                        List<double> spectrumdata = new List<double>();
                        List<string> spectrumchannels = new List<string>();
                        for (int i = 0; i < 36; i++)
                        {
                            spectrumdata.Add(Convert.ToDouble(lines[j + 3]));
                            spectrumchannels.Add(i.ToString());
                            j++;
                        }
                        BraraNexSpectrum spectrum = new BraraNexSpectrum(spectrumdata, spectrumchannels);
                        spectrum.Step = 10;
                        spectrum.Start = 380;
                        spectrum.Range = 1;
                        patch.AddColor(spectrum);

                        patch.Measured = true;
                        j = j + 3;
                    }
                }
                else
                {
                    // The box is shown from the worker thread. The random values generated here
                    // are not written back, so the mismatched file stays as it was.
                    System.Windows.Forms.MessageBox.Show("Loading of saved file FAILED, random values will be used.", "Load previous iteration", MessageBoxButtons.OK);
                    foreach (QUARORIO.Shared.Measurement.IChartPatch patch in patches)
                    {
                        if (!_inMeasurement)
                        {
                            break;
                        }
                        double l = _rnd.NextDouble() * 100;
                        double a = 100 - _rnd.NextDouble() * 200;
                        double b = 100 - _rnd.NextDouble() * 200;
                        patch.AddColor(new BraraNexLab(l, a, b));
                        List<double> spectrumdata = new List<double>();
                        List<string> spectrumchannels = new List<string>();
                        for (int j = 0; j < 36; j++)
                        {
                            spectrumdata.Add(_rnd.NextDouble());
                            spectrumchannels.Add(j.ToString());
                        }
                        BraraNexSpectrum spectrum = new BraraNexSpectrum(spectrumdata, spectrumchannels);
                        spectrum.Step = 10;
                        spectrum.Start = 380;
                        spectrum.Range = 1;
                        patch.AddColor(spectrum);

                        patch.Measured = true;
                    }
                }
            }
            catch (Exception ecx)
            {
                this.Trace(ecx, "AsyncLoadPatches");
            }
            // The flag is cleared on every exit path, including after an exception.
            _inMeasurement = false;

        }

        public override void  Calibrate(IUserInterface userInterface)
        {

        }

        /// <summary>
        /// This only clears the flag and does not wait for the worker, which stops at its next
        /// per-patch check.
        /// </summary>
        public override void  Cancel()
        {
            _inMeasurement = false;
        }

        protected override void  CreateMeasureColor()
        {

        }

        public override void  Reset()
        {

        }
    }
}
