/*
 * Declares the HP advanced paper settings, all in the print category: input tension, vacuum, cure
 * and dry temperatures with warm-up and cool-down offsets, minimum dry power and heat air flow.
 * Attributes give each entry its shown name and text, and only vacuum carries a Bindable key.
 */
using System.ComponentModel;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Attributes;
using BindableAttribute = QUARORIO.PrnShared.Common.Attributes.BindableAttribute;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.HP.Api
{
    public interface IHpCpAdvancedPaperProperties : IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        [Category(Consts.Print)]
        [DisplayName("Input Tension")]
        [Description("Input Tension")]
        int InputTension { get; set; }

        /// <summary>
        /// The Bindable key Advanced.Hp.VacuumVisible ties this entry to a named setting elsewhere.
        /// </summary>
        [Category(Consts.Print)]
        [DisplayName("Vacuum")]
        [Description("Vacuum level"), Bindable("Advanced.Hp.VacuumVisible")]
        int Vacuum { get; set; }

        /// <summary>
        /// Cure and dry each have a target temperature plus warm-up and cool-down offsets, all as
        /// integers.
        /// </summary>
        [Category(Consts.Print)]
        [DisplayName("Cure Warm Up Offset Temp")]
        [Description("Cure warm up offset temperature")]
        int CureWarmUpOffsetTemp { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Cure Temp")]
        [Description("Cure temperature")]
        int CureTemp { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Cure CoolDown Offset Temp")]
        [Description("Cure cooldown offset temperature")]
        int CureCoolDownOffsetTemp { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Dry WarmUp Offset Temp")]
        [Description("Dry warm up offset temperature")]
        int DryWarmUpOffsetTemp { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Dry Temp")]
        [Description("Dry temperature")]
        int DryTemp { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Dry CoolDown Offset Temp")]
        [Description("Dry cooldown offset temperature")]
        int DryCoolDownOffsetTemp { get; set; }

        /// <summary>
        /// DryPowerMin is the only double here; every other value is an int.
        /// </summary>
        [Category(Consts.Print)]
        [DisplayName("Dry Power Min")]
        [Description("Dry power minimum")]
        double DryPowerMin { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Heat Air Flow")]
        [Description("Heat air flow")]
        int HeatAirFlow { get; set; }
    }
}
