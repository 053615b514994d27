/*
 * Reconciles a job's paper and margin settings with its printer and paper size. Start checks that
 * it was given a visitable Job and dispatches it; VisitJob does all the work and the other visits
 * throw. VisitJob looks up the printer and paper settings, cloning the printer when its media
 * paper size differs from the job's. It rebuilds the job's advanced printer XML through the
 * printer type's job settings and turns off borderless modes the printer, paper type or paper size
 * can't do. It then sets each margin in the layout unit from the printer's limits and records the
 * printer margins for the next run. A printer that implements IPrinterMarginRestriction gets the
 * last word on the margins.
 */
using System;
using System.Diagnostics;
using System.Text;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
   internal class PaperSizeVisitor : IVisitorLauncher<IJob>, IVisitor
    {
       private IPrinterPool _printerPool;
       private IPaperPool _paperPool;
       private IPrinterTypePool _printerTypePool;
       private IUnitPool _unitPool;
        public PaperSizeVisitor(IPrinterPool printerPool, IPaperPool paperPool, IPrinterTypePool printerTypePool, IUnitPool unitPool)
        {
            _printerPool = printerPool;
            _paperPool = paperPool;
            _printerTypePool = printerTypePool;
            _unitPool = unitPool;
        }

       public IQuarorioResult Start(IJob job)
       {
           Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
               this + ".Start()");

           // Invalid input is returned as an error result wrapping ArgumentNullException, even for
           // the type checks below.
           if (job == null)
           {
               return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job element"));
           }

           if (!(job is IVisited))
           {
               return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
           }
           if (!(job is Job))
           {
               return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
           }

           return VisitChildPattern.VisitChild(this, job);
       }

        public IQuarorioResult VisitJob(Job job)
        {
            if (job == null || job == null || job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("No job element"));
            }
            // Any missing pool yields an error result before a lookup is tried.
            if (_printerPool == null || _paperPool == null || _printerTypePool == null || _unitPool == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }
           PrinterBase printer = _printerPool.GetPrinter(job.Printer);
            if (printer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }

            PaperSizeSettings paperSettings = _paperPool.GetPaperSizeSettings(job.PaperSizeID);
            if (paperSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }
            // When the printer's media paper size differs from the job's, a cloned printer is used
            // with its media paper size set to the job's, so the media checks below refer to the
            // job's size.
            if (printer.Media.PaperSize != paperSettings.ID)
            {
                printer = _printerPool.ClonePrinter(job.Printer);
                printer.Media.PaperSize = paperSettings.ID;
            }

            if (paperSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }

            // The job settings object is built fresh from the printer type, not taken from the
            // printer instance.
            PrinterJobSettings printerJobSettings = _printerTypePool.CreatePrinterJobSettingsFromType(printer.Model.PrinterTypeID);
            if (printerJobSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }
            // The three color-process fragments are joined inside one element, "<Printer>" +
            // Hardware + Settings + PrinterAdvanced + "</Printer>", for SetXML to parse.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Printer>");
            sb.Append(job.ColorProcess.Hardware);
            sb.Append(job.ColorProcess.Settings);
            sb.Append(job.ColorProcess.PrinterAdvanced);
            sb.Append("</Printer>");
            string colorProcess = sb.ToString();
            // Paper type and size are set from the job before the XML is applied.
            printerJobSettings.Media.PaperType = job.ColorProcess.PaperTypeID;
            printerJobSettings.Media.PaperSize = job.PaperSizeID;
            if (!printerJobSettings.SetXML(colorProcess))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }
            // PrinterAdvanced is replaced by the extra XML that the settings object produces after
            // parsing.
            job.ColorProcess.PrinterAdvanced = printerJobSettings.GetExtraXml();
            var unitPoolDic = _unitPool.GetPoolDic();
            // lengthUnit is the job layout's unit and printerUnit is the unit of the printer type
            // settings; each margin below is converted from printerUnit to lengthUnit.
            var lengthUnit = job.Layout.GetLayoutUnit(unitPoolDic);

            var printerUnit = UnitConverter.GetUnitFromID(printer.PrinterTypeSettings.Unit, unitPoolDic);

            // Fixed length stays possible only on roll paper.
            if (!paperSettings.Roll)
            {
                job.PaperSettings.FixedLength = false;
            }

            // Horizontal borderless survives only if the printer type, the paper type and the
            // paper size all support it; these checks can only switch it off.
            if (
                !printer.PrinterTypeSettings.HasHorizontalBorderless
                || !printer.Media.HasHorizontalBorderlessForPaperType(job.ColorProcess.PaperTypeID)
                || !printer.Media.HasHorizontalBorderlessForPaperSize(job.PaperSizeID))
            {
                job.PaperSettings.HorizontalBorderless = false;
            }

            if (!printer.PrinterTypeSettings.HasVerticalBorderless)
            {
                job.PaperSettings.VerticalBorderless = false;
            }

            // This runs after the vertical support check, so for such models vertical simply
            // mirrors horizontal. For example, with horizontal on and vertical off, vertical
            // becomes on.
            if (!printer.Model.HorizBorderlessWithoutVertical)
            {
                job.PaperSettings.VerticalBorderless = job.PaperSettings.HorizontalBorderless;
            }

            //for printers without Horizontal Borderless
            if (!job.PaperSettings.HorizontalBorderless && job.PaperSettings.VerticalBorderless)
            {
                // With horizontal off and vertical on, vertical is switched off, so vertical
                // borderless never stays on alone.
                job.PaperSettings.VerticalBorderless = false;
            }

            // The left margin is clamped between min and max plus the left offset; the max test
            // runs first, so if min exceeds max the min wins. The right margin is always forced to
            // min plus the right offset. Example in one unit: with min 0, max 3 and left offset 1,
            // left 5 becomes 4, left 0.5 becomes 1, and right becomes 0 plus the right offset.
            if (job.PaperSettings.HorizontalBorderless)
            {
                if (job.PaperSettings.LeftMargin >
                    UnitConverter.Convert(printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMax +
                                        printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit))
                {
                    job.PaperSettings.LeftMargin =
                        UnitConverter.Convert(
                            printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMax +
                            printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit);
                }

                if (job.PaperSettings.LeftMargin <
                    UnitConverter.Convert(printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin +
                                        printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit))
                {
                    job.PaperSettings.LeftMargin =
                        UnitConverter.Convert(
                            printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin +
                            printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit);
                }

                job.PaperSettings.RightMargin =
                    UnitConverter.Convert(
                        printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin +
                        printer.Media.DynamicalMarginOffset.OffsetRight, printerUnit, lengthUnit);
            }

            // In vertical borderless mode both top and bottom take the maximum borderless margin
            // plus their offsets, whatever the user had set.
            if (job.PaperSettings.VerticalBorderless)
            {
                job.PaperSettings.TopMargin =
                    UnitConverter.Convert(
                        printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginMax +
                        printer.Media.DynamicalMarginOffset.OffsetTop, printerUnit, lengthUnit);
                job.PaperSettings.BottomMargin =
                    UnitConverter.Convert(
                        printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginMax +
                        printer.Media.DynamicalMarginOffset.OffsetBottom, printerUnit, lengthUnit);
            }


            // These are the printer's normal minimum margins: roll or sheet values chosen by the
            // paper type, plus the media's dynamic offset, converted to the layout unit.
            double printerLeft = UnitConverter.Convert(
                (paperSettings.Roll
                     ? printer.PrinterTypeSettings.RollMargins.RollMarginLeft
                     : printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft) +
                printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit);

            double printerRight = UnitConverter.Convert(
                (paperSettings.Roll
                     ? printer.PrinterTypeSettings.RollMargins.RollMarginRight
                     : printer.PrinterTypeSettings.SheetMargins.SheetMarginRight) +
                printer.Media.DynamicalMarginOffset.OffsetRight, printerUnit, lengthUnit);

            double printerTop = UnitConverter.Convert(
                (paperSettings.Roll
                     ? printer.PrinterTypeSettings.RollMargins.RollMarginTop
                     : printer.PrinterTypeSettings.SheetMargins.SheetMarginTop) +
                printer.Media.DynamicalMarginOffset.OffsetTop, printerUnit, lengthUnit);

            double printerBottom = UnitConverter.Convert(
                (paperSettings.Roll
                     ? printer.PrinterTypeSettings.RollMargins.RollMarginBottom
                     : printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom) +
                printer.Media.DynamicalMarginOffset.OffsetBottom, printerUnit, lengthUnit);

            //for printers without Horizontal Borderless
            if (!job.PaperSettings.HorizontalBorderless)
            {
                // The job margin is reset when the printer margin stored by an earlier run differs
                // from the current one, or when the job margin is below it. A larger user margin
                // is otherwise kept. Example: with printerLeft 5 and stored 5, a left margin of 8
                // stays; with stored 4, it becomes 5.
                if (job.PaperSettings.PrinterLeftMargin != printerLeft ||
                    job.PaperSettings.LeftMargin < printerLeft)
                {
                    job.PaperSettings.LeftMargin = printerLeft;
                }

                if (job.PaperSettings.PrinterRightMargin != printerRight ||
                    job.PaperSettings.RightMargin < printerRight)
                {
                    job.PaperSettings.RightMargin = printerRight;
                }
            }

            // The same rule applies vertically, but only when vertical borderless is off.
            if (!job.PaperSettings.VerticalBorderless)
            {
                if (job.PaperSettings.PrinterTopMargin != printerTop ||
                    job.PaperSettings.TopMargin < printerTop)
                {
                    job.PaperSettings.TopMargin = printerTop;
                }

                if (job.PaperSettings.PrinterBottomMargin != printerBottom ||
                    job.PaperSettings.BottomMargin < printerBottom)
                {
                    job.PaperSettings.BottomMargin = printerBottom;
                }
            }

            // Borderless margins are recorded whatever the borderless flags are.
            job.PaperSettings.BorderlessLeftMargin =
                UnitConverter.Convert(
                    printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginLeft +
                    printer.Media.DynamicalMarginOffset.OffsetLeft, printerUnit, lengthUnit);

            job.PaperSettings.BorderlessRightMargin =
                UnitConverter.Convert(
                    printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginRight +
                    printer.Media.DynamicalMarginOffset.OffsetRight, printerUnit, lengthUnit);

            job.PaperSettings.BorderlessTopMargin =
                UnitConverter.Convert(
                    printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginTop +
                    printer.Media.DynamicalMarginOffset.OffsetTop, printerUnit, lengthUnit);

            job.PaperSettings.BorderlessBottomMargin =
                UnitConverter.Convert(
                    printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginBottom +
                    printer.Media.DynamicalMarginOffset.OffsetBottom, printerUnit, lengthUnit);

            // These must be stored after the comparisons above, because the next run compares
            // against them to detect a change in printer margins.
            job.PaperSettings.PrinterLeftMargin = printerLeft;
            job.PaperSettings.PrinterRightMargin = printerRight;
            job.PaperSettings.PrinterTopMargin = printerTop;
            job.PaperSettings.PrinterBottomMargin = printerBottom;

            // The printer-specific adjustment runs last, on values already written to the job; its
            // error is returned, but the changes made above stay in place.
            if (printer is IPrinterMarginRestriction)
            {
                IQuarorioResult quarorioResultAdaptMargins =
                        (printer as IPrinterMarginRestriction).AdaptMarginsForJobPaperSettings(job.PaperSettings, paperSettings, lengthUnit);
                if (!quarorioResultAdaptMargins.Succeeded)
                {
                    return quarorioResultAdaptMargins;
                }
            }          

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only jobs are supported; every other element kind throws.
        /// </summary>
        public IQuarorioResult VisitFrame(Frame frame)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            throw new Exception("The method or operation is not implemented.");            
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
