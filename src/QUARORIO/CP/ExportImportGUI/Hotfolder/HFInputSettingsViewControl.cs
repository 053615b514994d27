/*
 * Shows one hotfolder's input settings in a user control that the constructor leaves read-only.
 * RefreshControls is the entry point: it copies each setting from an IHotfolder into its control,
 * turning the hotfolder type, the rule set id, the depth mode and the PPD file into localized
 * display text. The rule set name comes from a database lookup through the ICPSystem passed to the
 * constructor. The Highlight methods only recolour single fields, so a caller can mark chosen
 * settings after or before a refresh, and F1 opens context help for the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.Db;
using BasicTools.Help;
using ProductPalette = CPTools.ProductInfo.Boundaries.ProductPalette;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    [QUARORIOContextHelp("23")]
    public partial class HFInputSettingsViewControl : UserControl
    {
        private ICPSystem _cpSystem;
        private Guid _id = Guid.NewGuid();
        private List<UpdateGroup> _groupIDs = new List<UpdateGroup>();

        private const string _unlimitedSubfolderSearch = "UnlimitedSubfolderSearch";
        private const string _limitedSubfolderSearch = "LimitedSubfolderSearch";

        public HFInputSettingsViewControl(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            // InitializeComponent runs inside InitializeControl, so SetReadOnly must come after
            // it, while the child controls already exist.
            InitializeControl();
            SetReadOnly(true);            
        }

        private void InitializeControl()
        {
            // The designer builds the controls first; the palette colours below then replace the
            // tab control colours set in the designer at runtime.
            InitializeComponent();
            
            quarorioTabControl1.BorderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabControlBorderSelected);
            quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabControlHeaderBackgroundDisabled);
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TextBoxBackgroundColor);

            _name.BackColor = Color.White;
            _name.ForeColor = Color.Black;

            _numericDepth.BackColor = Color.White;
            _numericDepth.ForeColor = Color.Black;

            _spoolerName.BackColor = Color.White;
            _spoolerName.ForeColor = Color.Black;

            _groupIDs.Add(UpdateGroup.HotFolder);
        }

        /// <summary>
        /// Called from Dispose(bool) when disposing is true, before the components container is
        /// disposed; it disposes each direct child of this control.
        /// </summary>
        private void CleanUp()
        {
            foreach (Control item in Controls)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// Returns the localized "None" text for Guid.Empty without touching the database. For any
        /// other id it reads the rule set's XML by reference, loads it into a new entity and
        /// returns that entity's Name.
        /// </summary>
        private string GetRulesetById(Guid guid)
        {
            string retVal = string.Empty;
            if (guid == Guid.Empty)
            {
                retVal = Resources.None;
            }
            else
            {
                SmartHotfolderRuleEntity ruleSetEntity = new SmartHotfolderRuleEntity();
                string xml = string.Empty;
                ((IDbCommon)_cpSystem.SystemDB.DBCommon).GetSingleSmartHotfolderRuleSet(guid, ref xml);
                ruleSetEntity.SetXml(xml);
                retVal = ruleSetEntity.Name;
            }
            
            return retVal;
        }

        /// <summary>
        /// Text boxes use ReadOnly, so their text can still be selected, while check boxes and
        /// numeric fields use Enabled. The explicit White back colours keep read-only boxes white
        /// instead of the grey that WinForms shows for a read-only TextBox with a default back
        /// colour.
        /// </summary>
        private void SetReadOnly(bool readOnly)
        {
            _name.ReadOnly = readOnly;
            _path.ReadOnly = readOnly;
            _path.BackColor = Color.White;
            _hotfolderType.ReadOnly = readOnly;
            _hotfolderType.BackColor = Color.White;
            _ruleSet.ReadOnly = readOnly;
            _ruleSet.BackColor = Color.White;
            _cbSearchSubfolder.Enabled = !readOnly;
            _tbDepth.Enabled = !readOnly;
            _tbDepth.BackColor = Color.White;
            _numericDepth.Enabled = !readOnly;
            _cbIgnoreCreationTime.Enabled = !readOnly;
            _cbIgnoreModifiedTime.Enabled = !readOnly;
            _numericWaitBeforeProcessing.Enabled = !readOnly;
            _numericWaitBeforeProcessing.BackColor = Color.White;
            _cbWinNTPrinter.Enabled = !readOnly;
            _spoolerName.ReadOnly = readOnly;
            _tbPPD.Enabled = !readOnly;
            _tbPPD.BackColor = Color.White;
        }

        private void InitDepthControls(IHotfolder hotfolder)
        {
            _cbSearchSubfolder.Checked = hotfolder.SearchSubFolder;
            // Only the exact string held by _unlimitedSubfolderSearch selects the "Unlimited"
            // text; any other SubFolderType, including null, shows "Depth".
            if (hotfolder.SubFolderType == _unlimitedSubfolderSearch)
            {
                _tbDepth.Text = Resources.Unlimited;
            }
            else
            {
                _tbDepth.Text = Resources.Depth;
            }

            // NumericUpDown throws ArgumentOutOfRangeException for values outside
            // Minimum..Maximum. The designer sets 1..99, so Recursive is kept within that range
            // for display, as a value of 0 is stored when subfolder search is off.
            _numericDepth.Value = Math.Max(_numericDepth.Minimum, Math.Min(_numericDepth.Maximum, (decimal)hotfolder.Recursive));
        }

        private void InitPPD(IHotfolder hotfolder)
        {
            // A null or empty PPD path is shown as the localized "None" text rather than a blank
            // box.
            if (string.IsNullOrEmpty(hotfolder.PPDFile))
            {
                _tbPPD.Text = Resources.None;
                return;
            }

            _tbPPD.Text = hotfolder.PPDFile;
        }

        /// <summary>
        /// Fills every field from the given hotfolder. Call it with a non-null hotfolder, since
        /// each property is read without a check.
        /// </summary>
        public void RefreshControls(IHotfolder hotfolder)
        {
            _name.Text = hotfolder.Name;
            _path.Text = hotfolder.Path;
            _hotfolderType.Text = GetHotfolderType(hotfolder.HotfolderType);
            _ruleSet.Text = GetRulesetById(hotfolder.RulesetForSmartHotfolder);
            InitDepthControls(hotfolder);
            _cbIgnoreCreationTime.Checked = hotfolder.IgnoreCreationTime;
            _cbIgnoreModifiedTime.Checked = hotfolder.IgnoreModificationTime;
            _numericWaitBeforeProcessing.Value = hotfolder.WaitBeforeProcessing;
            _cbWinNTPrinter.Checked = hotfolder.UseNTPrinter;
            // The spooler name and PPD boxes sit inside this panel, so they are usable only when
            // the hotfolder uses an NT printer.
            _SpoolerPanel.Enabled = hotfolder.UseNTPrinter;

            // This step also writes to the hotfolder passed in. Example: Name "Scans",
            // UseNTPrinter true and NTSpooler "" show "Scans" and set hotfolder.NTSpooler to
            // "Scans". With UseNTPrinter false, an empty NTSpooler stays empty.
            if (_cbWinNTPrinter.Checked && string.IsNullOrEmpty(hotfolder.NTSpooler))
            {
                _spoolerName.Text = hotfolder.Name;
                hotfolder.NTSpooler = _spoolerName.Text;
            }
            else
            {
                _spoolerName.Text = hotfolder.NTSpooler;
            }

            InitPPD(hotfolder);
        }

        private string GetHotfolderType(HotfolderType hotfolderType)
        {
            string localizedHotfolderType = string.Empty;
            // Regular, SmartHotfolder and Automation each map to their own localized text; any
            // other value returns an empty string.
            if (hotfolderType == HotfolderType.Regular)
            {
                localizedHotfolderType = Resources.InputSettingsHFControl_HotfolderTypeRegular;
            }
            else if (hotfolderType == HotfolderType.SmartHotfolder)
            {
                localizedHotfolderType = Resources.InputSettingsHFControl_HotfolderTypeSmartHotfolder;
            }
            else if (hotfolderType == HotfolderType.Automation)
            {
                localizedHotfolderType = Resources.InputSettingsHFControl_HotfolderTypeAutomation;
            }

            return localizedHotfolderType;
        }

        /// <summary>
        /// Each Highlight method sets only the back colour of one field and changes no value.
        /// SetReadOnly, which resets some of these colours to white, runs only in the constructor,
        /// so a colour set here stays until the next call.
        /// </summary>
        public void HighlightName(Color color)
        {
            _name.BackColor = color;
        }

        public void HighlightPath(Color color)
        {
            _path.BackColor = color;
        }

        public void HighlightHotfolderType(Color color)
        {
            _hotfolderType.BackColor = color;
        }

        public void HighlightRulesetForSmartHotfolder(Color color)
        {
            _ruleSet.BackColor = color;
        }

        public void HighlightSearchSubfolderCheckbox(Color color)
        {
            _cbSearchSubfolder.BackColor = color;
        }

        public void HighlightDepthType(Color color)
        {
            _tbDepth.BackColor = color;
        }

        public void HighlightDepth(Color color)
        {
            _numericDepth.BackColor = color;
        }

        public void HighlightIgnoreCreationTimeCheckbox(Color color)
        {
            _cbIgnoreCreationTime.BackColor = color;
        }

        public void HighlightIgnoreModifiedTimeCheckbox(Color color)
        {
            _cbIgnoreModifiedTime.BackColor = color;
        }

        public void HighlightWaitBeforeProcessing(Color color)
        {
            _numericWaitBeforeProcessing.BackColor = color;
        }

        public void HighlightWinNTPrinterCheckbox(Color color)
        {
            _cbWinNTPrinter.BackColor = color;
        }

        public void HighlightSpoolerName(Color color)
        {
            _spoolerName.BackColor = color;
        }

        public void HighlightPPD(Color color)
        {
            _tbPPD.BackColor = color;
        }

        private string RestorePPDFile(IHotfolder hotfolder)
        {
            string localizedPPDFile = Resources.None;
            if (!string.IsNullOrEmpty(hotfolder.PPDFile))
            {
                localizedPPDFile = hotfolder.PPDFile;
            }

            return localizedPPDFile;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks F1 as handled, so it is not passed on to the parent. Every
            // other key goes to the base handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
