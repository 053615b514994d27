/*
 * Bundles system services into three views. IValidationSystem exposes workflow pools, product
 * info, spot set tool, system database, system defaults and the open color service.
 * IWorkflowSystem offers an overlapping set, naming the pools WorkflowPools and adding a path
 * translator but no defaults. IVisitorSystem extends IValidationSystem with image placement,
 * interop, a printer calibration pool, a path translator and a job tree accessor.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Util.Interfaces;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPInterop;

namespace QUARORIO.Caching.Interfaces
{
    public interface IValidationSystem
    {
        IWorkflowPools       SystemPools      { get; }
        IProductInfo         ProductInfo      { get; }
        ISpotSetTool         SpotSetTool      { get; }
        ICPDatabase          SystemDB         { get; }
        ICPSystemDefaults    SystemDefaults   { get; }
        IJobOpenColorService OpenColorService { get; }
    }

    public interface IWorkflowSystem
    {
        ISpotSetTool         SpotSetTool     { get; }
        ICPDatabase          SystemDB        { get; }
        IWorkflowPools       WorkflowPools   { get; }
        IJobOpenColorService OpenColorService{ get; }
        IProductInfo         ProductInfo     { get; }
        IPathTranslate       PathTranslator  { get; }
    }

    public interface IVisitorSystem : IValidationSystem
    {
        ImagePlacement            ImagePlacement          { get; }
        IInterop                  Interop                 { get; }
        IPrinterCalibrationPool   PrinterCalibrationPool  { get; }
        IPathTranslate            PathTranslator          { get; }
        IJobTreeAccessor          JobAccessor             { get; }
    }
}
