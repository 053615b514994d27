/*
 * Provides an abstract base for visitors that place content on a job's printable area. The
 * constructor checks its dependencies, stores them and at once calls InitJobEnvironment.
 * InitJobEnvironment looks up the job's paper and printer in the pools and has a job tree accessor
 * compute the printable area as floats. It then lets JobAddonPlacement place the job add-ons and
 * keeps the resulting integer rectangle in _PrintArea, with the layout unit in _PrintAreaUnitID.
 * Each Visit method returns an InvalidOperationException error result by default, so a subclass
 * overrides only the element kinds it handles and supplies Start as its entry point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    public abstract class LayoutVisitor<T> : IVisitorLauncher<T>, IVisitor
    {
        /// <summary>
        /// The job being laid out; the constructor accepts only a concrete Job here.
        /// </summary>
        protected IJob _JobRoot;
        /// <summary>
        /// Unit of the _PrintArea coordinates, copied from the job layout; it stays Guid.Empty
        /// until InitJobEnvironment gets past all its checks.
        /// </summary>
        protected Guid _PrintAreaUnitID;
        protected Rectangle _PrintArea;
        /// <summary>
        /// Set to the origin by the constructor and again by each successful InitJobEnvironment.
        /// </summary>
        protected Point _NextFramePosition;

        /// <summary>
        /// Replaced on every InitJobEnvironment call; it places the add-ons and turns the float
        /// printable size into the integer print area.
        /// </summary>
        protected JobAddonPlacement _jobAddOnhelper;
        protected IPrinterPool _iPrinterPool;
        protected IPaperPool _iPaperPool;
        /// <summary>
        /// Maps length units to their pool IDs; it is handed to the tree accessor when the
        /// printable area is computed.
        /// </summary>
        protected Dictionary<LengthUnit, Guid> _unitList;
        private readonly LengthUnit _defaultUnit;
        protected ImagePlacement _imagePlacement;

        public LayoutVisitor(IJob jobRoot,
                              ImagePlacement imagePlacement,
                              IPrinterPool iPrinterPool,
                              IPaperPool iPaperPool,
                              LengthUnit defaultUnit,
                              Dictionary<LengthUnit, Guid> unitList)
        {
            // defaultUnit is the only argument not checked for null here.
            if (jobRoot == null || imagePlacement == null || iPrinterPool == null || iPaperPool == null || unitList == null)
            {
                throw new ArgumentNullException();
            }

            // Any IJob that is not a concrete Job is refused with ArgumentException, even when it
            // is not null.
            if (!(jobRoot is Job))
            {
                throw new ArgumentException();
            }

            if (jobRoot == null)
            {
                throw new ArgumentException();
            }

            _JobRoot = jobRoot;
            _iPaperPool = iPaperPool;
            _iPrinterPool = iPrinterPool;
            _imagePlacement = imagePlacement;
            _unitList = unitList;
            _PrintAreaUnitID = Guid.Empty;
            _defaultUnit = defaultUnit;
            _NextFramePosition = new Point(0, 0);

            // Running the initialisation in the constructor means a visitor is never created
            // without a computed print area. Any error result, such as an empty layout unit or a
            // non-positive paper size, is turned into an ArgumentException that carries the
            // result's user message.
            var result = InitJobEnvironment();
            if (result.IsError)
            {
                throw new ArgumentException("Cannot re-init visitor environment. " + result.UserMessage);
            }
        }

        /// <summary>
        /// Entry point each subclass must supply; T is whatever input type the subclass is declared
        /// with.
        /// </summary>
        public abstract IQuarorioResult Start(T inParameters);

        /// <summary>
        /// The base Visit methods don't throw; they return error results, so an unexpected element
        /// kind shows up as a failed result.
        /// </summary>
        public virtual IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No job visitor"));
        }

        public virtual IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No frame visitor"));
        }
      
        public virtual IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No image visitor"));
        }
         
        public virtual IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No strip visitor"));
        }
        
        public virtual IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No label visitor"));
        }

        public virtual IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No jobRoot visitor"));
        }

        /// <summary>
        /// Not virtual, so unlike the other Visit methods a subclass cannot override it.
        /// </summary>
        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetErrorFromException(
                    new InvalidOperationException("No jobStrip visitor")
                );
        }

        #region Protected Member Functions

        /// <summary>
        /// The steps run in this order: layout unit check, add-on helper creation, printable area
        /// lookup, size check, add-on placement and integer area conversion. The method returns the
        /// first failure it meets. On failure _PrintArea and _PrintAreaUnitID keep their earlier
        /// values, but _jobAddOnhelper may already have been replaced.
        /// </summary>
        protected IQuarorioResult InitJobEnvironment()
        {
            if (_JobRoot.Layout.UnitID.Equals(Guid.Empty))
            {
                return QuarorioResultFactory.GetCustomError("Empty Unit ID in Job Layout");
            }

            _jobAddOnhelper = new JobAddonPlacement(_JobRoot, _defaultUnit);
            RectangleF printableArea;
            IQuarorioResult quarorioResultGetPrintableArea = GetPrintableArea(_JobRoot, out printableArea);
            if (!quarorioResultGetPrintableArea.Succeeded)
            {
                return quarorioResultGetPrintableArea;
            }

            // A zero or negative width or height, for example a 0 by 297 area, stops
            // initialisation before any add-on is placed.
            if (printableArea.Width <= 0 || printableArea.Height <= 0)
            {
                return QuarorioResultFactory.GetCustomError("Wrong job size.");
            }

            // Add-ons are placed using the full printable size before the integer print area is
            // asked for with the same size.
            _jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(printableArea.Width, printableArea.Height);

            Rectangle? intPrintArea = _jobAddOnhelper.GetIntPrintArea(printableArea.Width, printableArea.Height);
            if (!intPrintArea.HasValue)
            {
                return QuarorioResultFactory.GetCustomError("printable area is NULL");
            }
            // The fields are copied one by one into the existing struct, and the unit ID is taken
            // from the same layout that passed the empty-unit check.
            _PrintArea.X = intPrintArea.Value.X;
            _PrintArea.Y = intPrintArea.Value.Y;
            _PrintArea.Width = intPrintArea.Value.Width;
            _PrintArea.Height = intPrintArea.Value.Height;
            _PrintAreaUnitID = _JobRoot.Layout.UnitID;
            _NextFramePosition = new Point(0, 0);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Resolves the job's paper size settings and printer by ID, then delegates the computation
        /// to a job tree accessor. Each missing pool, job, paper setting, printer or accessor gives
        /// an error result and leaves printableArea as an empty RectangleF.
        /// </summary>
        private IQuarorioResult GetPrintableArea(IJob job, out RectangleF printableArea)
        {

            printableArea = new RectangleF();
            if (_iPrinterPool == null || _iPaperPool == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            PaperSizeSettings paperSizeSettings = _iPaperPool.GetPaperSizeSettings(job.PaperSizeID);
            if (paperSizeSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }
            PrinterBase printer = _iPrinterPool.GetPrinter(job.Printer);
            if (printer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            // A new accessor is obtained from the factory on each call.
            var treeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            if (treeAccessor == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No JobTreeAccessor"));
            }
            // The accessor gets the printer's type settings, not the printer itself, together with
            // the unit map so it can resolve units.
            return treeAccessor.GetPrintableArea(
                job,
                paperSizeSettings,
                printer.PrinterTypeSettings,
                _unitList,
                out printableArea);
        }

        #endregion
    }
}
