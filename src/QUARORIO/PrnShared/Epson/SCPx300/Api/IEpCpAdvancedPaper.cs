/*
 * Declares the Epson drying and print settings that the advanced paper contracts gain.
 * ComponentModel attributes place each member in the Drying or Print grid category with a display
 * name and a description, Bindable makes its visibility depend on a named setting, and IsReadOnly
 * stops edits. EpCpAdvancedPaper implements the interface; its CopyFrom copies each member across
 * only when the source implements this interface too.
 */
using System.ComponentModel;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Attributes;
using BindableAttribute = QUARORIO.PrnShared.Common.Attributes.BindableAttribute;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.SCPx300.Api
{
    /// <summary>
    /// Same members and attributes as the other Epson advanced paper interfaces; keep them in step.
    /// </summary>
    public interface IEpCpAdvancedPaper : IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        /// <summary>
        /// Defaults to on in the implementation, as does the fan flag below.
        /// </summary>
        [Category(Consts.Drying),DisplayName("Drying"),Description("Enables or disables active drying")]
        bool ActiveDryingEnabled { get; set; }

        [Category(Consts.Drying), DisplayName("Fan during printing"), Description("Enables or disables fan during printing")]
        bool FanDuringPrintingEnabled { get; set; }
        
        /// <summary>
        /// The implementation starts at 80 and does not check the range.
        /// </summary>
        [Category(Consts.Drying), DisplayName("Drying Power"), Description("Heater, fan power level")]
        int ActiveDryingPower { get; set; }

        /// <summary>
        /// Seconds by the description; the implementation default is 120.
        /// </summary>
        [Category(Consts.Drying), DisplayName("Drying Time"), Description("Drying Time (sec)")]
        int ActiveDryingTime { get; set; }

        /// <summary>
        /// Seconds after printing ends; the implementation default is 5.
        /// </summary>
        [Category(Consts.Drying), DisplayName("Air Drying Time"), Description("Air Drying time after end of printing (sec)")]
        int AirDryingTime { get; set; }

        /// <summary>
        /// Display name is Print passes although the member is DryingScan; read-only in the grid.
        /// </summary>
        [Category(Consts.Print),DisplayName("Print passes"),Description("Print passes"),IsReadOnly]
        int DryingScan { get; set; }

        /// <summary>
        /// Held as an int with no range check in the implementation.
        /// </summary>
        [Category(Consts.Print), DisplayName("Platen Gap"), Description("Platen Gap Mode")]
        int PlatenGapInt { get; set; }

        /// <summary>
        /// Held as an int; the implementation field starts at 0.
        /// </summary>
        [Category(Consts.Print), DisplayName("Roll Tension"), Description("Roll Tension Level")]
        int RollTensionInt { get; set; }

        /// <summary>
        /// The only double among these settings; it defaults to 3.0.
        /// </summary>
        [Category(Consts.Print), DisplayName("Paper thickness"), Description("Paper thickness")]
        double PaperThickness { get; set; }
        
        /// <summary>
        /// Shown only when Advanced.Epson.VacuumVisible allows it.
        /// </summary>
        [Category(Consts.Print), DisplayName("Vacuum"), Description("Vacuum level"), Bindable("Advanced.Epson.VacuumVisible")]
        int Vacuum { get; set; }

        /// <summary>
        /// Typed by the CPTypes enum, so the grid offers a fixed set of choices.
        /// </summary>
        [Category(Consts.Print), DisplayName("Paper feed adjustment"), Description("Paper feed adjustment method")]
        PaperFeedAdjustmentMode PaperFeedAdjustmentMode { get; set; }

        /// <summary>
        /// Shown only when Advanced.Epson.FeedingAdjustmentOffsetVisible allows it.
        /// </summary>
        [Category(Consts.Print), DisplayName("Feeding Adjustment Offset"), Description("Feeding adjustment amount"),Bindable("Advanced.Epson.FeedingAdjustmentOffsetVisible")]
        int FeedingAdjustmentOffset { get; set; }

        /// <summary>
        /// Read-only in the grid.
        /// </summary>
        [Category(Consts.Print), DisplayName("Feeding Adjustment"), Description("Feeding adjustment level"), IsReadOnly]
        int FeedingAdjustment { get; set; }
    }
}
