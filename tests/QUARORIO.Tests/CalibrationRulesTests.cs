using QUARORIO.DeviceCalibration;
using Xunit;

namespace QUARORIO.Tests
{
    // Calibration set > rules (QuarorioCaliContainerRuleCtrl): an edited customer rule is stored with GetXml and
    // read back with SetXml (CalibrationRulesFactory.CreateEx).
    public class CalibrationRulesTests
    {
        [Fact]
        public void CustomerAverageDeltaLIsKeptOnSave()
        {
            ICalibrationRules rules = CalibrationRulesFactory.CreateEx();
            rules.CreateCustomerRuleFromReferenceRuleIfNotExist();
            rules.AverageDeltaL = 0.5;

            string ruleXml, customizedRuleXml;
            rules.GetXml(out ruleXml, out customizedRuleXml);
            ICalibrationRules loaded = CalibrationRulesFactory.CreateEx(ruleXml, customizedRuleXml);

            Assert.Equal(0.5, loaded.AverageDeltaL);
        }
    }
}
