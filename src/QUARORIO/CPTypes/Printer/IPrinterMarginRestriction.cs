/*
 * Validates and adapts a job's margins for given paper settings and a length unit, and exposes the
 * sheet bottom margins for HBorderless and HBorder printing.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CPTypes.Printer
{
    public interface IPrinterMarginRestriction
    {
        /// <summary>
        /// Validity comes back through the ref flag, separate from the returned result, so a caller
        /// has to read both.
        /// </summary>
        IQuarorioResult ValidateMarginsForJobPaperSettings(IJobPaperSettings jobPaperSettings, PaperSizeSettings jobPaperSizeSettings, LengthUnit jobUnit, ref bool isValid);

        IQuarorioResult AdaptMarginsForJobPaperSettings(IJobPaperSettings jobPaperSettings, PaperSizeSettings jobPaperSizeSettings, LengthUnit jobUnit);

        double SheetBottomMarginForHBorderless { get; }

        double SheetBottomMarginForHBorder { get; }


        /// <summary>
        /// The margin properties use this Unit, which can differ from the jobUnit passed to the
        /// methods.
        /// </summary>
        LengthUnit Unit { get; }
    }
}
