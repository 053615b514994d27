/*
 * Aggregates the system's entity pools. It inherits the workflow, main, unit and printer/paper
 * pools and adds pools for hotfolders, workflows, patterns, filter and nesting templates,
 * selections, screen sets, PPDs, printer calibrations, entity conversions, remote sites, rule set
 * templates and info tables. It also exposes the calibration wizard chart repository root.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.Selection;

namespace QUARORIO.CPTypes.System
{
    public interface ICPSystemPools : IWorkflowPools, IMainPools, IUnits, IPrinterPaperPools
    {
        IHotfolderPool HotfolderPool { get; }

        IWorkflowPool WorkflowPool { get; }

        IPatternPool PatternPool { get; }
        IFilterTemplatePool FilterTemplatePool { get; }

        INestingTemplatePool NestingTemplatePool { get; }

        ISelectionPool SelectionPool { get; }

        IScreenSetPool ScreenSetPool { get; }

        IPPDPool PPDPool { get; }
        IPrinterCalibrationPool PrinterCalibrationPool { get; }

        IEntityConversionPool EntityConversionPool { get; }

        IRemoteSitePool RemoteSitePool { get; }

        IRuleSetTemplatePool RuleSetTemplatePool { get; }

        IInfoTablePool InfoTablePool { get; }

        RepositoryRoot CaliWizardCharts { get; }
    }
}
