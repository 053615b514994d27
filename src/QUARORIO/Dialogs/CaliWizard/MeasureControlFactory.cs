/*
 * Builds a measurement control that pairs a chart with a measuring device, for calibration runs.
 * There are two ways in. CreateMeasureControl uses a pre-linearization type: it builds a filter
 * from that type, the chart group and the detected device type, then looks the chart up in the
 * chart repository. CreateMeasureControlForCCW gets its chart from a CaliCreationWizardChart,
 * either a simulated one or one for a printer type. Both paths end in the private overload. That
 * overload rejects a null chart and links chart pages only when a nesting template is read from
 * the system defaults. It then wraps the chart and device in a QUARORIOMeasureControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Nesting;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTools;
using QUARORIO.Util.Interfaces;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.Tools.XML;

namespace QUARORIO.Dialogs.CaliWizard
{
    public class MeasureControlFactory
    {
        public const string DEFAULT_MSGBOX_CAPTION = "QUARORIO Software";

        private ICPSystem _cpSystem;
        private string _appCaption = string.Empty;
        private RepositoryRoot _repository;
        private MeasureDeviceAccessFactory _deviceFactory = new MeasureDeviceAccessFactory();

        public MeasureControlFactory(ICPSystem system, RepositoryRoot repository, string caption)
        {
            _cpSystem = system;
            _appCaption = caption;
            _repository = repository;
        }

        /// <summary>
        /// Uses a null system, so GetChartNestingStrategyFromDefaults returns false, page relations
        /// are never set, and message box captions come from the caption argument or
        /// DEFAULT_MSGBOX_CAPTION.
        /// </summary>
        public static IUserInterface Create(RepositoryRoot repository, MeasDeviceTagInfo MeasureDevice, PreLinType preLinType, string caption, string chartGroup)
        {
            MeasureControlFactory factory = new MeasureControlFactory(null, repository, caption);
            return factory.CreateMeasureControl(MeasureDevice, preLinType, chartGroup);
        }
        
        public IUserInterface CreateMeasureControl(MeasDeviceTagInfo MeasureDevice, PreLinType preLinType, string chartGroup)
        {
            // The chart lookup and the device warning below both depend on the device type
            // resolved here.
            AvailMeasurementDevice availDevice = _deviceFactory.GetAvailableDevice(MeasureDevice.MeasurementProperties.Device);

            ChartFilter filter = ChartFilter.CWCreate(preLinType, chartGroup, availDevice);
            
            // The chart can be null here; the private overload throws in that case, but only after
            // the warning and device creation below have run.
            QUARORIOChart chart = ChartRepository.Create(_repository, SoftwareSuiteEnvironment.GetAppDataPathForSuite()).GetChart(filter);

            // Only Xrite500Series devices show the measurement-direction notice, and only for
            // Proof, S09, S14_S18 and S26; both branches show the same message, and other types
            // show nothing.
            if (availDevice == AvailMeasurementDevice.Xrite500Series)
            {
                if (preLinType == PreLinType.Proof)
                {
                    MessageBox.Show(Localized.Resources.Properties.Resources.CaliWizard_i1_MeasurementDirectionWarningForPreLin, GetMsgBoxCaption(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (preLinType == PreLinType.S09 || preLinType == PreLinType.S14_S18 || preLinType == PreLinType.S26)
                {
                    MessageBox.Show(Localized.Resources.Properties.Resources.CaliWizard_i1_MeasurementDirectionWarningForPreLin, GetMsgBoxCaption(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // The device gets the same preLinType that picked the chart; the UV cut setting is
            // applied later by the private overload.
            IMeasureDevice device = _deviceFactory.CreateDevice(MeasureDevice.MeasurementProperties.Device, MeasureDevice.SoftwareFilterSetting, preLinType);
            
            return CreateMeasureControl(chart, device, MeasureDevice.MeasurementProperties.Settings.UV);
        }

        /// <summary>
        /// Reads OpenColorService and CaliWizardCharts from _cpSystem, so it needs an instance
        /// built with a system, unlike the one made by the static Create.
        /// </summary>
        public IUserInterface CreateMeasureControlForCCW(Guid printerTypeId, MeasDeviceTagInfo MeasureDevice, bool simulate)
        {
            AvailMeasurementDevice availDevice = _deviceFactory.GetAvailableDevice(MeasureDevice.MeasurementProperties.Device);
            
            CaliCreationWizardChart calicreationWizard = new CaliCreationWizardChart(_cpSystem.OpenColorService, _cpSystem.SystemPools.CaliWizardCharts);

            QUARORIOChart chart = null;

            // In simulation the chart depends only on the device type; otherwise it also depends
            // on the printer type id and the full device info.
            if (simulate)
            {
                chart = calicreationWizard.GetChart(availDevice);
            }
            else
            {
                chart = calicreationWizard.GetOpenColorChart(printerTypeId, MeasureDevice);
            }
            
            // No pre-linearization type applies on this path, so PreLinType.None is passed.
            IMeasureDevice device = _deviceFactory.CreateDevice(MeasureDevice.MeasurementProperties.Device, MeasureDevice.SoftwareFilterSetting, PreLinType.None);

            return CreateMeasureControl(chart, device, MeasureDevice.MeasurementProperties.Settings.UV);
        }

        private IUserInterface CreateMeasureControl(QUARORIOChart chart, IMeasureDevice dev, bool useUVCut)
        {
            // Both public paths can yield a null chart; this is the single place that turns it
            // into a QUARORIOMeasureStepException.
            if (chart == null)
            {
                throw new QUARORIOMeasureStepException(string.Format(Resources.Strings.ERROR_InternalError, "GetChart failed"));
            }

            bool areMultipleChartsPerJobAllowed = false;

            // The flag passed to ExtendWithChartPageRelation is only meaningful when a template
            // was read; if none was read, page relations are left exactly as the chart provided
            // them.
            if (GetChartNestingStrategyFromDefaults(ref areMultipleChartsPerJobAllowed))
            {
                ExtendWithChartPageRelation(chart, areMultipleChartsPerJobAllowed);
            }

            QUARORIOMeasureControl control = new QUARORIOMeasureControl();
            control.Device = dev;
            // UseUVCut is set through control.Device, so it relies on the Device property
            // returning the object just assigned.
            control.Device.UseUVCut = useUVCut;
            control.Chart = chart;                        
            return control;
        }

        /// <summary>
        /// Order of precedence: a non-empty caption given at construction, then
        /// DEFAULT_MSGBOX_CAPTION when there is no system, then the product caption; e.g. an empty
        /// caption with a null system gives DEFAULT_MSGBOX_CAPTION.
        /// </summary>
        private string GetMsgBoxCaption()
        {
            if (!string.IsNullOrEmpty(_appCaption))
            {
                return _appCaption;
            }
            if (_cpSystem == null)
            {
                return DEFAULT_MSGBOX_CAPTION;
            }
            return _cpSystem.ProductInfo.ProductCaption;
        }
        
        /// <summary>
        /// Example: a three-page chart with multiple charts allowed gives every relation page one
        /// shared list of all three pages and true. A one-page chart falls through to the second
        /// loop even when multiple charts are allowed, so its page gets a list holding only itself
        /// and false.
        /// </summary>
        private void ExtendWithChartPageRelation(QUARORIOChart chart, bool systemContextMultipleTestChartsPerJobAllowed)
        {
            if (systemContextMultipleTestChartsPerJobAllowed && chart.Pages.Count > 1)
            {
                // One list instance is shared by all pages, and it also holds pages that do not
                // implement IChartPageRelation.
                LinkedList<IChartPage> linkedChartPages = new LinkedList<IChartPage>(chart.Pages);

                for (int i = 0; i < chart.Pages.Count; i++)
                {
                    if (chart.Pages[i] is IChartPageRelation)
                    {
                        ((IChartPageRelation)chart.Pages[i]).AllRelatedChartPagesForCalibration = linkedChartPages;
                        ((IChartPageRelation)chart.Pages[i]).AreMultipleChartsPerJobAllowed = true;
                    }
                }
                return;
            }

            for (int i = 0; i < chart.Pages.Count; i++)
            {
                if (chart.Pages[i] is IChartPageRelation)
                {
                    // Each page gets its own list, so no page sees another.
                    LinkedList<IChartPage> linkedChartPages = new LinkedList<IChartPage>();
                    linkedChartPages.AddFirst(chart.Pages[i]);
                    ((IChartPageRelation)chart.Pages[i]).AllRelatedChartPagesForCalibration = linkedChartPages;
                    ((IChartPageRelation)chart.Pages[i]).AreMultipleChartsPerJobAllowed = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when the config key resolves to an existing file that parses and
        /// yields NestingTemplate XML. The ref flag is then true unless the template strategy is
        /// single-image; on every false return the flag stays false.
        /// </summary>
        private bool GetChartNestingStrategyFromDefaults(ref bool areMultipleChartsPerJobAllowed)
        {
            if (_cpSystem == null)
            {
                areMultipleChartsPerJobAllowed = false;
                return false;
            }

            areMultipleChartsPerJobAllowed = false;
            string configFileFullPath = string.Empty;
            PathType pathType = PathType.Absolute;
            IPathTranslate pathTranslator = _cpSystem.PathTranslator;

            object configObject = null;

            // If the key is absent, configFileFullPath stays empty and the check below returns
            // false; a present value is cast to string.
            if (_cpSystem.SystemDefaults.GetAppConfigObject("CalibrationJobChartNestingTemplates", out configObject))
            {
                pathTranslator.TranslateToAbsolutePath((string)configObject, ref configFileFullPath, ref pathType);
            }

            if (string.IsNullOrEmpty(configFileFullPath))
            {
                return false;
            }
            if (!File.Exists(configFileFullPath))
            {
                return false;
            }

            string nestingTemplateXml = string.Empty;

            // Only XmlException is turned into false; any other exception from loading or node
            // lookup propagates to the caller.
            try
            {
                XmlDocument myDoc = new XmlDocument();
                myDoc.Load(configFileFullPath);
                nestingTemplateXml = XmlTool.GetXmlNode(myDoc.DocumentElement, "NestingTemplate").OuterXml;
            }
            catch (XmlException)
            {
                return false;
            }

            if (string.IsNullOrEmpty(nestingTemplateXml))
            {
                return false;
            }

            // The deserialized object is cast directly to INestingTemplate, so XML of another type
            // would throw InvalidCastException here.
            INestingTemplate nestingTemplate = (INestingTemplate)GenericXmlTypeClassSerializer.LoadXmlFromString(nestingTemplateXml);
            areMultipleChartsPerJobAllowed = !nestingTemplate.Strategy.IsSingleImage;

            return true;
        }
    }
}
