/*
 * Extends the printer job settings with workflow UI printer settings kept in an
 * Extra/WfPrinterSpecifics node. The extra node is written and read through a wrapper that carries
 * both the job settings and the workflow settings, so both travel together in one Extra XML block.
 */
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable(NodeName = "Printer")]
    public class PrinterWorkflowSettings : PrinterJobSettings
    {
        /// <summary>
        /// Stays null until assigned through CurrentWorkflowSettings.
        /// </summary>
        PrinterWfUiFrontend _workflowSettings;

        public PrinterWorkflowSettings(System.Type printerClassType)
            : base(printerClassType)
        {
        }

        // To add the WF UI Printer Specific Varables to the Action XML 
        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra", NodeName = "WfPrinterSpecifics", IsSubXML = true,
            IsOptional = true, DeserializationOrder = -300)]
        public PrinterWfUiFrontend CurrentWorkflowSettings
        {
            get
            {
                return _workflowSettings;
            }
            set
            {
                _workflowSettings = value;
            }
        }

        protected override string SerializeExtraNode()
        {
            // A new wrapper is built on each call around the current objects, so serialization
            // reflects whatever settings are assigned at that moment.
            return QUARORIOXmlSerializableAttribute.GetXML(new ExtraWrapper(
                CurrentJobSettings, CurrentWorkflowSettings
                ));
        }

        protected override bool DeserializeExtraNode(string extraXmlModern)
        {
            return QUARORIOXmlSerializableAttribute.FillObject(extraXmlModern, new ExtraWrapper(
                CurrentJobSettings, CurrentWorkflowSettings
                ));
        }

        /// <summary>
        /// The new modifier hides the base wrapper, adding the workflow settings beside the job
        /// settings the base wrapper handles.
        /// </summary>
        internal new class ExtraWrapper : PrinterJobSettings.ExtraWrapper
        {
            PrinterWfUiFrontend _workflowSettings;

            public ExtraWrapper(PrinterBase.JobSettings jobSettings, PrinterWfUiFrontend workflowSettings)
                : base(jobSettings)
            {
                _workflowSettings = workflowSettings;
            }

            [QUARORIOXmlSerializeProperty(NodeName = "WfPrinterSpecifics", IsSubXML = true,
            IsOptional = true, DeserializationOrder = -300)]
            public PrinterWfUiFrontend CurrentWorkflowSettings
            {
                get
                {
                    return _workflowSettings;
                }
            }
        }
    }
}
