using System;
using System.Drawing;

using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// What the thread of a cali wizard needs to create and show its form: the controller, the
    /// measurement devices to offer, the session whose resources are locked, the logo and the
    /// function that creates the form.
    /// </summary>
    public class CaliWizardThreadStartParams
    {
        public CaliWizardThreadStartParams(ICaliWizardBaseController caliWizard, QUARORIOPropertyItemCollection measurementDevices,
            Guid sessionID, Image logoBadgeImage, ICPSystem cpSystem, Func<CaliWizardThreadStartParams, BaseCaliWizardForm> createCaliwizardFunc)
        {
            CaliWizard = caliWizard;
            MeasurementDevices = measurementDevices;
            SessionID = sessionID;
            LogoBadgeImage = logoBadgeImage;
            CpSystem = cpSystem;
            CreateCaliwizardFunc = createCaliwizardFunc;
        }

        public ICaliWizardBaseController CaliWizard { get; private set; }

        public QUARORIOPropertyItemCollection MeasurementDevices { get; private set; }

        public Guid SessionID { get; private set; }

        public Image LogoBadgeImage { get; private set; }

        public ICPSystem CpSystem { get; private set; }

        public Func<CaliWizardThreadStartParams, BaseCaliWizardForm> CreateCaliwizardFunc { get; private set; }
    }
}
