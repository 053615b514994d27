/*
 * Drives the strip-install dialog around one shared StripParamsTD. Init creates that object, the
 * validator and the installer, and must run first because every other method uses them. Update
 * copies the dialog's values into the params, rescans the import folder for source files, sends
 * the validation warnings back to the view, and shows chart-data entry only for an internal
 * measurement device. InstallStrip hands the same params object to the installer. The Get methods
 * build combo-box item lists, each as an ArrayList returned as object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTools;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Strips;
using QUARORIO.CP.Strips.StripsTD;
using QUARORIO.CP.Strip.StripsTD;
using QUARORIO.CPTypes.ChartData;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPInterop;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.Util.Interfaces;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Controls;

namespace QUARORIO.CP.Strips.StripsTD
{
    public class StripsControllerTD
    {
        /// <summary>
        /// Combined with the suite's application-data folder to locate the chart database that
        /// GetManufacturers reads.
        /// </summary>
        private const string QUARORIO_CHART_DATA_XML = "ChartData.xml";

        #region private members

        private IStripsDialogTD _view;
        private StripsValidatorTD _validator;
        private StripParamsTD _stripParams;
        private StripsInstallerTD _installer;
        private IMeasurementDevicePool _devicePool;

        #endregion

        #region public methods

        /// <summary>
        /// Each call replaces the params object, so any values from an earlier session are
        /// discarded. The email client and addresses are used only by the installer.
        /// </summary>
        public void Init(IStripsDialogTD stripDialog, IMeasurementDevicePool devicePool, IInterop interop, IDbCommon2 dbCommon, 
                         IStripPool stripPool, IPathTranslate pathTranslate, IEmailClient emailClient, string toAddresses, string fromAddress)
        {
            this._validator = new StripsValidatorTD(devicePool, interop);
            this._view = stripDialog;
            this._stripParams = new StripParamsTD();
            this._installer = new StripsInstallerTD(devicePool, interop, dbCommon, stripPool, pathTranslate, emailClient, toAddresses, fromAddress);
            this._devicePool = devicePool;
        }

        /// <summary>
        /// The params are updated before validation so the validator sees the files just found in
        /// the import folder. The device check then uses the device id that was just copied.
        /// </summary>
        public void Update(ViewStripParamsTD viewStripParamTD)
        {
            this.UpdateParams(viewStripParamTD);
            this.UpdateValidation();

			this._view.ShowHideChardDataEntry(_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId));
        }

        /// <summary>
        /// The installer receives the params as they stood after the last Update, and its
        /// RunInstall result is returned unchanged.
        /// </summary>
        public bool InstallStrip()
        {
            this._installer.Init(this._stripParams);
            
            return this._installer.RunInstall();
        }

        #region GetItems

        public object GetManufacturers()
        {
            ArrayList items = new ArrayList();
			List<string> names = new List<string>();

            var chaDatabase = new ChartDataBase();
			// A load failure is only logged, and the loop below still walks whatever Entries holds
			// afterwards.
			if(!chaDatabase.Load(Path.Combine( SoftwareSuiteEnvironment.GetAppDataPathForSuite(), QUARORIO_CHART_DATA_XML)))
			{
				global::BasicTools.Logging.Logging.LogMessage(string.Format("internal message chart file '{0}' not exist",QUARORIO_CHART_DATA_XML));
			};


            foreach (ChartDataXMLEntry chartDataXMLEntry in chaDatabase.Entries)
			{
				// Removes duplicate manufacturers and keeps the order in which each was first
				// seen. Each name is used as both the value and the label.
				if (!names.Contains(chartDataXMLEntry.Manufacturer))
				{
					names.Add(chartDataXMLEntry.Manufacturer);
					items.Add(new ComboItem<string>(chartDataXMLEntry.Manufacturer, chartDataXMLEntry.Manufacturer));
				}
			}
		
            return items;
        }

        public object GetMeasurementDeviceItems()
        {
            Dictionary<Guid, MeasurementDeviceInfo> keyValue = this._devicePool.GetAllMeasurementDevices();

            ArrayList items = new ArrayList();
            foreach (var item in keyValue)
            {
                // The device Guid, as a string, is the item value and the device name is the
                // label. Items follow the dictionary's enumeration order.
                items.Add(new ComboItem<string>(item.Key.ToString(), item.Value.Name));
            }

            return items;
        }


        public string GetTemplatesFolder()
        {
            return this._installer.GetTemplatesFolder();
        }

        public object GetStripTypeItems()
        {
            ArrayList items = new ArrayList();

            Type enumType = typeof(StripType);
            string[] lEnumValues = Enum.GetNames(enumType);
            Array lList = Enum.GetValues(enumType);

            // Enum.GetNames and Enum.GetValues both return members sorted by value, so index i
            // pairs a name with its own value. The label comes from the enum's label lookup.
            for (int i = 0; i < lEnumValues.Length; i++)
            {
                string label = QUARORIOPropertyItemCollection.GetLabelForEnum(enumType, lEnumValues[i]);

                items.Add(new ComboItem<string>(((StripType)lList.GetValue(i)).ToString(), label));
            }

            return items;
        }

        #endregion

        #endregion

        #region private methods

        private void UpdateValidation()
        {
            IList<IWarningDescription> descriptions = this._validator.GetValidationResults(this._stripParams);
            this._view.UpdateValidation(descriptions);
        }

        /// <summary>
        /// Seven view fields are copied every time. The file paths are rescanned only when the
        /// validator finds the import folder; otherwise the paths from the previous scan are kept.
        /// </summary>
        private void UpdateParams(ViewStripParamsTD viewStripParamTD)
        {
            this._stripParams.StripName = viewStripParamTD.StripName;
            this._stripParams.ImportFolder = viewStripParamTD.ImportFolder;
            this._stripParams.MeasurementDeviceId = viewStripParamTD.MeasurementDeviceId;
            this._stripParams.StripType = viewStripParamTD.StripType;
            this._stripParams.Manufacturer = viewStripParamTD.Manufacturer;
            this._stripParams.ChartEntryName = viewStripParamTD.ChartEntryName;
            this._stripParams.TplFileDestination = viewStripParamTD.TplFileDestination;

            if (!this._validator.IsImportFolderExist(this._stripParams.ImportFolder))
            {
                return;
            }

            this.UpdateFolderData();
        }

        /// <summary>
        /// The four paths are cleared and then refilled by extension. If several files share an
        /// extension, the last one returned by Directory.GetFiles wins. The comparison is
        /// case-sensitive, so ".TIF" does not match. Any exception clears all five paths, including
        /// OutputFolder.
        /// </summary>
        private void UpdateFolderData()
        {
            try
            {
                this._stripParams.PdfFile = string.Empty;
                this._stripParams.TiffFile = string.Empty;
                this._stripParams.TplFile = string.Empty;
                this._stripParams.PCIWedgeFile = string.Empty;

                foreach (string file in Directory.GetFiles(this._stripParams.ImportFolder))
                {
                    if (Path.GetExtension(file) == ".tif")
                    {
                        this._stripParams.TiffFile = file;
                    }

                    if (Path.GetExtension(file) == ".pdf")
                    {
                        this._stripParams.PdfFile = file;
                    }

                    if (Path.GetExtension(file) == ".tpl")
                    {
                        this._stripParams.TplFile = file;
                    }

                    if (Path.GetExtension(file) == ".xml")
                    {
                        this._stripParams.PCIWedgeFile = file;
                    }
                }
            }
            catch
            {
                this._stripParams.PdfFile = string.Empty;
                this._stripParams.TiffFile = string.Empty;
                this._stripParams.TplFile = string.Empty;
                this._stripParams.PCIWedgeFile = string.Empty;
                this._stripParams.OutputFolder = string.Empty;
            }
        }

        #endregion
    }
}
