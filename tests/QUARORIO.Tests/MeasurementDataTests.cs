/*
 * Checks both directions between chart patches and measurement data. MeasuredPatch builds a patch
 * with the given cyan, a Lab color with the given lightness, and a three-point spectrum with one
 * reflectance at 400, 410 and 420. GetMeasurementData must return the values of the patch it is
 * asked for at index 0. SimMeasurementData must parse tab-separated CGATS text into patches.
 */
using System.Collections.Generic;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using Xunit;

namespace QUARORIO.Tests
{
    // Measured chart pages become measurement data (MeasurementDataConversion), and measurement text in
    // CGATS form becomes chart patches again (SimMeasurementData).
    public class MeasurementDataTests
    {
        private static QUARORIOChartPatch MeasuredPatch(double cyan, double lightness, double reflectance)
        {
            var patch = new QUARORIOChartPatch(new BraraNexCMYK(cyan, 0, 0, 0), true, 0, 0, 0, 0);
            patch.AddColor(new BraraNexLab(lightness, 0, 0));
            patch.AddColor(new BraraNexSpectrum(new double[] { reflectance, reflectance, reflectance }, new[] { "400", "410", "420" }));
            return patch;
        }

        [Fact]
        public void DataOfOnePatchHoldsThatPatchsSpectrum()
        {
            var page = new QUARORIOChartPageCMYK { Measured = true };
            page.Patches.Add(MeasuredPatch(0, 95, 0.9));
            page.Patches.Add(MeasuredPatch(100, 55, 0.2));

            // Asks for the second patch alone, so index 0 of the data must hold reflectance 0.2
            // and L 55, not the first patch's 0.9 and 95.
            var data = MeasurementDataConversion.GetMeasurementData(page, page.Patches[1]);

            Assert.Equal(new double[] { 0.2, 0.2, 0.2 }, data.GetSpectrum(0));
            Assert.Equal(55, data.GetLab(0)[0]);
        }

        [Fact]
        public void TabSeparatedMeasurementTextWithSampleNamesIsRead()
        {
            string text = "CGATS.17\r\n"
                + "BEGIN_DATA_FORMAT\r\n"
                + "SAMPLE_ID\tSAMPLE_NAME\tCMYK_C\tCMYK_M\tCMYK_Y\tCMYK_K\tLAB_L\tLAB_A\tLAB_B\r\n"
                + "END_DATA_FORMAT\r\n"
                + "NUMBER_OF_SETS\t2\r\n"
                + "BEGIN_DATA\r\n"
                + "1\tPaper\t0\t0\t0\t0\t95.1\t0.2\t-1.5\r\n"
                + "2\tCyan\t100\t0\t0\t0\t55.4\t-37.2\t-50.1\r\n"
                + "END_DATA\r\n";
            var patches = new List<QUARORIOChartPatch>();

            // The constructor fills the list passed by ref with one patch per data row.
            new SimMeasurementData(ref patches, text);

            Assert.Equal(2, patches.Count);
            // Row 2 is the cyan patch: CMYK_C 100 lands in PositionColor, while LAB_L and LAB_B
            // land in MeasuredLabColor under L and b.
            Assert.Equal(100, patches[1].PositionColor["C"]);
            Assert.Equal(55.4, patches[1].MeasuredLabColor["L"]);
            Assert.Equal(-50.1, patches[1].MeasuredLabColor["b"]);
        }
    }
}
