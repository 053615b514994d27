/*
 * Adapts the calibration wizard step factory for remote sessions. It passes its arguments to the
 * base class, supplies each measure control with a chart, and exposes the base class's profile
 * type through IMeasureStepFactoryAdd.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTools;

namespace CPRemote
{
    public class MeasureStepFactoryRemote : CaliWizardStepFactory, IMeasureStepFactoryAdd
    {
        public MeasureStepFactoryRemote(Guid selPrinterCali, Guid selPrinter, ICPSystem cpSystem, Guid caliContainerID, bool isWhiteLinearization)
            :base(selPrinterCali, selPrinter, cpSystem, caliContainerID, isWhiteLinearization)
        {
        }

        /// <summary>
        /// The chart is chosen by a filter built from the pre-linearization type, the chart group
        /// and the measurement device found for the device name. The repository is rebuilt on every
        /// call from the system's wizard chart pool and the suite's app-data path.
        /// </summary>
        protected override IUserInterface CreateMeasureControl(MeasDeviceTagInfo MeasureDevice, PreLinType preLinType, string chartGroup)
        {
            var retUi = new QUARORIOMeasureControl();
            MeasureDeviceAccessFactory factory = new MeasureDeviceAccessFactory();   
            var avDevice = factory.GetAvailableDevice(MeasureDevice.MeasurementProperties.Device);
            ChartFilter filter = ChartFilter.CWCreate(preLinType, chartGroup, avDevice);

            // Create the chart repository
            ChartRepository repository = ChartRepository.Create(_cpSystem.SystemPools.CaliWizardCharts, SoftwareSuiteEnvironment.GetAppDataPathForSuite());

            // Retrieve the chart with the specified filter
            QUARORIOChart chart = repository.GetChart(filter);
                       
            retUi.Chart = chart;
            return retUi;
        }
		
        /// <summary>
        /// Read by CaliWizardRemoteFactoryStub when it wraps a newly created step.
        /// </summary>
        public ProfileType Profile {
            get
            {
                return this._profileType;
            }
        }
    }
}
