using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Util.Interfaces;
using BasicTools.Logging;
using BasicTools.Help;
using System.Drawing;
using QUARORIO.CP.Properties;
using System.IO;
using QUARORIO.CP.CaliContainers;
using System.Collections;
using QUARORIO.Controls;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
    [QUARORIOContextHelp("65")]
    public partial class QuarorioCaliContainerMeasurementCtrl : UserControl
    {
        #region Variables

        private const string ID_STR = "ID";
        private const string FILTER_ID_STR = "SoftwareFilterName";
        private const string INDEX_STR = "Index";
        private const string FILTER_INDEX_STR = "FilterIndex";
        private const string DISPLAY_TEXT_STR = "DisplayText";
        private const string FILTER_DISPLAY_TEXT_STR = "DisplayFilterText";
        private const string ADD_MEASUREMENT = "CalibrationDialog.Measurement.Add";
        private const string DELETE_MEASUREMENT = "CalibrationDialog.Measurement.Delete";

        private Boolean _isNewCaliContainer = true;
        

        /// <summary>
        /// Holds the controller of the dialog hosting this control
        /// </summary>
        private ICaliContainerDialog _controller;

        /// <summary>
        /// Holds a reference to the CaliContainer that is the selected one in the mainview
        /// </summary>
        private CaliContainer _caliContainer;

        private CaliContainer _importedCaliContainer;

        /// <summary>
        /// The list which contains the CaliDetails, this is the DataSource for the DataGridView
        /// </summary>
        private DataGridViewList<CaliDetailsHelper> _caliDetails = new DataGridViewList<CaliDetailsHelper>();

        private DataGridViewList<CaliDetailsHelper> _importedCaliDetails = new DataGridViewList<CaliDetailsHelper>();

        /// <summary>
        /// Flag indicating the read only state of the dialog controls
        /// depends on the query access level
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Holds the source for the filter combo in the list
        /// </summary>
        private ArrayList _deviceComboSource = new ArrayList();

        /// <summary>
        /// Holds the source for the software filter combo in the list
        /// </summary>
        private ArrayList _swFilterComboSource = new ArrayList();

        /// <summary>
        /// Holds the source for the hardware UV filter combo in the list
        /// </summary>
        private ArrayList _hwFilterComboSource = new ArrayList();

        /// <summary>
        /// Holds the source for the filter(measure modes) combo in the list
        /// </summary>
        private ArrayList _allFilterMeasureModesCS = new ArrayList();

        /// <summary>
        /// Profile info interface
        /// </summary>
        private ProfileCOMInfo _profileInfo;

        private OpenFileCell _findFileCell;
        private OpenFileCell _findFileGamutCell;
        private CaliDetailsHelper.CompareCaliesByNames _caliesComparerByName = new CaliDetailsHelper.CompareCaliesByNames();
        private ICPSystem _cpSystem;
        #endregion
        public CaliContainer CaliContainer
        {
            get { return _caliContainer; }

            set
            {
                _caliContainer = value;
            }
        }

        public DataGridViewList<CaliDetailsHelper> CaliDetails
        {
            get { return _caliDetails; }
        }

        public ArrayList DeviceComboSource
        {
            get { return _deviceComboSource; }
        }
        
        #region Init and CleanUp

        /// <summary>
        /// Constructor
        /// </summary>
        public QuarorioCaliContainerMeasurementCtrl()
        {
            InitializeComponent();

            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.TabBorderColor);
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderSelectedColor);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.Window);

            _dataGridViewMeasurement.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.TextBoxDisabledBackground);
            _dataGridViewImportedMeasurement.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.TextBoxDisabledBackground);
        }

        ~QuarorioCaliContainerMeasurementCtrl()
        {
            CleanUp();
        }

        /// <summary>
        /// Initialisation Method
        /// </summary>
        /// <param name="caliContainer">Cali Container that is selected</param>
        public void Init(CaliContainer caliContainer, CaliContainer importedCaliContainer, Boolean isNewCaliContainer, ICaliContainerDialog controller)
        {
            _controller = controller;

            _caliContainer = caliContainer;
            _importedCaliContainer = importedCaliContainer;

            _readOnly = _controller.DialogAccessLvl == DialogAccessLevel.ReadOnly;

            _isNewCaliContainer = isNewCaliContainer;

            _cpSystem = _controller.CPSystem;

            InitFilterComboSources();

            // Without a current container there is no grid binding, no change subscriptions and no
            // gamut button setup. Only the imported view, if any, is built.
            if(_caliContainer != null)
            {
                if(WrapperFactorySingleton.Factory != null)
                    _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

                InitMeasurementCombo();
                InitCaliDetailsArray();
                InitGrid();

                _dataGridViewMeasurement.ReadOnly = _readOnly;
                _caliContainer.CaliContainerChangedEvent += _caliContainer_CaliContainerChangedEvent;
                _caliDetails.ListChangedEx += _caliDetails_ListChanged;

                Image image = QUARORIO.CPTools.Controls.Properties.Resources.GamutViewerImage19x19;

                // If the gamut viewer path is missing or the file is gone, the button column shows
                // the disabled image and the click handler is detached. The button then does
                // nothing for the life of this control.
                if (string.IsNullOrEmpty(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath) ||
                    !File.Exists(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath))
                {
                    image = QUARORIO.CPTools.Controls.Properties.Resources.GamutViewerImage19x19_Disabled;
                    this._dataGridViewMeasurement.CellContentClick -= new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridViewMeasurement_CellContentClick);
                }

                foreach (DataGridViewColumn column in _dataGridViewMeasurement.Columns)
                {
                    if (column is DataGridViewImageColumn)
                    {
                        (column as DataGridViewImageColumn).Image = image;
                    }
                }
            }

            if(_importedCaliContainer != null)
            {
                // This second call appends devices to the combo source again when both containers
                // are present (see InitMeasurementCombo).
                InitMeasurementCombo();
                InitImportedCaliDetailsArray();
                InitImportedGrid();

                // Comparison mode: both grids become read-only, even when the dialog access level
                // would allow edits.
                _dataGridViewMeasurement.ReadOnly = true;
                _dataGridViewImportedMeasurement.ReadOnly = true;

                foreach (DataGridViewColumn column in _dataGridViewImportedMeasurement.Columns)
                {
                    if (column is DataGridViewComboBoxColumn)
                    {
                        (column as DataGridViewComboBoxColumn).FlatStyle = FlatStyle.Flat;
                    }
                }

                // Differences can only be highlighted when there is a current container to compare
                // with. Otherwise the left (existing) column is removed from the layout.
                if (_caliContainer != null)
                {
                    VisualizeDifferences();
                }
                else
                {
                    RemoveExistingDataControls();
                }

            }
            else
            {
                RemoveImportedDataControls();
            }


            // Menu registration happens in every mode. Enabled states still come from _readOnly
            // through AddUpdate and DeleteUpdate.
            RegisterForUpdateUI();
            RegisterForExecuteCommand();
        }

        private void RegisterForUpdateUI()
        {
            _controller.MenuController.RegisterForUpdateUI(ADD_MEASUREMENT, AddUpdate);
            _controller.MenuController.RegisterForUpdateUI(DELETE_MEASUREMENT, DeleteUpdate);
        }

        private void RegisterForExecuteCommand()
        {
            _controller.MenuController.RegisterForExecuteCommand(ADD_MEASUREMENT, Add_Click);
            _controller.MenuController.RegisterForExecuteCommand(DELETE_MEASUREMENT, Delete_Click);
        }

        private void CleanUp()
        {
            try
            {
                // This also runs from the finalizer and from Dispose, and may run twice. With a
                // null container it throws at once and the exception is logged, so the remaining
                // unbinding steps are skipped.
                _caliContainer.CaliContainerChangedEvent -= _caliContainer_CaliContainerChangedEvent;
                _caliDetails.ListChangedEx -= _caliDetails_ListChanged;

                if (_columnMeasurementDevice != null)
                    _columnMeasurementDevice.DataSource = null;

                if (_columnSWFilter != null)
                    _columnSWFilter.DataSource = null;

                if (_dataGridViewMeasurement != null)
                    (_dataGridViewMeasurement.DataSource as DataGridViewList<CaliDetailsHelper>).Clear();

                if (_columnImportedMeasurementDevice != null)
                    _columnImportedMeasurementDevice.DataSource = null;

                if (_columnImportedSWFilter != null)
                    _columnImportedSWFilter.DataSource = null;

                if (_dataGridViewImportedMeasurement != null)
                    _dataGridViewImportedMeasurement.DataSource = null;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Initialize the Calibration Details from CaliContainer.Details
        /// </summary>
        private void InitCaliDetailsArray()
        {
            CaliContainerDetail[] details = _caliContainer.Details;

            for (int i = 0; i < details.Length; ++i)
            {
                // Details whose device and UV combination has no combo entry, such as removed or
                // obsolete devices, are skipped. They stay in the container but are not shown.
                int ID = Find(details[i].Measurement.DeviceType, details[i].Measurement.UVFilter, details[i].Measurement.SoftwareFilter);

                if (ID != -1)
                {
                    string deviceName = GetMeasurmentDeviceTypeNameByIndex(ID);
                    CaliDetailsHelper caliDetailsHelper;

                    // An empty filter is shown as "-" so that it matches the "no filter" combo
                    // item. The imported list keeps the raw value instead, and that matters to the
                    // comparison in VisualizeDifferences.
                    caliDetailsHelper = new CaliDetailsHelper(ID, details[i].InitialCalibration, details[i].GamutFile, deviceName, 
                                                    string.IsNullOrEmpty(details[i].Measurement.SoftwareFilter) ? "-" : details[i].Measurement.SoftwareFilter);
                    // Tag links this grid row to its container detail id. Remove and update look
                    // the detail up by this id.
                    caliDetailsHelper.Tag = details[i].ID;
                    _caliDetails.Add(caliDetailsHelper);
                }
            }

            // Both lists are sorted with the same comparer so the two grids line up row by row.
            _caliDetails.Sort(_caliesComparerByName);
        }

        private void InitImportedCaliDetailsArray()
        {
            CaliContainerDetail[] details = _importedCaliContainer.Details;

            for (int i = 0; i < details.Length; ++i)
            {
                int ID = Find(details[i].Measurement.DeviceType, details[i].Measurement.UVFilter, details[i].Measurement.SoftwareFilter);

                if (ID != -1)
                {
                    string deviceName = GetMeasurmentDeviceTypeNameByIndex(ID);
                    CaliDetailsHelper caliDetailsHelper = new CaliDetailsHelper(ID, details[i].InitialCalibration, details[i].GamutFile,
                                                    deviceName, details[i].Measurement.SoftwareFilter);
                    caliDetailsHelper.Tag = details[i].ID;
                    _importedCaliDetails.Add(caliDetailsHelper);
                }
            }

            _importedCaliDetails.Sort(_caliesComparerByName);
        }

        private void InitFilterComboSources()
        {
            _hwFilterComboSource.Clear();
            _hwFilterComboSource.Add(new FilterGridItem(0, "-"));

            _swFilterComboSource.Clear();
            _swFilterComboSource.Add(new FilterGridItem(0, "M0"));
            _swFilterComboSource.Add(new FilterGridItem(1, "M1"));
            _swFilterComboSource.Add(new FilterGridItem(2, "M2"));

            _allFilterMeasureModesCS.Clear();
            _allFilterMeasureModesCS.Add(new FilterGridItem(0, "-"));
            _allFilterMeasureModesCS.Add(new FilterGridItem(1, "M0"));
            _allFilterMeasureModesCS.Add(new FilterGridItem(2, "M1"));
            _allFilterMeasureModesCS.Add(new FilterGridItem(3, "M2"));
        }

        /// <summary>
        /// Initialize the measurement combo with the string from the measurement device enum.
        /// </summary>
        private void InitMeasurementCombo()
        {
            Type type = typeof(MeasurementDeviceType);
            Array array = Enum.GetValues(type);
            // Init calls this once for the current container and again for the imported one, with
            // no Clear in between. If both are present, the list holds every device twice, with
            // indices continuing upward.
            Int32 counter = 0;

            if (array == null || array.Length == 0)
                return;
            
            for (int i = 0; i < array.Length; i++)
            {
                MeasurementDeviceType mdt = (MeasurementDeviceType)array.GetValue(i);
                
                //Do not add 'SendToRIP' device. It is not supported anymore.
                if (mdt == MeasurementDeviceType.SendToRIP)
                    continue;
                
                //Check forObsolete atribute
                if (type.GetMember(mdt.ToString())[0].IsDefined(typeof(ObsoleteAttribute), false))
                    continue;

                // For Calibration Containers pure SCRs (combinations of multiple layers) are not allowed
                if (mdt == MeasurementDeviceType.PureSCR)
                    continue;

                // Index equals the position in this list because counter starts at 0 and increases
                // once per item added. Find and the ListChanged handler rely on that.
                _deviceComboSource.Add(new MeasurementGridItem(counter++, mdt, false));
                
                //If device supports both - software and hardware filters - a second item for the same device but with hardware filter 
                //should be added
                if (_cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(mdt) == false)
                {
                    _deviceComboSource.Add(new MeasurementGridItem(counter++, mdt, true));
                }
            }
        }

        /// <summary>
        /// Initialize the Grid with anything that has to be done. Setting the datasource and the columns.
        /// </summary>
        private void InitGrid()
        {
            _dataGridViewMeasurement.AutoGenerateColumns = false;
            _dataGridViewMeasurement.DataSource = _caliDetails;

            _columnInitialCalibration.OpenFileFilter = Localized.Resources.Properties.Resources.Dialogs_CaliContainer_MX3AndMXCFilter;
            string caliPath = String.Empty;
            PathType resultType = PathType.Absolute;
            // caliPath is reused as the output for both columns. Both file dialogs therefore start
            // in the default calibration profiles folder.
            _cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_Calibration_Profiles_Path, ref caliPath, ref resultType);
            _columnInitialCalibration.DefaultPathForOpenFileDlg = caliPath;
            _findFileCell = new OpenFileCell();
            _columnInitialCalibration.CellTemplate = _findFileCell;

            _columnGamutFile.OpenFileFilter = Localized.Resources.Properties.Resources.Dialogs_CaliContainer_GamutFilter;
            _cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_Calibration_Profiles_Path, ref caliPath, ref resultType);
            _columnGamutFile.DefaultPathForOpenFileDlg = caliPath;
            _findFileGamutCell = new OpenFileCell();
            _columnGamutFile.CellTemplate = _findFileGamutCell;
            
            // Set up measurement column
            _columnMeasurementDevice.DataPropertyName = ID_STR;
            _columnMeasurementDevice.DataSource = _deviceComboSource;
            _columnMeasurementDevice.ValueMember = INDEX_STR;
            _columnMeasurementDevice.DisplayMember = DISPLAY_TEXT_STR;

            _columnSWFilter.DataPropertyName = FILTER_ID_STR; //This way the software filter name is used at saving
            // The hardware filter list is only the column-wide default. RowEnter replaces each
            // cell's source to fit the row's device.
            _columnSWFilter.DataSource = _hwFilterComboSource;
            _columnSWFilter.ValueMember = FILTER_INDEX_STR;
            _columnSWFilter.DisplayMember = FILTER_DISPLAY_TEXT_STR;
        }

        private void InitImportedGrid()
        {
            _dataGridViewImportedMeasurement.AutoGenerateColumns = false;
            _dataGridViewImportedMeasurement.DataSource = _importedCaliDetails;

            // Set up measurement column
            _columnImportedMeasurementDevice.DataPropertyName = ID_STR;
            _columnImportedMeasurementDevice.DataSource = _deviceComboSource;
            _columnImportedMeasurementDevice.ValueMember = INDEX_STR;
            _columnImportedMeasurementDevice.DisplayMember = DISPLAY_TEXT_STR;

            _columnImportedSWFilter.DataPropertyName = FILTER_ID_STR; //This way the software filter name is used at saving
            _columnImportedSWFilter.DataSource = _hwFilterComboSource;
            _columnImportedSWFilter.ValueMember = FILTER_INDEX_STR;
            _columnImportedSWFilter.DisplayMember = FILTER_DISPLAY_TEXT_STR;

        }
               
        /// <summary>
        /// is tested if the profile is an MXProfile and an OutputProfile. If this is the case it
        /// returns true, else false.
        /// </summary>
        protected Boolean IccCheckType(string profile)
        {
            // An empty profile returns false and is not treated as an error.
            if (String.IsNullOrEmpty(profile)) //An empty profie is allowed, because after a project is created this is the case.
                return false;

            if (_profileInfo.GetProfileInfo(profile) == false)
                return false;

            // The license check flag is set after GetProfileInfo has already run, so it has no
            // effect on that call.
            _profileInfo.OutParams.MakeProfileLicCheck = false;

            if (!_profileInfo.OutParams.IsValid)
                return false;

            //First test if it is an output profile, if not then no use in doing the other test
            if (_profileInfo.OutParams.TypeOfProfile != ProfileType.Output)
                return false;

            // Check whether an Mx3ext (this is also true for Mx4ext... and MxC) or Mxfname is present
            if (!_profileInfo.OutParams.MxInfo.IsMx3Ext && !_profileInfo.OutParams.MxInfo.IsMx4Ext && !_profileInfo.OutParams.MxInfo.IsMxCExt)
                return false;

            return true;
        }

        /// <summary>
        /// Method to find out the index of the combination of measurement and uv filter in the
        /// ArrayList.
        /// </summary>
        /// <param name="deviceType">the type of measurement device</param>
        /// <param name="uvFilter">the uv filter state</param>
        /// <param name="softwareFilter">name of the filter used for measurement</param>
        /// <returns>-1 when not found else the index</returns>
        private int Find(MeasurementDeviceType deviceType, bool uvFilter, string softwareFilter)
        {
            // The softwareFilter argument does not affect the match. Only the device and the UV
            // flag choose the entry, and the first match in list order wins.
            int counter = 0;
            foreach (MeasurementGridItem deviceItem in _deviceComboSource)
            {
                if (deviceItem.Device == deviceType && deviceItem.UV == uvFilter)
                {
                    return deviceItem.Index;
                }
                counter++;
            }
            return -1;
        }

        /// <summary>
        /// Method to get the name of the combination of Measurement and uv filter
        /// </summary>
        /// <param name="index">the index of the combination</param>
        /// <returns>the name of the combination</returns>
        private string GetMeasurmentDeviceTypeNameByIndex(int index)
        {
            foreach (MeasurementGridItem deviceItem in _deviceComboSource)
            {
                if (deviceItem.Index == index)
                {
                    return deviceItem.DisplayText;
                }
            }
            // An unknown index yields an empty name rather than an error.
            return string.Empty;
        }

        private void RemoveExistingDataControls()
        {
            List<Control> leftColumnControls = new List<Control>();

            // Controls are collected first and removed afterwards, because removing them inside
            // the enumeration would change the collection being iterated.
            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 0)
                    leftColumnControls.Add(control);
            }

            foreach (Control control in leftColumnControls)
            {
                _tableLayoutPanelMain.Controls.Remove(control);
            }

            // Column 1 is the spacer between the two halves. After it is removed, the imported
            // controls in column 2 are moved to column 0, so the control ends up with one column.
            // Under Mono the panel gets no styles from its resources.
            if (_tableLayoutPanelMain.ColumnStyles.Count > 1)
                _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 2)
                    _tableLayoutPanelMain.SetColumn(control, 0);
            }

            _tableLayoutPanelMain.ColumnCount = 1;
        }

        private void RemoveImportedDataControls()
        {
            List<Control> rightColumnControls = new List<Control>();

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 2)
                    rightColumnControls.Add(control);
            }

            foreach (Control control in rightColumnControls)
            {
                _tableLayoutPanelMain.Controls.Remove(control);
            }

            // Removing the imported side also drops the header row. Controls in row 0 are taken
            // out, and every other control moves up one row.
            _tableLayoutPanelMain.ColumnCount = 1;

            Control removableControl = null;

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetRow(control) > 0)
                    _tableLayoutPanelMain.SetRow(control, _tableLayoutPanelMain.GetRow(control) - 1);
                else
                    removableControl = control;
            }

            // Only the last row-0 control found is removed. With the imported label already gone,
            // that is the existing-data label.
            if (removableControl != null)
            {
                _tableLayoutPanelMain.Controls.Remove(removableControl);
                // Under Mono the panel gets no styles from its resources.
                if (_tableLayoutPanelMain.RowStyles.Count > 0)
                    _tableLayoutPanelMain.RowStyles.RemoveAt(0);
                _tableLayoutPanelMain.RowCount = _tableLayoutPanelMain.RowCount - 1;
            }

        }

        private void VisualizeDifferences()
        {
            bool allAreTheSame = true;

            foreach (DataGridViewColumn column in _dataGridViewMeasurement.Columns)
            {
                if (column is DataGridViewComboBoxColumn)
                {
                    (column as DataGridViewComboBoxColumn).FlatStyle = FlatStyle.Flat;
                }
            }

            try
            {
                // A count mismatch already means the lists differ. When counts are equal, each
                // current row must have an equal imported row. The comparison does not check
                // one-to-one pairing, so duplicates can hide a difference.
                if (_caliDetails.Count == _importedCaliDetails.Count)
                {
                    foreach (CaliDetailsHelper caliDetails in _caliDetails)
                    {
                        bool itemExists = false;
                        foreach (CaliDetailsHelper importedCaliDetails in _importedCaliDetails)
                        {
                            if (CaliDetailsHelper.AreSame(caliDetails, importedCaliDetails))
                            {
                                itemExists = true;
                                break;
                            }
                            else
                                continue;
                        }
                        if (!itemExists)
                        {
                            allAreTheSame = false;
                            break;
                        }
                    }
                }
                else
                {
                    allAreTheSame = false;
                }
            }
            catch(Exception ex)
            {
                Logging.LogException(ex);
            }

            // Differences are shown only as a yellow background on the whole imported grid, not
            // per row.
            if (!allAreTheSame)
                _dataGridViewImportedMeasurement.RowsDefaultCellStyle.BackColor = Color.LightYellow;

        }
        #endregion Init and Cleanup

        #region Eventhandling

        /// <summary>
        /// The ParamsChanged will be called when something about the messaurement detail has changed
        /// </summary>
        public event EventHandler ParamsChanged;
        /// <summary>
        /// Listeners are notified first, then the menu buttons are refreshed so the host controller
        /// is up to date.
        /// </summary>
        private void OnParamsChanged(object sender)
        {
            //Raise an Event
            if (ParamsChanged != null)
            {
                ParamsChanged(sender, new EventArgs());
            }
            //we call this because we need the controller of the mainform to be setted
            //and be shure first the event is raised, we d'ont know who is the sender
            SetButtons();
        }

        private delegate void SetButtonsDelegate();

        /// <summary>
        /// This Method will be called from the Add/Delete functions - sets the Add/Remove button based on the current 
        /// CaliContainer and CaliDetails it displays.
        /// </summary>
        private void SetButtons()
        {
            // Make sure that we are on the UI thread
            if (_dataGridViewMeasurement.InvokeRequired)
            {
                BeginInvoke(new SetButtonsDelegate(SetButtons));
                return;
            }
            _controller.MenuController.UpdateUI(ADD_MEASUREMENT, new UpdateUIStruct(true, false, string.Empty));
            _controller.MenuController.UpdateUI(DELETE_MEASUREMENT, new UpdateUIStruct(true, false, string.Empty));
        }

        private void AddUpdate(UpdateUIStruct uiStruct)
        {
            uiStruct.Enabled = !_readOnly;
        }

        private void DeleteUpdate(UpdateUIStruct uiStruct)
        {
            // Delete needs a current row, because Delete_Click removes at CurrentRow.Index without
            // any check.
            uiStruct.Enabled = !_readOnly &&
                                _dataGridViewMeasurement.CurrentRow != null && 
                                _dataGridViewMeasurement.CurrentRow.Index != -1;
        }

        /// <summary>
        /// CaliContainer changed event will be fired when something changes in the selected
        /// Calibration Container
        /// </summary>
        /// <param name="sender">the calicontainer</param>
        /// <param name="e">empty args</param>
        private void _caliContainer_CaliContainerChangedEvent(Object sender, EventArgs e)
        {
            OnParamsChanged(sender);
        }

        /// <summary>
        /// CaliDetails ListChanged event will be fired when something gets inserted, changed, removed in the
        /// CaliDetails List. This is the only way to get notification such a change
        /// 1. When the Add Command is execute this will add a new element to the details list
        /// 2. when delete command is executed this will remove an element in the details list
        /// 3. This method gets executed when in of the two things above is called. This because of the
        /// BindingList this list is, due to it it generates ListChanged events
        /// </summary>
        /// <param name="sender">the details list</param>
        /// <param name="e">event args</param>
        private void _caliDetails_ListChanged(object sender, ListChangedEventArgsEx e)
        {
            //There can be different kind of ListChanged Events
            // if i use de add button it calls this method 2 times each time with an diferent ListChanged tipe of event.
            // if i use de remove button it calls this method 1 times with an same event ListChanged tipe of event
            // if i delete an Item of de dataGridView it calls this method 1 times with an same event ListChanged tipe of event

            // first instance add button
            // this is the first time the ListChanged generates, here we d'ont know what is the CaliContainerDetail.
                // but we know all changes about this CalibrationDetails
            // Calibration Detail                           = e.Tag
                // init info CalibrationDetail              = e.Tag.Tag
                // new effective info CalibrationDetail     = e.NewIndex

            // second time
            // now we have the CaliContainerDetail.
                // and also a CaliDetails and CaliContainerDetail don't share same Id's
                // caliContainerDetail.Id gets assigned to caliDetails.Tag

            // third time
            // generates second ListChange becuase Tag property has been set by previos change.
            // edit TAG because some of it's properties has also been updated in CaliContainer

            //-------------------
                //Delete button: this is why it only generates one ListChanged event. The controller is in charge to both
                //delete the detail from the caliDetails and the caliContainer
            //------
            // First instance delete button
            // this is the first time the ListChanged generates, here we d'ont know the changes that will happend
                // in CaliContainer because initialy we don't have enought  info

            // Calibration Detail = e.Tag
            // init info CalibrationDetail  = e.Tag.Tag
            // new effective info CalibrationDetail = e.NewIndex

            if (e == null || e.Tag == null) return;

            CaliDetailsHelper caliDetailsHelper = (CaliDetailsHelper)e.Tag;
            
            // ID is used directly as a position in _deviceComboSource. This relies on
            // InitMeasurementCombo numbering items 0, 1, 2… in insertion order, so each Index
            // equals its list position. Reordering or filtering that list breaks this lookup.
            MeasurementGridItem deviceItem = (MeasurementGridItem)_deviceComboSource[caliDetailsHelper.ID];

            if (!string.IsNullOrEmpty(caliDetailsHelper.SoftwareFilter))
            {
                int tempIndex = 0;

                // A numeric SoftwareFilter is a combo index that the grid wrote back, not a filter
                // name. It is turned into the item's Filter text here before the helper is copied
                // into the container. A non-numeric value is already a name and is left as is.
                if (int.TryParse(caliDetailsHelper.SoftwareFilter, out tempIndex))
                {
                    FilterGridItem item = null;

                    // The index must be resolved against the same list that RowEnter and
                    // ComboBoxDevice_SelectedIndexChanged assigned to the filter cell for this
                    // device. Otherwise the same number maps to a different mode.
                    if (deviceItem.Device != MeasurementDeviceType.M12Pro_Custom)
                    {
                        item = _cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(deviceItem.Device) ? (FilterGridItem)_swFilterComboSource[int.Parse(caliDetailsHelper.SoftwareFilter)]
                                                                                                : (FilterGridItem)_hwFilterComboSource[int.Parse(caliDetailsHelper.SoftwareFilter)];
                    }
                    else
                    {
                        // The custom device uses the combined list, where 0 is "-" and M0..M2 sit
                        // at 1..3. Index 1 here means M0, but in _swFilterComboSource index 1
                        // means M1.
                        item = (FilterGridItem)_allFilterMeasureModesCS[int.Parse(caliDetailsHelper.SoftwareFilter)];
                    }

                    caliDetailsHelper.SoftwareFilter = item.Filter;
                }
            }

            caliDetailsHelper.MeasurementDeviceTypeName = GetMeasurmentDeviceTypeNameByIndex(caliDetailsHelper.ID);

            // since CaliContainerDetails(caliContainer) and CaliDetails(caliDetailsHelper) don't share the same properties about the calibration
            // we need to asure the CaliContainerDetails has all history : it copies in 1by1 basis the changes of the CaliDetails (caliDetailsHelper)
            // caliDetailsHelper ----------> CaliContainerDetails
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // changes are reflected at once in caliContainer
                _caliContainer.RemoveDetail((Guid)caliDetailsHelper.Tag);

                if (Parent is QuarorioNewCaliContainerDialog)
                    ((QuarorioNewCaliContainerDialog)Parent).DetailsChanged = true;
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // changes are reflected at once in caliContainer
                caliDetailsHelper.Tag = _caliContainer.AddDetail(deviceItem.Device, deviceItem.UV, caliDetailsHelper.InitialCalibration,
                                                                        caliDetailsHelper.GamutFile, caliDetailsHelper.SoftwareFilter);

                if (Parent is QuarorioNewCaliContainerDialog)
                    ((QuarorioNewCaliContainerDialog)Parent).DetailsChanged = true;
            }
            else
            {
                // for EVERY change we make in DataGridView the caliDetailsHelper is parsed again with the changes made (header and row values)
                // update event is called, changes are reflected at once in caliContainer
                _caliContainer.UpdateDetail((Guid)caliDetailsHelper.Tag, deviceItem.Device, deviceItem.UV, caliDetailsHelper.InitialCalibration,
                                         caliDetailsHelper.GamutFile, caliDetailsHelper.SoftwareFilterName.Equals("-") ? String.Empty 
                                         : caliDetailsHelper.SoftwareFilterName);

                OnParamsChanged(sender);
            }
        }
        #endregion Eventhandling

        #region Command Button Event method

        /// <summary>
        /// Event method for the add button
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            //first instance
            _caliDetails.Add(new CaliDetailsHelper(0, string.Empty, string.Empty, string.Empty, "-"));

            // we d'ont fire a changedEvent, we let CaliContainer fire the event due to changes (if we fire it the cpl is parsed twice, need last OnParamsChanged)
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Event method for the delete button
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            //first instance
            _caliDetails.RemoveAt(_dataGridViewMeasurement.CurrentRow.Index);

            // we d'ont fire a changedEvent, we let CaliContainer fire the event due to changes (if we fire it the cpl is parsed twice, need last OnParamsChanged)
            OnParamsChanged(sender);
        }
        #endregion Command Buttons
        
        #region Gridview and Combo

        private void dgvMeasurement_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Grid binding errors are suppressed, for example a stored filter value that is
            // missing from the cell's current combo source.
            e.Cancel = true;
        }

        private void _dataGridViewImportedMeasurement_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Event fired when the editor controll is shown for a cell. It's fired when the combo changes
        /// because there is no event for the combo itself when the DataSource changes, what is does
        /// if the DataSource is invalid.
        /// </summary>
        private void dgvMeasurement_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            //only interested in the situation that the control is already a combo box
            //(and so the Datasource of the cell already is settled; Mono starts editing while
            //the grid is bound, before the combo holds an item)
            if (!(e.Control is ComboBox) || ((ComboBox)e.Control).SelectedItem == null)
                return;

            ComboBox cboControl = (ComboBox)e.Control;
            // VisibleChanged is attached on every edit and detached when the combo hides. That
            // keeps the handlers below attached for one editing session only.
            cboControl.VisibleChanged += new EventHandler(combo_VisibleChanged);

            // The editing combo is shared across cells, so the handler is chosen by the type of
            // the selected item. Removing it before adding prevents duplicate subscriptions.
            if (cboControl.SelectedItem.GetType() == typeof(MeasurementGridItem))
            {
                cboControl.SelectedIndexChanged -= ComboBoxDevice_SelectedIndexChanged;
                cboControl.SelectedIndexChanged += new EventHandler(ComboBoxDevice_SelectedIndexChanged); 
            }
            else if (cboControl.SelectedItem.GetType() == typeof(FilterGridItem))
            {
                cboControl.SelectedIndexChanged -= ComboBoxFilter_SelectedIndexChanged;
                cboControl.SelectedIndexChanged += new EventHandler(ComboBoxFilter_SelectedIndexChanged); 
            }
        }

        /// <summary>
        /// Event method to see if the combo has become invisible. If that's the case then
        /// we remove the listener else it still needs to be there.
        /// </summary>
        private void combo_VisibleChanged(object sender, EventArgs e)
        {
            ComboBox cboControl = (ComboBox)sender;
            if (cboControl.Visible == false)
            {
                cboControl.SelectedIndexChanged -= ComboBoxDevice_SelectedIndexChanged;
                cboControl.SelectedIndexChanged -= ComboBoxFilter_SelectedIndexChanged;
                cboControl.VisibleChanged -= new EventHandler(combo_VisibleChanged); 
            }
        }

        /// <summary>
        /// Event handler to change the Datasource of the objects further in the row after a new row is selected
        /// </summary>
        private void dgvMeasurement_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxCell cell;
            cell = _dataGridViewMeasurement.Rows[e.RowIndex].Cells[_columnSWFilter.Index] as DataGridViewComboBoxCell;
            // This assumes _caliDetails is in the same order as the rows. A user sort on the
            // Automatic sort columns could break that match.
            MeasurementGridItem deviceItem = (MeasurementGridItem)_deviceComboSource[_caliDetails[e.RowIndex].ID];

            if (deviceItem.Device != MeasurementDeviceType.M12Pro_Custom)
            {
                cell.DataSource = _cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(deviceItem.Device) ? _swFilterComboSource : _hwFilterComboSource;
            }
            else
            {
                cell.DataSource = _allFilterMeasureModesCS;
            }

            // In read-only mode the filter source is still set, but ParamsChanged is not raised.
            if (_readOnly)
                return;
            
            OnParamsChanged(sender);
        }

        private void _dataGridViewImportedMeasurement_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxCell cell;
            // This reads the cell by the main grid's filter column index. It works because both
            // grids have the filter in the same position.
            cell = _dataGridViewImportedMeasurement.Rows[e.RowIndex].Cells[_columnSWFilter.Index] as DataGridViewComboBoxCell;
            MeasurementGridItem deviceItem = (MeasurementGridItem)_deviceComboSource[_importedCaliDetails[e.RowIndex].ID];

            if (deviceItem.Device != MeasurementDeviceType.M12Pro_Custom)
            {
                cell.DataSource = _cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(deviceItem.Device) ? _swFilterComboSource : _hwFilterComboSource;
            }
            else
            {
                cell.DataSource = _allFilterMeasureModesCS;
            }
        }

       /// <summary>
        /// Event handler for the device combo to change all other comboboxes further
        /// in the current row if the device is changed.
        /// </summary>
        private void ComboBoxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Committing right away pushes the new device into the helper before the filter cell
            // is reset.
            _dataGridViewMeasurement.NotifyCurrentCellDirty(true);
            _dataGridViewMeasurement.CommitEdit(DataGridViewDataErrorContexts.Commit);

            MeasurementGridItem deviceItem = (MeasurementGridItem)((ComboBox)sender).SelectedItem;
            DataGridViewComboBoxCell filterCell;
            filterCell = _dataGridViewMeasurement.Rows[_dataGridViewMeasurement.CurrentRow.Index].Cells[_columnSWFilter.Index] as DataGridViewComboBoxCell;

            if (deviceItem.Device != MeasurementDeviceType.M12Pro_Custom)
            {
                filterCell.DataSource = _cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(deviceItem.Device) ? _swFilterComboSource : _hwFilterComboSource;
            }
            else
            {
                filterCell.DataSource = _allFilterMeasureModesCS;
            }
            
            // The filter is reset to the first entry of the new list. That entry is M0 for
            // software filter devices and "-" otherwise.
            filterCell.Value = 0;
        }

        /// <summary>
        /// Event handle for the filter combo to be aware we had a changed commited (finish edting)
        /// </summary>
        private void ComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            _dataGridViewMeasurement.NotifyCurrentCellDirty(true);
            _dataGridViewMeasurement.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        #endregion Gridview and Combo

        #region Help

        /// <summary>
        /// Shows the context help by pressing F1
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        #endregion
        
        /// <summary>
        /// Starts the gamut viewer with the calibration and gamut files of the clicked row.
        /// </summary>
        private void _dataGridViewMeasurement_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 4 is the gamut button. Cells 2 and 3 are the calibration and gamut file
            // columns, so this depends on the column order set in the designer.
            if (e.ColumnIndex == 4)
            {
                string caliName = string.Empty;
                string gamutName = string.Empty;

                if (_dataGridViewMeasurement.Rows[e.RowIndex].Cells[2].Value != null)
                    caliName = _dataGridViewMeasurement.Rows[e.RowIndex].Cells[2].Value.ToString();

                if ( _dataGridViewMeasurement.Rows[e.RowIndex].Cells[3].Value != null)
                    gamutName = _dataGridViewMeasurement.Rows[e.RowIndex].Cells[3].Value.ToString();

                List<string> fileNames = new List<string>();

                if (!string.IsNullOrEmpty(caliName))
                {
                    fileNames.Add(caliName);
                }

                if (!string.IsNullOrEmpty(gamutName))
                {
                    fileNames.Add(gamutName);
                }

                // Only non-empty names are passed, so the list can be empty when neither file is
                // set.
                _cpSystem.GamutViewerSettings.StartGamutViewerApp(fileNames, false);
            }
        }

    }
}
