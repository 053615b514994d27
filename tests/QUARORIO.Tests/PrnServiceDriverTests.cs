/*
 * Tests of printer service driver parts, each built straight from literal input and checked on one
 * result. The parts are gradation curves interpolated into 16-bit lookup tables, CGATS measurement
 * text whose set count the parsers check, ink status codes, an HP alert round-tripped through
 * XmlSerializer, and printer commands compared byte by byte. Each test makes its own objects, so
 * no state passes between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using QUARORIO.CP.Printer;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnService.Driver.Common.Gradations;
using QUARORIO.PrnService.Driver.Epson.Measurement;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnService.Driver.Hp.Measurement;
using QUARORIO.PrnService.Driver.FileOut;
using QUARORIO.PrnService.Driver.HP.LFP.WebAccess;
using QUARORIO.PrnService.Driver.Mimaki;
using QUARORIO.PrnService.Driver.Roland;
using QUARORIO.PrnShared.Common.CpAction;
using Xunit;

namespace QUARORIO.Tests
{
    // Printer service driver: gradation curves for the rasterizer (Channel, GradationTools), the measurement
    // results the printers send back, ink alerts and printer commands.
    public class PrnServiceDriverTests
    {
        [Fact]
        public void SymmetricGradationGivesSymmetricCurve()
        {
            // The gradation rises from 0 to 50 at x=50 and falls back to 0, so it mirrors about
            // the middle x value.
            var channel = new Channel(new double[] { 0, 25, 50, 75, 100 },
                new[] { new double[] { 0, 25, 50, 25, 0 } });

            // With 11 entries the middle index is 5, so indices 4 and 6 are mirror positions and a
            // symmetric input must give them equal values.
            ushort[,] lut = GradationTools.Interpolate(11, new[] { channel[0] });

            Assert.Equal(lut[0, 4], lut[0, 6]);
        }

        [Fact]
        public void LoadedGradationCanBeInterpolated()
        {
            // The stream gives the column and row counts, then the x values, then one identity
            // gradation row: 0, 50 and 100 map to themselves.
            const string text = "data_columns 3\ndata_rows 1\nx_data_start\n0 50 100\ngradation_data_start\n0 50 100\n";
            var channel = new Channel(new MemoryStream(Encoding.ASCII.GetBytes(text)));

            ushort[,] lut = GradationTools.Interpolate(3, new[] { channel[0] });

            // On the 0..65535 scale the midpoint 50% is 65535 × 0.5 = 32767.5, which the expected
            // table holds as 32768.
            Assert.Equal(new ushort[] { 0, 32768, 65535 }, GradationTools.Matrix2Vertor(lut));
        }

        [Fact]
        public void MeasurementWithOtherSetCountIsRejected()
        {
            // The data holds two sets (NUMBER_OF_SETS 2), so the constructor arguments 1 and 1
            // must make it throw rather than accept the data.
            const string result = "CGATS.17\nINSTRUMENTATION \"SpectroProofer\"\nMEASUREMENT_SOURCE \"Illumination=D50\"\n"
                + "NUMBER_OF_FIELDS 5\nBEGIN_DATA_FORMAT\nSAMPLE_ID SPECTRAL_400 LAB_L LAB_A LAB_B\nEND_DATA_FORMAT\n"
                + "NUMBER_OF_SETS 2\nBEGIN_DATA\n1 0.5 50.0 1.0 -1.0\n2 0.6 60.0 2.0 -2.0\nEND_DATA\n";

            Assert.Throws<ApplicationException>(() => new EpMeasurementData(result, 1, 1));
        }

        [Fact]
        public void CanonInkAlertForUnknownColorLeavesInkSetUnchanged()
        {
            var inks = new CanonInkSet();
            // An alert code that maps to no known colour must add no entry to the ink set.
            inks.UpdateInk(0x81010A);
            Assert.Empty(inks.InkSet);
        }

        [Fact]
        public void EpsonMatteBlackCartridgeIsReported()
        {
            var ink = new EpStatusItemInk(0x00, 0x00, 80, 100);
            Assert.Equal(InkColorEnum.MatteBlack, ink.Color);
        }

        [Fact]
        public void HpMeasurementWithOtherSetCountIsRejected()
        {
            // This result declares one set while the constructor is given 2 and 2, so it must
            // throw as well.
            string raw = string.Join("\n",
                "CGATS.17",
                "INSTRUMENTATION \"iSis\"",
                "NUMBER_OF_SETS 1",
                "NUMBER_OF_FIELDS 12",
                "BEGIN_DATA_FORMAT",
                "SAMPLE_ID RASTER_COL RASTER_ROW X Y LAB_L LAB_A LAB_B A B C SPECTRAL_400",
                "END_DATA_FORMAT",
                "BEGIN_DATA",
                "1 1 1 0 0 95.5 -0.5 2.1 0 0 0 0.81",
                "END_DATA");
            Assert.Throws<ApplicationException>(() => new HpMeasurementData(raw, 2, 2));
        }

        [Fact]
        public void RolandResetStartsWithPrinterReset()
        {
            byte[] data = null;
            // ResetJob fills the null array passed by ref; it must begin with ESC E and then ESC
            // %.
            RlPrinterJobLanguageBase.ResetJob(ref data);
            Assert.Equal(new byte[] { 0x1B, (byte)'E', 0x1B, (byte)'%' }, data.Take(4));
        }

        [Fact]
        public void LayerJobKnowsItPrintsTheLastLayer()
        {
            using (var job = new FileOutHwPrintJob())
            {
                // The last-layer flag set on the CpLayerJob must show on the job after InitLayer.
                job.InitLayer(new CpLayerJob { LastLayer = true });
                Assert.True(job.LastLayer);
            }
        }

        [Fact]
        public void HpAlertKeepsEveryParameter()
        {
            const string xml = "<Alert><AlertID>1</AlertID><Parameters>"
                + "<Parameter name=\"a\">1</Parameter><Parameter name=\"b\">2</Parameter></Parameters></Alert>";
            var serializer = new XmlSerializer(typeof(Alert));
            var alert = (Alert)serializer.Deserialize(new StringReader(xml));

            var written = new StringWriter();
            serializer.Serialize(written, alert);
            // Counting "<Parameter " in the re-serialized text shows whether both parameters came
            // through deserializing and writing.
            Assert.Equal(2, Regex.Matches(written.ToString(), "<Parameter ").Count);
        }

        [Fact]
        public void MimakiImagePositionSendsTheDirectionLetter()
        {
            var stream = new MemoryStream();
            MiCommands.ImagePosition(new BinaryWriter(stream), "X", true, 1);
            // After 'Q' and the direction letter come 0x05 and 0x00, then the value 1 as a
            // little-endian 32-bit integer, as BinaryWriter writes it.
            Assert.Equal(new byte[] { (byte)'Q', (byte)'X', 0x05, 0x00, 1, 0, 0, 0 }, stream.ToArray());
        }
    }
}
