using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// This is a repository of various services used by the HF core system, like interop and job access.
    /// </summary>
    public interface IHfServiceSystem
    {
        /// <summary>
        /// Every service is get-only. Consumers receive the services but cannot replace them
        /// through this interface.
        /// </summary>
        IInterop Interop { get; }

        IJobTreeAccessor JobAccessor { get; }

        ISpotSetTool SpotSetTool { get; }

        IWorkflowAccessor WorkflowAccessor { get; }

        IHfServicePools HotfolderPools { get; }
        
        IHfServiceDatabase HotfolderDb { get; }

        ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier { get; }

        IPathTranslate PathTranslator { get; }

        /// <summary>
        /// Serves CP database classes
        /// </summary>
        IDbInfoCache DbInfoCache { get; }
    }
}
