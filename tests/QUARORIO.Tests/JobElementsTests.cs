/*
 * Checks job element behaviour in memory, without a database. Most tests build Job, Frame,
 * ImageDef, Strip or Channel objects, run one tool, visitor or serializer on them and assert on
 * the fields it changed. Where a visitor needs the system, ICPSystem and its pools are
 * WorkflowCommandTests.Answering proxies. One test reaches a private method of
 * OpenColorChannelsRedefinitionVisitor by reflection, and one reads the workflow defaults file
 * from the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Layers;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // Job elements as a job holds them: layer jobs ordered for printing, images written to and read back from the
    // job's XML, a channel's print order after its colour is redefined, the strips of a frame being nested and a
    // workflow's settings mapped onto an image.
    public class JobElementsTests
    {
        [Fact]
        public void RelatedLayersOfAnEarlierRootKeepLaterRootsFromTakingTheirOrder()
        {
            var job = new Job();
            var first = new LayerJob { LayerOrder = 10 };
            var second = new LayerJob { LayerOrder = 11 };
            var third = new LayerJob { LayerOrder = 12 };
            // The related layers start below the roots, at orders 1 and 2, but name first as
            // RelatedTo, and first lists both in RelatedLayers.
            var related1 = new LayerJob { LayerOrder = 1, RelatedTo = first.ID };
            var related2 = new LayerJob { LayerOrder = 2, RelatedTo = first.ID };
            first.RelatedLayers = new List<Guid> { related1.ID, related2.ID };
            foreach (ILayerJob layer in new[] { first, second, third, related1, related2 })
                ((ILayerJobsAccess)job).Add(layer);

            // Expected renumbering: first keeps 10 and its related layers follow it at 11 and 12.
            // second and third then move from 11 and 12 to 13 and 14, because the related layers
            // now hold those orders.
            LayerJobTools.UpdateLayerOrder(job);

            int[] orders = new[] { first, related1, related2, second, third }.Select(l => l.LayerOrder).ToArray();
            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, orders);
        }

        /// <summary>
        /// Makes a channel with a new ColorDefinition of the given colour and print order; several
        /// tests below use it.
        /// </summary>
        private static Channel ChannelAt(ChannelType color, int printOrder)
        {
            var channel = new Channel { ColorDefinition = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition() };
            channel.ColorDefinition.ChannelColor = color;
            channel.ColorDefinition.PrintOrder = printOrder;
            return channel;
        }

        // A channel redefined to a profile colour in an image without profile colours goes to the end of the print order.
        [Fact]
        public void ChannelRedefinedToAProfileColourWithoutOthersPrintsLast()
        {
            var image = new ImageDef();
            // Cyan, magenta and yellow at print orders 0, 1 and 2.
            Channel cyan = ChannelAt(ChannelType.Cyan, 0), magenta = ChannelAt(ChannelType.Magenta, 1), yellow = ChannelAt(ChannelType.Yellow, 2);
            image.Channels = new List<IChannel> { cyan, magenta, yellow };
            // GetUninitializedObject runs no constructor, so every field of the visitor is left at
            // its default.
            var visitor = FormatterServices.GetUninitializedObject(typeof(OpenColorChannelsRedefinitionVisitor));

            // The private method is found by its name, so renaming it breaks this test at run time
            // rather than at compile time.
            typeof(OpenColorChannelsRedefinitionVisitor).GetMethod("AddColorToMXNBlockIfNeeded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(visitor, new object[] { cyan, image });

            // Cyan moves from 0 to the end at 2, and magenta and yellow each move up one place, to
            // 0 and 1.
            Assert.Equal(new[] { 2, 0, 1 }, new[] { cyan, magenta, yellow }.Select(c => c.ColorDefinition.PrintOrder).ToArray());
        }

        // A colour redefined in a job of one image and two plate strips (ChannelsManager starts the redefinition on
        // the job): both strips take the image's background channels.
        [Fact]
        public void TwoPlateStripsOfOneImageTakeItsBackgroundChannels()
        {
            var image = new ImageDef { ColorProcess = new ColorProcessStandard(), Channels = new List<IChannel>() };
            // The image has no channels of its own but one spot background channel, which each
            // strip is expected to take.
            image.BackgroundChannels.Channels.Add(ChannelAt(ChannelType.Spot, 0));
            var job = new Job();
            var frame = new Frame();
            frame.AddChild(image);
            job.AddChild(frame);
            // Two plate strips, each placed in a frame of its own next to the image's frame.
            var strips = new[] { new JobStrip(), new JobStrip() };
            foreach (JobStrip strip in strips)
            {
                strip.TypeOfStrip = QUARORIO.CPTypes.Types.StripType.Plate;
                strip.ColorProcess = new ColorProcessStandard();
                var stripFrame = new Frame();
                stripFrame.AddChild(strip);
                job.AddChild(stripFrame);
            }
            var pools = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools)).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), pools).GetTransparentProxy();

            // The redefinition uses a single cyan channel and is started on the whole job.
            Assert.True(ChannelsRedefinitionVisitor.Create(new List<IChannel> { ChannelAt(ChannelType.Cyan, 0) }, job, system).Start(job).Succeeded);

            // Each strip must end with exactly one background channel: neither none nor a
            // duplicate.
            Assert.All(strips, s => Assert.Single(s.BackgroundChannels.Channels));
        }

        // Nesting a frame of three strips on a job whose workflow measures two strips.
        [Fact]
        public void FrameWithMoreStripsThanTheWorkflowMeasuresIsVisited()
        {
            var job = new Job();
            // An empty PrinterAdvanced element, so the job settings name no device.
            job.ColorProcess.PrinterAdvanced = "<PrinterAdvanced />";
            var frame = new Frame();
            for (int i = 0; i < 3; i++)
                frame.AddChild(new Strip());
            // Two device entries for three strips: the third strip has no entry of its own, and
            // the visit must still succeed.
            var visitor = new PrinterMeasurementDeviceChangeStripVisitor(job, new List<Guid> { Guid.Empty, Guid.Empty }, null, null, null, null);

            Assert.True(visitor.VisitFrame(frame).Succeeded);
        }

        // The strip check started on a job whose settings name no measuring device, after the visitor was made for a
        // job that named one: the job's internally measured strip keeps its device.
        [Fact]
        public void JobNamingNoDeviceKeepsItsStripsDevice()
        {
            var named = new Job();
            // The visitor below is built from this job, whose job settings name a device.
            named.ColorProcess.PrinterAdvanced = "<PrinterAdvanced><JobSettings><ExpectedMeasurementDevice><MeasurementDevice>CM_20</MeasurementDevice>"
                + "</ExpectedMeasurementDevice></JobSettings></PrinterAdvanced>";
            var job = new Job();
            job.ColorProcess.PrinterAdvanced = "<PrinterAdvanced />";
            Guid device = Guid.NewGuid();
            // The strip is enabled, measured internally and carries its own device.
            var strip = new Strip { Enable = true, MeasureInternal = true, Name = "Control", MeasurementDevice = device };
            var frame = new Frame();
            frame.AddChild(strip);
            job.AddChild(frame);
            var stripTypes = new[] { new QUARORIO.CPTypes.Types.StripCacheItem(Guid.NewGuid(), Guid.NewGuid(), "Control", "", "", 10, 10, LengthUnit.mm,
                QUARORIO.CPTypes.Types.StripType.Control, false, "", "", null, null) };
            // The device pool proxy is given a new GUID unlike device, and the strip pool proxy is
            // given one Control strip type.
            var pools = (QUARORIO.CPTypes.System.IMainPools)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.IMainPools),
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.IMeasurementDevicePool), Guid.NewGuid()).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.IStripPool), new object[] { stripTypes }).GetTransparentProxy()).GetTransparentProxy();
            var visitor = new PrinterMeasurementDeviceChangeStripVisitor(named, null, pools,
                (IVisitorLauncher<IFrame>)new WorkflowCommandTests.Answering(typeof(IVisitorLauncher<IFrame>)).GetTransparentProxy(),
                (IVisitorLauncher<IJobElement>)new WorkflowCommandTests.Answering(typeof(IVisitorLauncher<IJobElement>)).GetTransparentProxy(), null);

            bool changed;
            // The job passed to Start names no device. changed being false, together with the
            // unchanged device and MeasureInternal, shows the strip was left as it was.
            Assert.True(visitor.Start(job, out changed).Succeeded);
            Assert.False(changed);
            Assert.Equal(device, strip.MeasurementDevice);
            Assert.True(strip.MeasureInternal);
        }

        // A workflow's settings mapped onto an image of process and spot channels, which has no preprocessing set.
        [Fact]
        public void WorkflowSettingsMapOntoAnImageWithASpotChannel()
        {
            // The workflow defaults file is read from the Defaults folder under the application
            // base directory.
            string defaults = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "WorkflowDefaults.xml");
            var workflow = (IWorkflow)WorkflowStructureFactory.Create(File.ReadAllText(defaults));
            // A one-page PDF source with no ColorPreprocess set.
            var image = new ImageDef { ColorProcess = new ColorProcessStandard(), SourceImageDescription = new SourceImageDescription { FileName = "spot.pdf", NumberOfPages = 1 } };
            // One process channel and one DeviceN channel.
            image.Channels = new List<IChannel> { ChannelAt(ChannelType.Cyan, 0), ChannelAt(ChannelType.DeviceN, 1) };
            var frame = new Frame();
            frame.AddChild(image);

            var result = WorkflowToJobPropertiesMappingVisitor.Create(workflow, null).Start(frame);

            Assert.True(result.Succeeded, result.UserMessage);
            // The mapping must leave ColorPreprocess null.
            Assert.Null(image.ColorPreprocess);
        }

        [Fact]
        public void ImageWithADestinationChannelWithoutSourcesReadsBackItsChannelMap()
        {
            var image = new ImageDef();
            // Destination channel 0 maps to no source channels, and that empty list must survive
            // the XML round trip as its own entry.
            image.DestCh2SrcChMap[0] = new List<int>();
            image.DestCh2SrcChMap[1] = new List<int> { 2 };

            ImageDef read = GenericXmlClassSerializer<ImageDef>.LoadXmlFromString(GenericXmlClassSerializer<ImageDef>.SaveXmlToString(image));

            // Both keys come back, including the one with an empty list.
            Assert.Equal(2, read.DestCh2SrcChMap.Count);
            Assert.Empty(read.DestCh2SrcChMap[0]);
            Assert.Equal(new[] { 2 }, read.DestCh2SrcChMap[1]);
        }

        [Fact]
        public void ImageWithASourceChannelWithoutChildChannelsReadsBackItsChannelMap()
        {
            var image = new ImageDef();
            // Three cases: an inner list that is empty, an outer entry with no inner map, and a
            // full entry mapping source 5 to destinations 0 and 2.
            image.SrcCh2DestChMap[0] = new Dictionary<int, List<int>> { { 5, new List<int>() } };
            image.SrcCh2DestChMap[1] = new Dictionary<int, List<int>>();
            image.SrcCh2DestChMap[2] = new Dictionary<int, List<int>> { { 5, new List<int> { 0, 2 } } };

            ImageDef read = GenericXmlClassSerializer<ImageDef>.LoadXmlFromString(GenericXmlClassSerializer<ImageDef>.SaveXmlToString(image));

            // All three outer keys come back, each with its inner content intact.
            Assert.Equal(3, read.SrcCh2DestChMap.Count);
            Assert.Empty(read.SrcCh2DestChMap[0][5]);
            Assert.Empty(read.SrcCh2DestChMap[1]);
            Assert.Equal(new[] { 0, 2 }, read.SrcCh2DestChMap[2][5]);
        }

        // An image's XMP with MatchMyColor channels in two descriptions gives the channels of the later one, the
        // description it also hands back as the colour node.
        [Fact]
        public void XmpWithChannelsInTwoDescriptionsGivesTheLaterOnes()
        {
            // All three XML prefixes bind to this one namespace string.
            const string ns = "http://www.w3.org/2001/XMLSchema-instance";
            var description = new XMPSourceImageDescription
            {
                XMP = "<x:xmpmeta xmlns:x='" + ns + "' xmlns:rdf='" + ns + "' xmlns:mmcPrint='" + ns + "'><rdf:RDF>"
                    + "<rdf:Description><mmcPrint:channels><rdf:Seq><rdf:li><mmcPrint:name>Cyan</mmcPrint:name></rdf:li></rdf:Seq></mmcPrint:channels></rdf:Description>"
                    + "<rdf:Description><mmcPrint:channels><rdf:Seq><rdf:li><mmcPrint:name>Spot 1</mmcPrint:name></rdf:li></rdf:Seq></mmcPrint:channels></rdf:Description>"
                    + "</rdf:RDF></x:xmpmeta>"
            };

            // colours is keyed by vendor and then by channel name. colourNode is the XML text of
            // the description that was picked.
            QUARORIO.CPTypes.StaticFct.ImageXMPUtilities.GetXmpColorDefinition(description, out var colours, out string colourNode);

            // Only Spot 1 is returned, so the earlier description's Cyan is not merged in.
            Assert.Equal(new[] { "Spot 1" }, colours[QUARORIO.CPTypes.StaticFct.ImageXMPUtilities.XMPVendor.MatchMyColor].Keys);
            Assert.Contains("Spot 1", colourNode);
        }

        // An image's resolution in dots per centimetre is compared with the profile's in dots per inch: 100 dpcm is 254 dpi.
        [Fact]
        public void ResolutionInDotsPerCentimetreConvertsToDotsPerInch()
        {
            // The precision of 2 compares the result to two decimals.
            Assert.Equal(254, QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(100, ResolutionUnit.DotPerCentimeter, ResolutionUnit.dpi), 2);
        }
    }
}
