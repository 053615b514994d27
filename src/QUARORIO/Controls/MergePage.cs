/*
 * Shows the image files that make up the first image of a single selected job element, with a grid
 * of files, a detail panel for the selected row, editable offsets for CT images when line work is
 * present, add and remove buttons, an internal-measurement checkbox and a measurement chart
 * picker. Init stores the dialog controller, and Activate registers the page and a second extender
 * with its GUI updater. Updater calls are marshalled to the UI thread: UpdateData rebuilds the
 * whole page, and the offset extender refreshes only the detail panel. The _sendChange flag is
 * cleared during each refresh so that filling the grid does not write offsets back. Edited offsets
 * flow from the grid rows into the image layout and then to the bundler as a Merge_Offset change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;


using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Printer;
using BasicTools.Help;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ImageTypes;

using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.Registry;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Dialog;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Caching;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Revulytics;

using ImageFct = QUARORIO.CPTypes.Helpers.ImageTool;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CP.CaliContainers;


namespace QUARORIO.Controls
{
	[QUARORIOContextHelp("9")]
    public partial class MergePage : UserControl, IControlExtender, IDialogControlInit<IJobElement>
	{
        /// <summary>
        /// Set by Init. Nearly every member dereferences it, so Activate, DeActivate and the
        /// handlers all need Init to have run first.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;
        
        /// <summary>
        /// Starts false and is cleared around each refresh and in CleanUp. While it is false,
        /// _filesTable_CellValueChanged ignores edits, so values written into the grid by code are
        /// not pushed back to the images.
        /// </summary>
        private bool _sendChange;

        /// <summary>
        /// The update groups this page reports through GroupIDList. The setter throws, so the set
        /// is fixed when the constructor builds it.
        /// </summary>
        private List<UpdateGroup> _groupIDList;
        private Guid _controlID;


        /// <summary>
        /// Holds the FileBaseInfo rows shown by _filesTable. The handlers use a grid row index
        /// directly as an index into this list, so the two must stay in the same order.
        /// </summary>
        private BindingSource _fileList;
        /// <summary>
        /// Computed per refresh by HasLW on the root image. It decides whether CT rows get editable
        /// offsets and whether the detail panel shows a CT/LW offset.
        /// </summary>
        private bool _hasLW;
        //Offset ändern
        private ControlExtender _offsetExtender;

        //Controller API

        public MergePage()
        {
            // InitializeComponent must run first because it creates _filesTable, which receives
            // the binding source below.
            InitializeComponent();
            this._groupIDList = new List<UpdateGroup>();
            this._groupIDList.Add(UpdateGroup.VALUE_ProcessorResolution);
            this._groupIDList.Add(UpdateGroup.EN_AutoRasterRDrives);
            this._groupIDList.Add(UpdateGroup.VALUE_UpdateAcross);
            // A fixed ID that identifies this page to the GUI updater. The offset extender is
            // given the same ID.
            this._controlID = new Guid("{C407D6DE-6F47-4f0e-A45F-EF0516B822CF}");

            // The extender listens only to Merge_Offset. An offset change therefore refreshes just
            // the detail panel instead of rebuilding the grid.
            this._offsetExtender = new ControlExtender(this._controlID);
            this._offsetExtender.GroupIDList.Add(UpdateGroup.Merge_Offset);
            this._offsetExtender.OnUpdateData += new EventHandler<EventArgsControlExtender>(_offsetExtender_OnUpdateData);

            // Setting the item type as DataSource gives the binding source the FileBaseInfo schema
            // while it is still empty.
            _fileList = new BindingSource();
            _fileList.DataSource = typeof(FileBaseInfo);
            _filesTable.FileList = _fileList;
        }

        /// <summary>
        /// Detaches the grid from the binding source and drops its data, and turns off change
        /// forwarding. Dispose calls it before releasing components.
        /// </summary>
        private void CleanUp()
        {
            _sendChange = false;
            _filesTable.FileList = null;            
            if (_fileList != null) _fileList.DataSource = null;
        }

        #region IDialogControlInit<IJobElement> Member

        /// <summary>
        /// A null controller throws. If a controller is already set, DeActivate runs first and logs
        /// out of the old controller's updater, because it reads _dialogController before this line
        /// replaces it.
        /// </summary>
        public void Init(IDialogController<IJobElement> controller)
        {
            if (controller == null) throw new ArgumentNullException();
            if (_dialogController != null)
            {
                DeActivate();
            }

			this._dialogController = controller;
		}

        /// <summary>
        /// Registers both the page and the offset extender, after which UpdateData and
        /// _offsetExtender_OnUpdateData can be called. It also records a usage event for the merge
        /// page.
        /// </summary>
        public void Activate()
        {
            this._dialogController.GUIUpdater.LogIn(this);
            this._dialogController.GUIUpdater.LogIn(this._offsetExtender); 
            
            this._dialogController.CPSystem.Revulytics.TrackEvent(QUARORIO.CP.Revulytics.EventGroup.Jobs, QUARORIO.CP.Revulytics.EventName.MergedPage);
        }

        /// <summary>
        /// Mirrors Activate and unregisters both listeners from the current controller.
        /// </summary>
        public void DeActivate()
        {
            this._dialogController.GUIUpdater.LogOut(this);
            this._dialogController.GUIUpdater.LogOut(this._offsetExtender);
        }

        #endregion
        #region UpdateGUI
		#region IControlExtender Member

        public Guid ControlID
        {
            get { return this._controlID; }
        }
		/// <summary>
		/// The getter returns the live list, so callers can change its contents even though
		/// replacing the list throws.
		/// </summary>
		public List<UpdateGroup> GroupIDList
        {
            get
            {
                return this._groupIDList;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
		public bool UICheckerEnable
        {
            get
            {
                return false;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }		
		#endregion
		#region Event Handling
        /// <summary>
        /// The filter is ignored, so any update rebuilds the whole page. When this is called on the
        /// UI thread, the rebuild runs between the two flag assignments.
        /// </summary>
        public void UpdateData(List<Guid> filter)
		{
            _sendChange = false;            
            RefreshControls(this, new EventArgs());
            _sendChange = true;
        }

        /// <summary>
        /// Runs the same flag bracketing as UpdateData, but refreshes only the detail panel for the
        /// selected row.
        /// </summary>
        private void _offsetExtender_OnUpdateData(object sender, EventArgsControlExtender e)
        {
            _sendChange = false;
            RefreshFileInfos(this, new EventArgs());
            _sendChange = true;
        }

		#endregion
        private void RefreshControls(object sender, EventArgs e)
        {
            // When a cross-thread call is reported, the same handler is posted to the control's
            // thread with the same arguments, and this call returns. The posted call then takes
            // the rebuild path.
            if (InvokeCheck.InvokeRequiredShort(this) == true) {
				BeginInvoke(new EventHandler(RefreshControls), sender, e);
				return;
			}

            RefreshMergePage();
        }

        private void RefreshFileInfos(object sender, EventArgs e)
        {
            int i;
            if (InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new EventHandler(RefreshFileInfos), sender, e);
                return;
            }

            // SelectedRow is -1 when no row is selected. The guard below also covers an empty list
            // and an index beyond the current row count, and in those cases the labels are left as
            // they are.
            i = this._filesTable.SelectedRow;

            if (this._fileList.Count == 0 || i == -1 || this._fileList.Count <= i)
            {
                return;
            }
            FillFileInfos(((FileBaseInfo)_fileList[i]).Image);
        }
		#endregion

		#region Work Methods
        /// <summary>
        /// Always clears first. With no selection or several selected elements, the controls are
        /// disabled and the page stays empty. A missing root image returns with the labels cleared
        /// and the enabled state left unchanged.
        /// </summary>
        private void RefreshMergePage()
        {
            Clear();


            IList<IJobElement> sel = GetSelection();

            if (sel == null || sel.Count > 1)
            {
                EnableControls(false);
                return;
            }

            IImage rootImage = GetRootImageFromFrame(sel[0]);

            if (rootImage == null) return;

            _hasLW = HasLW(rootImage);

            FillTableRec(rootImage);
            EnableControls(true);

            // Setting Checked raises OnAutoMeasureCBChecked only when the value changes, and that
            // handler writes the same value back to the root image.
            this._autoMeasureCB.Checked = rootImage.MeasureInternal;

            //-- Added for retrieving the inserted custom measurement chart options
            IJob curJob = this._dialogController.SelectionProvider.DataRoot as IJob;
            // The printer named by the job decides whether auto-measure can be used. A missing
            // printer or a printer without a measurement device disables the checkbox, which
            // overrides EnableControls(true).
            PrinterBase jobsPrinter = this._dialogController.CPSystem.SystemPools.PrinterPool.GetPrinter(curJob.Printer);

            if (jobsPrinter == null
            ||  jobsPrinter.PrinterInstanceMeasDev == MeasurementDeviceType.None)
            {
                this._autoMeasureCB.Enabled = false;
            }
            else this._autoMeasureCB.Enabled = true;

            // The manufacturer stays empty for any other device type and for a missing printer.
            // GetChartInfoList then matches only charts whose manufacturer string is empty.
            String manufacturer = String.Empty;

            switch (jobsPrinter != null ? jobsPrinter.PrinterInstanceMeasDev : MeasurementDeviceType.None)
            {
                case MeasurementDeviceType.HP:
                    {
                        manufacturer = "HP";
                    }break;
                case MeasurementDeviceType.EPSON:
                    {
                        manufacturer = "Epson";
                    }break;
                case MeasurementDeviceType.EPSON_ILS30:
                    {
                        manufacturer = "Epson_ILS30";
                    }break;
                case MeasurementDeviceType.CANON:
                    {
                        manufacturer = "Canon";
                    }break;
            }

            // The handler is detached while items are added and selected, so filling the combo
            // does not overwrite the image's ChartIDString. It is attached again after the loop.
            this._chartSelectionCB.SelectedIndexChanged -= _chartSelectionCB_SelectedIndexChanged;
            // Index 0 is always "Default". It stays selected when the image has no chart ID or
            // none of the listed charts matches it.
            this._chartSelectionCB.Items.Add(new ComboItem(Guid.Empty, "Default", "Default"));
            this._chartSelectionCB.SelectedIndex = 0;

            foreach (Tuple<String, String> item in GetChartInfoList(manufacturer))
            {
                String chartDisplayName = item.Item1;
                String chartName        = item.Item2;
                this._chartSelectionCB.Items.Add(new ComboItem(Guid.Empty, chartDisplayName, chartName));

                // Count - 1 is the index of the item just added, and a later match replaces an
                // earlier one. For example, with Default, A and B in the list and ChartIDString
                // equal to B's value name, the selected index becomes 2.
                if (!String.IsNullOrEmpty(rootImage.ChartIDString)
                && rootImage.ChartIDString.Equals(chartName))
                {
                    this._chartSelectionCB.SelectedIndex = this._chartSelectionCB.Items.Count - 1;
                }
            }

            this._chartSelectionCB.SelectedIndexChanged += _chartSelectionCB_SelectedIndexChanged;
        }

        /// <summary>
        /// Returns display name and value name pairs for active, non-wedge charts whose
        /// manufacturer matches, ignoring case. For example, a chart "Target" with page number 2
        /// and ID 17 gives "Target_2" and "_chrid_17_".
        /// </summary>
        private List<Tuple<String, String>> GetChartInfoList(String manufacturer)
        {
            List<Tuple<String, String>> chartInfoList = new List<Tuple<string, string>>();

            foreach (ChartDataXMLEntry chart in this._dialogController.CPSystem.SystemPools.ChartsRepository.Charts)
            {
                if (chart.IsActive
                && !chart.IsWedge
                && chart.Manufacturer.Equals(manufacturer, StringComparison.InvariantCultureIgnoreCase))
                {
                    String dName = chart.Name;

                    if (chart.PageNumber > 0)
                    {
                        dName += "_" + chart.PageNumber;
                    }

                    String valName = "_chrid_" + chart.ID.Value + "_";

                    chartInfoList.Add(new Tuple<string, string>(dName, valName));
                }
            }

            // Sorts by display name, ignoring case. The value name travels in the same tuple, so
            // each pair stays together.
            chartInfoList.Sort((x, y) => String.Compare(x.Item1, y.Item1, StringComparison.InvariantCultureIgnoreCase));

            return chartInfoList;
        }

        /// <summary>
        /// Returns true if this image's file type counts as LW or any image descendant's does,
        /// searching depth-first. Non-image children are skipped.
        /// </summary>
        private bool HasLW(IImage image)
        {
            if (ImageFct.IsLW(image.SourceImageDescription.FileTypeEnum)) return true;
            if (image.ReadOnlyChildsList != null && image.ReadOnlyChildsList.Count > 0)
            {
                foreach (IJobElement child in image.ReadOnlyChildsList)
                {
                    if (child is IImage && HasLW(child as IImage)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks up from the file's directory. If any ancestor's attributes equal exactly Hidden |
        /// Directory, only the file name is returned, so a hidden folder that also has other
        /// attributes set does not match. Any exception returns the input unchanged.
        /// </summary>
        private string RetrieveFileName(string inputName)
        {
            string ret = inputName;

            try
            {
                bool CheckForSpace = false;
                FileInfo info = new System.IO.FileInfo(inputName);
                for (DirectoryInfo currentDir = info.Directory; currentDir != null; currentDir = currentDir.Parent)
                {
                    if (currentDir.Attributes == (FileAttributes.Hidden | FileAttributes.Directory))
                    {
                        CheckForSpace = true;
                        break;
                    }
                }
                if (CheckForSpace) ret = info.Name;
            }
            catch (Exception)
            { }
          
            return ret;
        }

        /// <summary>
        /// Fills the detail labels for one image. A null image leaves the labels unchanged.
        /// </summary>
        private void FillFileInfos(IImage image)
        {
            if (image == null) return;

            this._displayCreationTime.Text = string.Format(Resources.DateTimeFormat, image.SourceImageDescription.LastChanged.ToShortDateString(), image.SourceImageDescription.LastChanged.ToShortTimeString());            

            // Uses the same condition that makes a row editable in FillTableRec, so an offset is
            // shown only for CT images in a tree that contains LW.
            if (_hasLW && ImageFct.IsCTImageFormat(image.SourceImageDescription.FileTypeEnum))
            {
                this._displayCTLWOffset.Text = string.Format(Resources.CtlwOffsetWithUnits, Rounder.Round(image.Layout.OffsetX, 2).ToString(), Rounder.Round(image.Layout.OffsetY, 2).ToString(), image.SourceImageDescription.CTOffsetUnit.ToString());                
            }
            else this._displayCTLWOffset.Text = Resources.NoMessage;

            this._displayFileName.Text = RetrieveFileName(image.FilePathName);

            this._displayImageType.Text = QUARORIOLabelAttribute.GetLabelForEnumItem(image.SourceImageDescription.FileTypeEnum);

            // These two checks are complementary. A non-PDF/X image gets the resolution caption
            // and values. A PDF/X image reuses label5 for the PDF/X caption and shows whether an
            // X1/X3 definition is present.
            if (image.SourceImageDescription.FileTypeEnum != FileType.PDFX_RASTER
                && image.SourceImageDescription.FileTypeEnum != FileType.PDFX_VECTOR)
            {
                label5.Text = Resources.FileInfo_Text_Resolution;
                this._displayResolution.Text = String.Format(Resources.ResolutionWithUnits, new Object[] { Rounder.Round(image.SourceImageDescription.ResolutionX, 2).ToString(),
                                                                                                        image.SourceImageDescription.ResolutionUnitX.ToString(),
                                                                                                        Rounder.Round(image.SourceImageDescription.ResolutionY, 2).ToString(),
                                                                                                        image.SourceImageDescription.ResolutionUnitY.ToString() });
            }

            if (image.SourceImageDescription.FileTypeEnum == FileType.PDFX_RASTER
                || image.SourceImageDescription.FileTypeEnum == FileType.PDFX_VECTOR)
            {
                label5.Text = Resources.PdfX;
                if (image.SourceImageDescription.XoneXthreeDefinitionAvailable)
                {
                    this._displayResolution.Text = Resources.X1X3DefAvailableSign;
                }
                else { this._displayResolution.Text = Resources.NoMessage; }
            }

            this._displaySize.Text = String.Format(Resources.WidthHeightUnitsFormat2, new Object[] { Rounder.Round(image.SourceImageDescription.Width, 2).ToString(),
                                                                                                    image.SourceImageDescription.WidthUnit.ToString(),
                                                                                                    Rounder.Round(image.SourceImageDescription.Height, 2).ToString(),
                                                                                                    image.SourceImageDescription.HeightUnit.ToString() });

            // Uses the image's own file length if the file exists. If the image has children, the
            // summed lengths of its existing child image files replace that value rather than add
            // to it. For example, a 500-byte root file with children of 1000 and 3000 bytes gives
            // 4000.
            double fileSizeValue = 0;
            String fileSizeUnitValue;

            if (image != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(((IImage)image).FilePathName)
                        && System.IO.File.Exists(((IImage)image).FilePathName))
                    {
                        FileInfo fp = new FileInfo(((IImage)image).FilePathName);
                        fileSizeValue = fp.Length;
                    }

                    double sizeSum = 0;

                    if (((IImage)image).ReadOnlyChildsList != null && ((IImage)image).ReadOnlyChildsList.Count > 0)
                    {
                        foreach (IJobElement child in ((IChilds)image).ReadOnlyChildsList)
                        {
                            if (child is IImage)
                            {
                                IImage childImage = child as IImage;
                                if (!string.IsNullOrEmpty(((IImage)childImage).FilePathName)
                                    && System.IO.File.Exists(((IImage)childImage).FilePathName))
                                {
                                    FileInfo fp2 = new FileInfo(((IImage)childImage).FilePathName);
                                    sizeSum += fp2.Length;
                                }
                            }
                        }
                        fileSizeValue = sizeSum;
                    }
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(exc.ToString());
                    fileSizeValue = 0;
                }

                //If the file size is zero, get the value from the image description
                if (fileSizeValue == 0)
                {
                    // Used when the file lengths give zero, including after an exception. For
                    // example, 1000 x 800 pixels with 3 channels gives 2,400,000.
                    fileSizeValue = image.SourceImageDescription.XPixel * image.SourceImageDescription.YPixel * image.SourceImageDescription.Channels;
                }
            }

            // Below 1024 the value is shown in bytes, below 1024 * 1024 it is divided by 1024, and
            // otherwise it is divided by 1,048,576. For example, 2,400,000 becomes 2.2888, which
            // rounds to 2.29 with the megabyte unit.
            if (fileSizeValue < 1024)
            {
                fileSizeUnitValue = Resources.ShortByte;
            }
            else if (fileSizeValue >= 1024 && fileSizeValue < (1024 * 1024))
            {
                fileSizeValue = fileSizeValue / 1024;
                fileSizeUnitValue = Resources.ShortKiloByte;
            }
            else
            {
                fileSizeValue = fileSizeValue / (1024 * 1024);
                fileSizeUnitValue = Resources.ShortMegaByte;
            }


            fileSizeValue = Rounder.Round(fileSizeValue, 2);
            // A size that rounds to zero is shown as NoMessage instead of "0".
            if (0 != fileSizeValue)
            {
                this._displaySizeMB.Text = String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, Rounder.Round(fileSizeValue, 2), fileSizeUnitValue);
            }
            else this._displaySizeMB.Text = Resources.NoMessage;

            // The color space name comes from the image's own channel count. An embedded profile
            // path goes through RetrieveFileName, so a profile inside a hidden folder is shown by
            // file name only.
            ColorSpace eSpace = ColorspaceFromChannels.GetColorSpace(image.Channels);
            if (!String.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
            {
                this._displayColorSpace.Text = String.Format(Resources.ValueExtaInfoFormat, ColorspaceFromChannels.GetColorSpaceName(eSpace), RetrieveFileName(image.SourceImageDescription.EmbeddedProfileName));
            }
            else
            {
                this._displayColorSpace.Text = ColorspaceFromChannels.GetColorSpaceName(eSpace);
            }
        }

        /// <summary>
        /// Empties the grid rows, the chart list and the detail labels. The CT/LW offset shows
        /// NoMessage rather than blank, and label5's caption is not reset.
        /// </summary>
        private void Clear()
        {
            this._fileList.Clear();
            this._chartSelectionCB.Items.Clear();

            this._displayColorSpace.Text = String.Empty;
            this._displayCreationTime.Text = String.Empty;
            this._displayCTLWOffset.Text = Resources.NoMessage;  
            this._displayFileName.Text = String.Empty;            
            this._displayImageType.Text = String.Empty;
            this._displayResolution.Text = String.Empty;
            this._displaySize.Text = String.Empty;
            this._displaySizeMB.Text = String.Empty;
        }


        /// <summary>
        /// Adds rows in pre-order, so an image's row comes before its children's rows. An image
        /// without a description or file path adds no row, but its children are still visited. A
        /// root image with no file of its own therefore has no row.
        /// </summary>
        private void FillTableRec(IImage image)
        {
            if (image.SourceImageDescription != null
                && !String.IsNullOrEmpty(image.FilePathName))
            {
                FileBaseInfo fileProps = new FileBaseInfo();

                fileProps.FileName = image.SourceImageDescription.FileName;
                fileProps.Width = image.SourceImageDescription.Width;
                fileProps.Height = image.SourceImageDescription.Height;

                
                // Only WidthUnit is checked, and that one decision converts both width and height
                // from inches to millimetres. _filesTable_CellValueChanged reverses the conversion
                // for offsets.
                if (image.SourceImageDescription.WidthUnit == LengthUnit.inch)
                {
                    fileProps.Height = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.inch, LengthUnit.mm, fileProps.Height);
                    fileProps.Width = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.inch, LengthUnit.mm, fileProps.Width);
                }

                // Only CT rows in a tree that contains LW get the image offsets and become
                // editable. All other rows are read-only and keep FileBaseInfo's own offset
                // values.
                if (_hasLW && ImageFct.IsCTImageFormat(image.SourceImageDescription.FileTypeEnum))
                {
                    fileProps.OffsetX = image.Layout.OffsetX;
                    fileProps.OffsetY = image.Layout.OffsetY;
                    fileProps.ReadOnly = false;
                }
                else fileProps.ReadOnly = true;

                // This conversion runs whether or not the row is read-only.
                if (image.SourceImageDescription.WidthUnit == LengthUnit.inch)
                {
                    fileProps.OffsetX = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.inch, LengthUnit.mm, fileProps.OffsetX);
                    fileProps.OffsetY = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.inch, LengthUnit.mm, fileProps.OffsetY);
                }

                fileProps.Image = image;

                this._fileList.Add(fileProps);
            }

            if (image.ReadOnlyChildsList != null && image.ReadOnlyChildsList.Count > 0)
            {                
                foreach (IJobElement child in image.ReadOnlyChildsList)
                {                    
                    if (child is IImage)
                    {                       
                        FillTableRec(child as IImage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no controller, when the selection call fails, or when nothing
        /// is selected. Otherwise it returns every selected element, which may be more than one.
        /// </summary>
        private IList<IJobElement> GetSelection()
		{
			if (_dialogController == null) return null;
			IList<IJobElement> values = new List<IJobElement>();
			if (!_dialogController.SelectionProvider.GetSelection(ref values).Succeeded) return null;
			if (values.Count <= 0) return null;
			return values;
		}

        /// <summary>
        /// Returns the first IImage among the element's direct children and ignores any later ones.
        /// It returns null for an element that is not IChilds or has no image child.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds group = elem as IChilds;
            if (group == null) return null;

            foreach (IJobElement childElem in group.ReadOnlyChildsList)
            {
                IImage img = childElem as IImage;
                if (img != null) return img;
            }

            return null;
        }

        private void EnableControls(bool enable)
        {
            this._autoMeasureCB.Enabled = enable;
            this._filesTable.Enabled = enable;
            this._buttAddFile.Enabled = enable;
            // Removal needs at least two rows, so the last remaining file can never be removed
            // through this button.
            this._buttRemoveFile.Enabled = (enable && (this._fileList.Count > 1));
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Reacts only to Selected state changes, and shows details for the newly selected row when
        /// its index lies within the list.
        /// </summary>
        private void _filesTable_RowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged != DataGridViewElementStates.Selected) return;

            if (this._fileList.Count == 0)
            {
                return;
            }

            if (e.Row.Index >= this._fileList.Count)
            {
                return;
            }

            FillFileInfos(((FileBaseInfo)_fileList[e.Row.Index]).Image);
        }

        /// <summary>
        /// Ignored while _sendChange is false. Otherwise it copies the row's offsets into the image
        /// layout, converting millimetres back to inches under the same WidthUnit test as
        /// FillTableRec.
        /// </summary>
        private void _filesTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!this._sendChange) return;

            IImage image = ((FileBaseInfo)_fileList[e.RowIndex]).Image;

            // Row values are in millimetres when the source unit is inches (see FillTableRec).
            if (image.SourceImageDescription.WidthUnit == LengthUnit.inch)
            {
                image.Layout.OffsetX = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.mm, LengthUnit.inch, ((FileBaseInfo)_fileList[e.RowIndex]).OffsetX);
                image.Layout.OffsetY = this._dialogController.CPSystem.SystemPools.Units.ConvertLength(LengthUnit.mm, LengthUnit.inch, ((FileBaseInfo)_fileList[e.RowIndex]).OffsetY);
            }
            else
            {
                image.Layout.OffsetX = ((FileBaseInfo)_fileList[e.RowIndex]).OffsetX;
                image.Layout.OffsetY = ((FileBaseInfo)_fileList[e.RowIndex]).OffsetY;
            }

            // The change is reported only when exactly one element is selected. It is tagged
            // Merge_Offset, which is the group the offset extender listens to.
            IBundler<IJobElement> bundle = this._dialogController.Bundler;
            IList<IJobElement> sel = GetSelection();
            if (sel == null || sel.Count > 1) return;

            ProxyArgs proxyArgs = new ProxyArgs(sel[0], UpdateGroup.Merge_Offset, 10);
            bundle.ParameterChange(this, proxyArgs);
        }

        public event EventHandler ImageChangedEvent;
        private void OnImageChanged(EventArgs e)
        {
            if (ImageChangedEvent != null) ImageChangedEvent(this, e);
        }
        #endregion

        /// <summary>
        /// Offers a single existing file and starts in the folder stored in the user's registry. If
        /// that folder no longer exists, it falls back to the current directory.
        /// </summary>
        private void _buttAddFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog opFileInput = new System.Windows.Forms.OpenFileDialog();
            opFileInput.AddExtension = false;
            opFileInput.CheckFileExists = true;
            opFileInput.CheckPathExists = true;
            opFileInput.Multiselect = false;
            opFileInput.Title = QUARORIO.Localized.Resources.Properties.Resources.AddFileToImageTitle;
            string _initAddFileFolder = RegTool.ReadRegistryStringCurrentUser(RegistryStructure.GetWindowSection("OpenImage"), "InitFolder", System.Environment.CurrentDirectory);
            if (System.IO.Directory.Exists(_initAddFileFolder))
            {
                opFileInput.InitialDirectory = _initAddFileFolder;
            }
            else opFileInput.InitialDirectory = System.Environment.CurrentDirectory;

            //Prepare Filter
            string filterString = QUARORIO.Localized.Resources.Properties.Resources.ImageFilesFilter;

            opFileInput.Filter = filterString;

            if (opFileInput.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            if (string.IsNullOrEmpty(opFileInput.FileName)) return;

            IList<IJobElement> sel = GetSelection();

            if (sel == null || sel.Count > 1)
            {
                return;
            }

            IImage rootImage = GetRootImageFromFrame(sel[0]);

            if (rootImage == null) return;

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = null;

            //Add File
            using ((this._dialogController.Bundler as IBundlerTransaction).CreateTransaction("AddFileToImage"))
            {
                // Runs inside a bundler transaction named "AddFileToImage", which ends when the
                // using block disposes it. The root image is passed by reference to
                // AddFileToImage.
                result = this._dialogController.CPSystem.JobManager.AddFileToImage(opFileInput.FileName, ref rootImage, (IJob)this._dialogController.SelectionProvider.DataRoot);
            }
            if (result.IsError) MessageBox.Show(result.UserMessage);

            // Runs after the add whether or not it reported an error.
            SyncReflector.DoSync(this._dialogController.SelectionProvider.DataRoot);
        }

        private void _buttRemoveFile_Click(object sender, EventArgs e)
        {
            // Confirmation comes first. The checks after it can still abort silently once the user
            // has answered Yes.
            if (MessageBox.Show(Resources.RemoveFile_Q, this._dialogController.CPSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            if (this._fileList.Count == 1)
            {
                return;
            }

            int i = this._filesTable.SelectedRow;

            if (this._fileList.Count == 0 || i == -1)
            {
                return;
            }

            if (this._fileList.Count <= i)
            {
                return;
            }

            IList<IJobElement> sel = GetSelection();

            if (sel == null || sel.Count > 1)
            {
                return;
            }
            IImage rootImage = GetRootImageFromFrame(sel[0]);

            if (rootImage == null) return;

            // Removal is refused with a message when the root image has its own file. Files can
            // only be removed from a root image that has no file of its own.
            if (!string.IsNullOrEmpty(rootImage.FilePathName))
			{
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.MergeTable_Native_Delete);
				return;
			}

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = null;

            //Remove File
            using ((this._dialogController.Bundler as IBundlerTransaction).CreateTransaction("RemoveFileToImage"))
            {
                // Removes the image behind the selected row inside a transaction. Unlike the add
                // path, no SyncReflector call follows.
                result = this._dialogController.CPSystem.JobManager.RemoveFileFromImage(((FileBaseInfo)_fileList[i]).Image, ref rootImage);
            }
            if (result.IsError)
            {
                MessageBox.Show(result.UserMessage);
                return;
            }         
        }

        /// <summary>
        /// Writes the checkbox state to the root image of every selected element and skips elements
        /// that have none. Unlike the add and remove handlers, it does not require a single
        /// selection.
        /// </summary>
        private void OnAutoMeasureCBChecked(object sender, EventArgs e)
        {
            IList<IJobElement> iSels = GetSelection();

            if (iSels == null)
            {
                return;
            }

            foreach (IJobElement iSel in iSels)
            {
                IImage rootImage = GetRootImageFromFrame(iSel);

                if (rootImage == null) continue;

                rootImage.MeasureInternal = this._autoMeasureCB.Checked;
            }
        }

        #region Context Help
		// Use the F1 handling of the help class to show the context help.
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 opens context help for this control and consumes the key. All other keys get the
			// default processing.
			if (keyData == Keys.F1) 
			{
				QuarorioRipHelp.Instance.ShowContextHelp(this, this);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

        /// <summary>
        /// For each selected element with a root image, the "Default" item or an empty selection
        /// clears ChartIDString. Any other item stores its value name, such as "_chrid_17_", which
        /// was passed as the ComboItem's third argument.
        /// </summary>
        private void _chartSelectionCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            IList<IJobElement> iSels = GetSelection();

            if (iSels == null)
            {
                return;
            }

            foreach (IJobElement iSel in iSels)
            {
                IImage rootImage = GetRootImageFromFrame(iSel);

                if (rootImage == null) continue;

                ComboItem selectedItem = (ComboItem)this._chartSelectionCB.SelectedItem;
                if (selectedItem != null && selectedItem.Name != "Default")
                {
                    rootImage.ChartIDString = selectedItem.Description;
                }
                else
                {
                    rootImage.ChartIDString = String.Empty;
                }
            }
        }

        /// <summary>
        /// CleanUp runs for both disposing values. The designer's components are released only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CleanUp();
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
