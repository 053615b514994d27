/*
 * Shows the license state in a status strip label and makes the label blink when the license is
 * close to running out. The constructor creates the blink timer and does a first update; each
 * Execute repeats the update, moving to the UI thread when needed. The license mode is chosen on
 * the first update from whichever counter is not uint.MaxValue and kept afterwards. The click and
 * time setters set the label text and color and start or stop the blink timer.
 */
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.ProductInfo;
using BasicTools.Logging;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.SchedulerTasks
{
    internal class ProductInfoStatusBarUpdaterTask : ITask
    {
        private delegate void StatusBarDelegate();

        private enum LicenseMode
        {
            Undefined,
            Clicks,
            Timer,
            Unlimited,
        }



        /// <summary>
        /// Below the warning values the label turns red, at or below the minimum values it blinks;
        /// the blink interval is in milliseconds.
        /// </summary>
        private const uint   _warningClickCountConstUint        = 100;
        private const uint   _warningDaysNumberConstUint        = 10;
        private const uint   _minClickCountConstUint            = 10;
        private const uint   _minDaysCountConstUint             = 3;
        private const int    _blinkFrequencyConstInt            = 500;

        /// <summary>
        /// Normal label color; the tick handler compares against it by value to choose the next
        /// color.
        /// </summary>
        private readonly Color _defaultStatusBarConstColor      = Color.FromArgb(255, 240, 240, 240);


        private IProductInfo _productInfo;
        private StatusStrip _statusStrip;
        private ToolStripStatusLabel _licInfoStatusLabel;
        private LicenseMode _licenseMode;

        private Timer _timer;






        #region ITask Members

        public ProductInfoStatusBarUpdaterTask(IProductInfo productInfo, StatusStrip statusStrip, ToolStripStatusLabel licInfoStatusLabel)
        {
            _productInfo = productInfo;
            _statusStrip = statusStrip;
            _licInfoStatusLabel = licInfoStatusLabel;

            InitData();
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            AdjustStatusStrip();
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        private void AdjustStatusStrip()
        {
            // Calls from another thread are posted to the strip's thread with BeginInvoke and
            // return at once, so the update runs later and asynchronously.
            if (_statusStrip.InvokeRequired)
            {
                _statusStrip.BeginInvoke(new StatusBarDelegate(AdjustStatusStrip));
                return;
            }

            // Clicks win over the timer when both are set; once chosen, the mode is not
            // re-evaluated even if the counters change.
            if (_licenseMode == LicenseMode.Undefined)
            {
                if (_productInfo.GlobalClicks != uint.MaxValue)
                {
                    _licenseMode = LicenseMode.Clicks;
                }
                else if (_productInfo.GlobalTimer != uint.MaxValue)
                {
                    _licenseMode = LicenseMode.Timer;
                }
                else
                {
                    _licenseMode = LicenseMode.Unlimited;
                }
            }

            switch (_licenseMode)
            {
                case LicenseMode.Clicks:
                    SetStatusStripUsingGlobalClicks();
                    break;
                case LicenseMode.Timer:
                    SetStatusStripUsingGlobalTimer();
                    break;
                case LicenseMode.Unlimited:
                    _licInfoStatusLabel.Text = Resources.StatusbarLicenseUnlimited;
                    _licInfoStatusLabel.BackColor = _defaultStatusBarConstColor;
                    break;
                default:
                    Logging.LogMessage("Licensing mode is not recognized.");
                    break;
            }
        }

        private void SetStatusStripUsingGlobalClicks()
        {
            // Within click mode, a value of uint.MaxValue counts as expired: a red label that
            // blinks.
            if (_productInfo.GlobalClicks == uint.MaxValue)
            {
                _licInfoStatusLabel.Text = Resources.StatusbarLicenseExpired;
                _licInfoStatusLabel.BackColor = Color.Red;
                _timer.Start();

                return;
            }

            if (_productInfo.GlobalClicks <= 0)
            {
                _licInfoStatusLabel.Text = Resources.StatusbarLicenseExpired;
            }
            else
            {
                _licInfoStatusLabel.Text = string.Format(Resources.StatusbarLicenseKlicks, _productInfo.GlobalClicks);
            }

            // Example: 150 clicks shows the normal color and stops the timer; 50 clicks shows red
            // without blinking; 8 clicks shows red and blinks.
            if (_productInfo.GlobalClicks < _warningClickCountConstUint)
            {
                _licInfoStatusLabel.BackColor = Color.Red;
            }
            else
            {
                _licInfoStatusLabel.BackColor = _defaultStatusBarConstColor;
            }

            if (_productInfo.GlobalClicks <= _minClickCountConstUint)
            {
                _timer.Start();
            }
            else
            {
                _timer.Stop();
            }
        }

        private void SetStatusStripUsingGlobalTimer()
        {
            if (_productInfo.GlobalTimer == uint.MaxValue)
            {
                _licInfoStatusLabel.Text = Resources.StatusbarLicenseExpired;
                _licInfoStatusLabel.BackColor = Color.Red;
                _timer.Start();

                return;
            }

            DateTime year1970 = new DateTime(1970, 1, 1);
            // GlobalTimer is read as the expiry in seconds since 1 January 1970, added to a
            // DateTime of unspecified kind and compared with local DateTime.Now.
            TimeSpan secSince1970 = new TimeSpan(0, 0, (int)_productInfo.GlobalTimer);
            DateTime date = year1970 + secSince1970;

            // Days truncates toward zero, so 2.9 days left gives 2, and a past date gives 0 or a
            // negative count.
            TimeSpan dateDif = date - DateTime.Now;

            if (date < DateTime.Now)
            {
                _licInfoStatusLabel.Text = Resources.StatusbarLicenseExpired;
            }
            else
            {
                _licInfoStatusLabel.Text = string.Format(Resources.StatusbarLicenseTimed, dateDif.Days, date.ToLongDateString());
            }

            // The int is compared with the uint constants as long, so negative counts stay below
            // both thresholds and expired licenses turn red and blink. Example: 12 days is normal,
            // 7 is red, 3 is red and blinking.
            if (dateDif.Days < _warningDaysNumberConstUint)
            {
                _licInfoStatusLabel.BackColor = Color.Red;
            }
            else
            {
                _licInfoStatusLabel.BackColor = _defaultStatusBarConstColor;
            }

            if (dateDif.Days <= _minDaysCountConstUint)
            {
                _timer.Start();
            }
            else
            {
                _timer.Stop();
            }
        }

        private void InitData()
        {
            // The timer must exist before the first AdjustStatusStrip, because the setters start
            // and stop it.
            _timer = new Timer();
            _timer.Interval = _blinkFrequencyConstInt;
            _timer.Enabled = false;
            _timer.Tick += _timer_Tick;

            AdjustStatusStrip();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Each tick flips between red and the normal color, giving a one-second blink cycle;
            // any other color becomes the normal one.
            if (_licInfoStatusLabel.BackColor == _defaultStatusBarConstColor)
            {
                _licInfoStatusLabel.BackColor = Color.Red;
            }
            else
            {
                _licInfoStatusLabel.BackColor = _defaultStatusBarConstColor;
            }
        }
    }
}
