/*
 * Lets the user choose which error-report files go into the report archive (all, a file count, or
 * an hours window) and switch acceleration logging on with a size or time limit and a free-text
 * number. The constructor builds the controls, and the caller must then call Init(ICPSystem),
 * which pins the compact window size and loads stored values from the "ConfigErrorReport" info
 * table. The radio and checkbox handlers keep _typeOfLogging and _typeOfLimit in step with the
 * selection and enable only the matching inputs. OK writes everything back; a change of the
 * acceleration flag also creates or deletes two marker files and registers a scheduler rule.
 * Ctrl+Shift+P switches between the compact and the tall window, which reveals the lower options.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.ErrorReporting;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.SchedulerTasks;
using QUARORIO.CPTools.Scheduler;
using BasicTools.Logging;
using System.IO;
using System.Globalization;

namespace QUARORIO.CP.GUIElements.TechnicalSupportErrorReport
{
    public partial class ConfigErrorReportDlg : Form
    {
        #region Properties... (Overrides, DLL-Import)

        /// <summary>
        /// OnKeyDown treats any nonzero return as the key being down.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(Keys vKey);

        #endregion

        #region Fields

        /// <summary>
        /// Set only by Init(ICPSystem) and null before it, so loading, saving and AccelLogging all
        /// need Init to have run first.
        /// </summary>
        private ICPSystem _cpSystem;
        private ICPSystemDefaults _systemDefaults;
        /// <summary>
        /// true, blendet die weiteren Optionen ein
        /// </summary>
        private bool _toggle;
        /// <summary>
        /// Both sizes keep the same width and differ only in height; ShowAdditionalOptions picks
        /// one and pins the window to it.
        /// </summary>
        private Size _large = new Size(491, 625);
        private Size _small = new Size(491, 310);

        /// <summary>
        /// Matches the designer, where _rbTimeIntervall starts checked.
        /// </summary>
        private TypeOfErrorReporting _typeOfLogging = TypeOfErrorReporting.TimeIntervall;

        /// <summary>
        /// Holds the enum's default value until LoadSettingsFromDb restores a stored limit or one
        /// of the limit radio buttons changes it.
        /// </summary>
        private TypeOfAccelLimit _typeOfLimit;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigErrorReportDlg"/> class.
        /// </summary>
        public ConfigErrorReportDlg()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it replaces the outer panel's designer
            // colour with the product palette colour.
            Init();
        }

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// Initializes the specified cp system.
        /// </summary>
        /// <param name="cpSystem">The cp system.</param>
        public void Init(ICPSystem cpSystem)
        {
            if (cpSystem == null)
            {
                throw new ArgumentNullException();
            }

            _cpSystem = cpSystem;
            _systemDefaults = cpSystem.SystemDefaults;

            // Equal minimum and maximum sizes keep the window from being resized and start it
            // compact, with the extra options hidden.
            this.MaximumSize = _small;
            this.MinimumSize = _small;

            // Setting Checked on the restored radio buttons and checkbox raises their
            // CheckedChanged handlers, so enable states follow the stored values.
            LoadSettingsFromDb();

        }

        #endregion

        #region private

        private void Init()
        {
            _outerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ContourLiner);
        }


        /// <summary>
        /// Runs on every flip of Checked, in either direction, and sets the mode without testing
        /// Checked; in All mode neither the count nor the hours input applies, so both are greyed
        /// out.
        /// </summary>
        private void _rbAllFiles_CheckedChanged(object sender, EventArgs e)
        {
            _typeOfLogging = TypeOfErrorReporting.All;

            _lblFiles.Enabled = false;
            _lblHours.Enabled = false;
            _nudFilesCount.Enabled = false;
            _nudHours.Enabled = false;
        }

        private void _rbCount_CheckedChanged(object sender, EventArgs e)
        {
            _typeOfLogging = TypeOfErrorReporting.Count;

            _lblFiles.Enabled = true;
            _lblHours.Enabled = false;
            _nudFilesCount.Enabled = true;
            _nudHours.Enabled = false;
        }

        private void _rbTimeIntervall_CheckedChanged(object sender, EventArgs e)
        {
            _typeOfLogging = TypeOfErrorReporting.TimeIntervall;

            _lblFiles.Enabled = false;
            _lblHours.Enabled = true;
            _nudFilesCount.Enabled = false;
            _nudHours.Enabled = true;
        }

        /// <summary>
        /// The number box, its label and both limit radio buttons follow the checkbox alone, while
        /// each limit input also needs its own radio button checked; for example, checkbox on and
        /// _aorbTime checked enables the time inputs and leaves the size inputs off.
        /// </summary>
        private void _aocbAccelLogging_CheckedChanged(object sender, EventArgs e)
        {
            _aorbSize.Enabled = _aocbAccelLogging.Checked ? true : false;
            _aoSize2.Enabled = _aocbAccelLogging.Checked && _aorbSize.Checked ? true : false;
            _aoSizeNUD.Enabled = _aocbAccelLogging.Checked && _aorbSize.Checked ? true : false;

            _aorbTime.Enabled = _aocbAccelLogging.Checked ? true : false;
            _aoTime2.Enabled = _aocbAccelLogging.Checked && _aorbTime.Checked ? true : false;
            _aoTimeNUD.Enabled = _aocbAccelLogging.Checked && _aorbTime.Checked ? true : false;

            _aoNumberBox.Enabled = _aocbAccelLogging.Checked ? true : false;
            _aoNumber.Enabled = _aocbAccelLogging.Checked ? true : false;
        }

        /// <summary>
        /// The time inputs are always disabled here, and the size inputs are enabled only while
        /// logging is checked.
        /// </summary>
        private void _aorbSize_CheckedChanged(object sender, EventArgs e)
        {
            _typeOfLimit = TypeOfAccelLimit.Size;

            _aoSize2.Enabled = _aocbAccelLogging.Checked ? true : false;
            _aoSizeNUD.Enabled = _aocbAccelLogging.Checked ? true : false;

            _aoTime2.Enabled = false;
            _aoTimeNUD.Enabled = false;
        }

        private void _aorbTime_CheckedChanged(object sender, EventArgs e)
        {
            _typeOfLimit = TypeOfAccelLimit.Time;
            
            _aoSize2.Enabled = false;
            _aoSizeNUD.Enabled = false;

            _aoTime2.Enabled = _aocbAccelLogging.Checked ? true : false;
            _aoTimeNUD.Enabled = _aocbAccelLogging.Checked ? true : false;
        }

        private void _btnOk_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so the dialog also reports OK to its caller after
            // saving.
            SaveSettingsToDb();
            Close();
        }

        /// <summary>
        /// Called only from SaveSettingsToDb when the stored acceleration flag differs from the
        /// checkbox. When enabling, it makes the Accel folder under the user's temp path, creates
        /// two empty marker files and registers a finish task with the scheduler singleton. When
        /// disabling, it removes those markers.
        /// </summary>
        private void AccelLogging()
        {
            //temp ordnerpfad abrufen 
            if (_aocbAccelLogging.Checked)
            {
                string path = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel");

                if(Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }
                //neue files erzeugen
                string file = Path.Combine(path, "debug_accel_file");
                // File.Create returns an open stream, and disposing it at once leaves an empty,
                // unlocked file; an existing file is truncated.
                using (File.Create(file)) { }

                file = Path.Combine(path, "debug_accel_param");
                using (File.Create(file)) { }

                //beim einstellen des zeitpunkts taskscheduler aufrufen und accelloggingfinish aufrufen
                IAutoActionScheduler schedluer = AutoActionScheduler.Instance;
                ITask task = new AutoAccelLogFinishTask(_cpSystem);
                // The task and rule both read from the system passed to Init, so they take the
                // same _cpSystem and defaults.
                ISchedulerRule rule = new AutoAccelLogFinishRule(_systemDefaults, _cpSystem.SystemDB.DBCommon);
                rule.AddTask(task);

                schedluer.AddRule(rule);
            }
            else
            {
                string path = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel", "debug_accel_file");
                // File.Delete throws when the folder is missing, so each file is checked first.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                path = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel", "debug_accel_param");
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        #endregion

        #region Create and Save from/to DB

        /// <summary>
        /// Every value is stored as a string under the "ConfigErrorReport" category and read back
        /// by LoadSettingsFromDb under the same keys.
        /// </summary>
        private void SaveSettingsToDb()
        {
            try
            {
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_SelectedTypeOfLogging", _typeOfLogging.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_Count", _nudFilesCount.Value.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_Hours", _nudHours.Value.ToString());

                // um Thread für Accel logging setzen zu können muss man vorher checken ob sich hier was geändert hat
                string temp = string.Empty;
                // The previous flag is read first so that the start time and AccelLogging are
                // touched only on a real change.
                _cpSystem.SystemPools.InfoTablePool.ReadInfo("ConfigErrorReport", "ConfigErrorReport_LogAccelData", out temp);

                // A missing entry counts as a change. For example, stored "True" with the box now
                // unchecked writes "False" and deletes the markers, while stored "True" with the
                // box still checked does nothing, so pressing OK again neither re-adds a rule nor
                // resets the start time.
                if (string.IsNullOrEmpty(temp) || _aocbAccelLogging.Checked != bool.Parse(temp))
                {
                    _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_LogAccelData", _aocbAccelLogging.Checked.ToString());
                    // The invariant culture keeps this timestamp format independent of the user's
                    // locale; it has minute resolution.
                    _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_StartDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));

                    AccelLogging();
                }              

                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_SelectedTypeOfLimit", _typeOfLimit.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_Size", _aoSizeNUD.Value.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_Time", _aoTimeNUD.Value.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo("ConfigErrorReport", "ConfigErrorReport_CRMTFSNumber", _aoNumberBox.Text);

                
            }
            catch (Exception ex)
            {
                // Any failure, such as a stored flag that bool.Parse rejects, is logged, and the
                // writes after it are skipped; the caller still closes the dialog.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Each key is read on its own, and an empty or missing value keeps the designer default;
        /// for example, no stored Hours leaves _nudHours at 72.
        /// </summary>
        private void LoadSettingsFromDb()
        {
            try
            {
                string temp = string.Empty;

                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport", 
                    "ConfigErrorReport_SelectedTypeOfLogging", 
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    // Enum.Parse expects the member name that SaveSettingsToDb wrote with
                    // ToString.
                    _typeOfLogging = (TypeOfErrorReporting)Enum.Parse(typeof(TypeOfErrorReporting), temp);

                    switch (_typeOfLogging)
                    {
                        case TypeOfErrorReporting.All:
                        {
                            _rbAllFiles.Checked = true;
                            break;
                        }
                        case TypeOfErrorReporting.Count:
                        {
                            _rbCount.Checked = true;
                            break;
                        }
                        case TypeOfErrorReporting.TimeIntervall:
                        {
                            _rbTimeIntervall.Checked = true;
                            break;
                        }
                    }
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport", 
                    "ConfigErrorReport_Count", 
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    // The NumericUpDown.Value setter throws ArgumentOutOfRangeException for values
                    // outside Minimum and Maximum (here 5 to 500), which lands in the catch and
                    // stops loading the remaining keys.
                    _nudFilesCount.Value = int.Parse(temp);
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport", 
                    "ConfigErrorReport_Hours", 
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    _nudHours.Value = int.Parse(temp);
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport", 
                    "ConfigErrorReport_SelectedTypeOfLimit", 
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    // The limit is restored before the checkbox, so the checkbox handler then sees
                    // the restored radio button when it decides which limit inputs to enable.
                    _typeOfLimit = (TypeOfAccelLimit)Enum.Parse(typeof(TypeOfAccelLimit), temp);

                    switch (_typeOfLimit)
                    {
                        case TypeOfAccelLimit.Time:
                        {
                            _aorbTime.Checked = true;
                            break;
                        }
                        case TypeOfAccelLimit.Size:
                        {
                            _aorbSize.Checked = true;
                            break;
                        }
                    }
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport",
                    "ConfigErrorReport_LogAccelData",                    
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    // The checkbox handler runs only if this actually changes Checked.
                    _aocbAccelLogging.Checked = bool.Parse(temp);
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport",
                    "ConfigErrorReport_Size",
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    _aoSizeNUD.Value = int.Parse(temp);
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport",
                    "ConfigErrorReport_Time",
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    _aoTimeNUD.Value = int.Parse(temp);
                }

                temp = string.Empty;
                _cpSystem.SystemPools.InfoTablePool.ReadInfo
                (
                    "ConfigErrorReport",
                    "ConfigErrorReport_CRMTFSNumber",
                    out temp
                );

                if (!string.IsNullOrEmpty(temp))
                {
                    _aoNumberBox.Text = temp;
                }
            }
            catch (Exception ex)
            {
                // The keys after the failing one keep their designer defaults.
                Logging.LogException(ex);
            }
        }

        #endregion

        /// <summary>
        /// _toggle remembers the current state, so each Ctrl+Shift+P flips it; the size is pinned
        /// the same way Init does it.
        /// </summary>
        private void ShowAdditionalOptions(bool toggle)
        {
            _toggle = toggle;

            if(toggle)
            {
                this.MaximumSize = _large;
                this.MinimumSize = _large;
            }
            else
            {
                this.MaximumSize = _small;
                this.MinimumSize = _small;
            }
        }


        #endregion
        
        #region Overrides

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees these keys before the focused
        /// control. Escape closes without saving.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }

            // The modifiers are queried through GetAsyncKeyState for the left-side keys
            // specifically instead of e.Modifiers, so right Shift or right Ctrl alone do not
            // count.
            if(e.KeyCode == Keys.P 
                && Convert.ToBoolean(GetAsyncKeyState(Keys.LShiftKey))
                && Convert.ToBoolean(GetAsyncKeyState(Keys.LControlKey))
            )
            {
                ShowAdditionalOptions(!_toggle);
            }

            // Raises the KeyDown event for any other subscribers after the form's own handling.
            base.OnKeyDown(e);
        }
        #endregion
    }
}
