using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using QUARORIO.PrnService.Common.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Mutoh;
using Xunit;

namespace QUARORIO.Tests
{
    // The printer side shared by the program and the RIP service: the action pool's sync loop, printer status words and
    // the media settings sent to the printer, and a job's measure job.
    public class PrnSharedTests
    {
        // The pool's sync loop (DbSyncThread) keeps running while its database work fails; closing the printer subsystem
        // (PrinterClientSubsystemComposer.Shutdown) stops it and waits for it.
        [Fact]
        public void SyncLoopStopsWhileItsWorkFails()
        {
            var loop = new DbSyncThread();
            loop.DoRegularWork += (sender, e) => { throw new InvalidOperationException("database not reachable"); };
            loop.Start();
            Thread.Sleep(300);
            Task stop = Task.Run(() => loop.Stop());
            Assert.True(stop.Wait(10000), "Stop did not return");
            Assert.Equal(DbSyncThread.States.Inactive, loop.State.CurrentState);
        }

        // A Mutoh printer reports its heater as ready alongside what it is doing: while printing it is printing.
        [Fact]
        public void MutohPrintingWithTheHeaterReadyReportsPrinting()
        {
            var status = new MutohPrinterStatusRequest();
            status.Status = (int)(MutohStatusEnum.Printing | MutohStatusEnum.HeaterReady);
            Assert.Equal((int)MutohStatusEnum.Printing, status.Status);
        }

        // The HP L25500 job ticket takes the paper's media settings as they are; its numbers keep the decimal point on a
        // machine with German regional settings.
        [Fact]
        public void HpMediaSettingsKeepTheDecimalPointUnderAGermanCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var paper = new HpPaper { _dryPowerMin = 0.5, _mediaName = "Proof paper" };
                Assert.Contains("<DryPowerMin>0.5</DryPowerMin>", paper.MediaManagementXml);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // A job's measure job may come without any Chart element; taking over the job settings (in inches here) keeps
        // it without charts, and it then needs no label.
        [Fact]
        public void MeasureJobWithoutChartsTakesOverTheJobSettings()
        {
            var measureJob = (CpMeasureJob)new XmlSerializer(typeof(CpMeasureJob)).Deserialize(new StringReader("<MeasureJob />"));
            var jobXml = new Cp05PrintJobDeserialized { ImageSerialized = new Cp05PrintJobDeserialized.CpImage[0], usedUnit = "inch" };
            measureJob.UpdateFrom(jobXml);
            Assert.Empty(measureJob.ValidCharts);
            Assert.False(measureJob.NeedsLabel);
        }
    }
}
