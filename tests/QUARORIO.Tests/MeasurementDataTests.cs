/*
 * Tests turn measured chart pages into measurement data, check measured strips against a
 * standard's cyan target, average strips into that target, and read CGATS text back into chart
 * patches. Each test builds its input in memory, as patches or as wrapper data turned into XML, or
 * in a temporary file for the standard template, and asserts on the values read back. The strip
 * tests share CyanStrip, whose patch keeps a* -37 and b* -50, so only its lightness moves it from
 * the target.
 */
using System.Collections.Generic;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Measurement;
using Xunit;

namespace QUARORIO.Tests
{
    // Measured chart pages become measurement data (MeasurementDataConversion), and measurement text in
    // CGATS form becomes chart patches again (SimMeasurementData).
    public class MeasurementDataTests
    {
        /// <summary>
        /// The flat three-band spectrum and the lightness set here tell, once read back, which
        /// patch the data came from.
        /// </summary>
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

            // Page.Patches[1] is the second patch, which the data holds at index 0; so 0.2 and L
            // 55 come back, not the first patch's 0.9 and 95.
            var data = MeasurementDataConversion.GetMeasurementData(page, page.Patches[1]);

            Assert.Equal(new double[] { 0.2, 0.2, 0.2 }, data.GetSpectrum(0));
            Assert.Equal(55, data.GetLab(0)[0]);
        }

        // A measured strip of one cyan patch, as the strip list hands it to the proof-control standard check.
        private static QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer CyanStrip(double lightness)
        {
            var data = new MeasurementDataWrapper((ushort)0, (ushort)0, 0, 0, true);
            // The data is sized for one patch before results are set at index 0.
            data.InitData(1);
            data.SetCmykResults(0, 100, 0, 0, 0);
            data.SetLabResults(0, lightness, -37, -50);
            // The container takes the data in its XML form.
            return new QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer("1", "Job", "Image", "Profile", data.GetXml());
        }

        // Standards: measured strips are checked against the standard's cyan target (CheckMeasurementData); a strip
        // close to it passes, one far from it fails, and the standard keeps its target.
        [Fact]
        public void StripIsCheckedAgainstTheStandardsTargetWhichStays()
        {
            var standard = new QUARORIO.CP.Standard.StandardProofControlWrapper();
            var patch = new QUARORIO.CP.Standard.PatchOfStandard();
            patch.Ink.Cyan = 100;
            patch.Ink.Magenta = 0;
            patch.Ink.Yellow = 0;
            patch.Ink.Black = 0;
            // The target is Lab 55, -37, -50, matching the cyan ink set above.
            patch.ChangeTargetLab(new QUARORIO.BasicTypes.Definitions.Lab(55, -37, -50));
            standard.Patches.Add(patch);

            // CyanStrip(56) differs from the target only by 1 in L and passes; CyanStrip(75), 20
            // away, fails on the next line.
            Assert.True(global::CPTools.Controller.MeasurementData.CheckMeasurementData(new List<QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer> { CyanStrip(56) }, standard));
            Assert.False(global::CPTools.Controller.MeasurementData.CheckMeasurementData(new List<QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer> { CyanStrip(75) }, standard));
            // After both checks the target L is still 55, so checking did not overwrite it.
            Assert.Equal(55, standard.Patches[0].Target.L);
        }

        // Standards from measured strips (SetStandardAndCalculateAverageOfTargetValuesForPatches): a later strip that holds
        // the cyan patch twice, away from its place in the standard, counts once in the average of the strips.
        [Fact]
        public void PatchTwiceInALaterStripCountsOnceInTheAverage()
        {
            string template = System.IO.Path.GetTempFileName();
            // A one-patch cyan standard with target L 55; the same path is passed as both template
            // arguments below.
            System.IO.File.WriteAllText(template, "<Standard><Patch><Ink><C>100</C><M>0</M><Y>0</Y><K>0</K></Ink><L>55</L><a>-37</a><b>-50</b></Patch></Standard>");
            var data = new MeasurementDataWrapper((ushort)0, (ushort)0, 0, 0, true);
            // Index 0 holds a paper patch, indices 1 and 2 hold cyan, so cyan sits away from index
            // 0, its place in the standard.
            data.InitData(3);
            data.SetCmykResults(0, 0, 0, 0, 0);
            data.SetLabResults(0, 95, 0, 0);
            for (int i = 1; i < 3; i++)
            {
                data.SetCmykResults(i, 100, 0, 0, 0);
                data.SetLabResults(i, 52, -37, -50);
            }
            var second = new QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer("2", "Job", "Image", "Profile", data.GetXml());
            string error = null;
            try
            {
                var standard = global::CPTools.Controller.MeasurementData.SetStandardAndCalculateAverageOfTargetValuesForPatches(
                    new List<QUARORIO.CP.Dialogs.MeasuredStripsGUIContainer> { CyanStrip(50), second }, template, template, ref error);

                // The first strip gives L 50 and the second strip's cyan counts once at 52: (50 +
                // 52) / 2 = 51; counted twice it would be (50 + 52 + 52) / 3, about 51.33.
                // Compared to 5 decimals.
                Assert.Equal(51, standard.Patches[0].Target.L, 5);
            }
            finally
            {
                // The temporary template is deleted even when an assertion fails.
                System.IO.File.Delete(template);
            }
        }

        [Fact]
        public void TabSeparatedMeasurementTextWithSampleNamesIsRead()
        {
            // The columns are tab-separated and include SAMPLE_NAME; NUMBER_OF_SETS gives two
            // rows.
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

            new SimMeasurementData(ref patches, text);

            Assert.Equal(2, patches.Count);
            // Patches[1] is the Cyan row; its CMYK and Lab values are read by channel letter.
            Assert.Equal(100, patches[1].PositionColor["C"]);
            Assert.Equal(55.4, patches[1].MeasuredLabColor["L"]);
            Assert.Equal(-50.1, patches[1].MeasuredLabColor["b"]);
        }
    }
}
