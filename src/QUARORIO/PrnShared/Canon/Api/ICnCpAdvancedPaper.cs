using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Attributes;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Declaration order fixes the values, so Low is 0 and High is 1; reordering changes stored and
    /// converted values.
    /// </summary>
    public enum CnDryingPosition
    {
        Low,
        High
    }

    /// <summary>
    /// Canon imagePROGRAF advanced paper interface
    /// </summary>
    public interface ICnCpAdvancedPaper : IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {

        #region Chart drying properties
        /// <summary>
        /// Gets or sets the chart drying fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [DisplayName("Chart Use Drying Fan")]
        [Description("Enables or disables the drying fan")]
        bool ChartUseDryingFan { get; set; }

        /// <summary>
        /// Gets or sets the drying level
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Chart Drying Level")]
        [Description("The drying level of chart fan")]
        CnDryingLevel ChartDryingLevel { get; set; }

        /// <summary>
        /// Gets or sets the chart drying time
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Chart Drying Time")]
        [Description("The drying time (sec) of chart fan")]
        int ChartDryingTime { get; set; }

        /// <summary>
        /// Gets or sets the chart drying position fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [TypeConverter(typeof(CanonDryingPositionConverter))]
        [DisplayName("Chart Drying Position")]
        [Description("The drying fan position")]
        CnDryingPosition ChartDryingPosition { get; set; }

        /// <summary>
        /// Gets or sets the chart use drying time limit fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [TypeConverter(typeof(BoolConverter))]
        [DisplayName("Chart Use Drying Time Limit")]
        [Description("Enables or disables the active drying time limit")]
        bool ChartUseDryingTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the chart drying time limit
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Chart Drying Time Limit")]
        [Description("The time limit (sec) of the fan office during 1 page")]
        int ChartDryingTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the chart air drying time
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Chart Air Drying Time")]
        [Description("Air drying time elapsed after the last page, to absorb the ink")]
        int ChartAirDryingTime { get; set; }

        #endregion

        #region Wedge drying properties

        /// <summary>
        /// Gets or sets the wedge drying fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [DisplayName("Wedge Use Drying Fan")]
        [Description("Enables or disables the drying fan")]
        bool WedgeUseDryingFan { get; set; }

        /// <summary>
        /// Gets or sets the drying level
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Wedge Drying Level")]
        [Description("The drying level of wedge fan")]
        CnDryingLevel WedgeDryingLevel { get; set; }

        /// <summary>
        /// Gets or sets the wedge drying time
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Wedge Drying Time")]
        [Description("The drying time (sec) of wedge fan")]
        int WedgeDryingTime { get; set; }

        /// <summary>
        /// Gets or sets the wedge drying position fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [TypeConverter(typeof(CanonDryingPositionConverter))]
        [DisplayName("Wedge Drying Position")]
        [Description("The drying fan position")]
        CnDryingPosition WedgeDryingPosition { get; set; }

        /// <summary>
        /// Gets or sets the wedge use drying time limit fan value
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [TypeConverter(typeof(BoolConverter))]
        [DisplayName("Wedge Use Drying Time Limit")]
        [Description("Enables or disables the active drying time limit")]
        bool WedgeUseDryingTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the wedge drying time limit
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Wedge Drying Time Limit")]
        [Description("The time limit (sec) of the fan office during 1 page")]
        int WedgeDryingTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the wedge air drying time
        /// </summary>
        [Category(Canon.Consts.DryingCategory)]
        [IsReadOnly]
        [DisplayName("Wedge Air Drying Time")]
        [Description("Air drying time elapsed after the last page, to absorb the ink")]
        int WedgeAirDryingTime { get; set; }

        #endregion
    }
}
