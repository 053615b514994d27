/*
 * Declares the JV33 advanced paper settings, all in the print category and all integers:
 * absorption fan, media feed speed, standby and off times, and pre, print and post heater
 * temperatures.
 */
using System.ComponentModel;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;


namespace QUARORIO.PrnShared.Mimaki.JV33.Api
{
    /// <summary>
    /// Takes on the shared parent and legacy paper contracts and adds only the settings below.
    /// </summary>
    public interface IMiJvCpAdvancedPaperProperties : IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        [Category(Consts.Print)]
        [DisplayName("Absorption fan")]
        [Description("Absorption fan")]
        int AbsorptionFan { get; set; }

        [Category(Consts.Print)]
        [DisplayName("Feed speed")]
        [Description("Media feed speed")]
        int MediaFeedSpeed { get; set; }
     
        [Category(Consts.Print)]
        [DisplayName("Standby time")]
        [Description("Standby temperature setting time")]
        int StandbyTime { get; set; }
  
        [Category(Consts.Print)]
        [DisplayName("Off Time")]
        [Description("Off Time")]
        int OffTime { get; set; }
  
        /// <summary>
        /// Each of the three heater temperatures is a separate integer that is set on its own.
        /// </summary>
        [Category(Consts.Print)]
        [DisplayName("Pre heater")]
        [Description("Pre heater temperature Setting")]
        int PreHeater { get; set; }
  
        [Category(Consts.Print)]
        [DisplayName("Print heater")]
        [Description("Print heater temperature Setting")]
        int PrintHeater { get; set; }
  
        [Category(Consts.Print)]
        [DisplayName("Post heater")]
        [Description("Post heater temperature Setting")]
        int PostHeater { get; set; }
    }
}
