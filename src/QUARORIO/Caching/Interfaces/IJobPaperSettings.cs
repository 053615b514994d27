using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    // Contains all imposition settings supported per each level. 
    // Imposition settings for external and internal measurement strips are supported by ColorServerSettings class 
    public interface IJobPaperSettings
    {
        // Jobs, Variable and Pattern
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        bool FixedLength { get; set; }
        /// <summary>
        /// Tagged with the same PaperSize use case as FixedLength, so both belong to the same
        /// validation grouping.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double FixedLengthSize { get; set; }
        /// <summary>
        /// Read-only, so the upper bound for FixedLengthSize cannot be changed through this
        /// interface.
        /// </summary>
        double MaxFixedLength { get; }
        /// <summary>
        /// Reflects the orientation of the media along the printing rollers of the printer.
        /// A simple paper with a width of 210 mm (A4) will have PO.Vertical in this orientation.
        /// This information is required for the right position calculation of the content at the output end of the printer.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        PaperOrientation PaperOrientation { get; set; }
        // ### - Horizontal Border
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        bool HorizontalBorderless { get; set; }
        // ### - Vertical Border 
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        bool VerticalBorderless { get; set; }
        // ### - Top-Bottom
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double TopMargin { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double BottomMargin { get; set; }
        // ### - Left-Right
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double LeftMargin { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double RightMargin { get; set; }
        // ### - Top-Bottom
        double BorderlessTopMargin { get; set; }
        /// <summary>
        /// Unlike the regular and printer margins, the four borderless margins carry no
        /// ValidationUseCase attribute.
        /// </summary>
        double BorderlessBottomMargin { get; set; }
        // ### - Left-Right
        double BorderlessLeftMargin { get; set; }
        double BorderlessRightMargin { get; set; }
        /// <summary>
        /// The printer margins are kept apart from TopMargin through RightMargin. All four are
        /// tagged PaperSize.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double PrinterTopMargin { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double PrinterBottomMargin { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double PrinterLeftMargin { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double PrinterRightMargin { get; set; }
    }
}
