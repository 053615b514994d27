/*
 * Checks that LayerJobTools.UpdateLayerOrder renumbers three root layer jobs and two layers
 * related to the first one. Also saves ImageDef channel maps to a string with
 * GenericXmlClassSerializer, loads them into a new ImageDef and compares them entry by entry,
 * including empty lists and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.Layers;
using QUARORIO.Tools.XML;
using Xunit;

namespace QUARORIO.Tests
{
    // Job elements as a job holds them: layer jobs ordered for printing, and images written to and read back from
    // the job's XML.
    public class JobElementsTests
    {
        [Fact]
        public void RelatedLayersOfAnEarlierRootKeepLaterRootsFromTakingTheirOrder()
        {
            var job = new Job();
            var first = new LayerJob { LayerOrder = 10 };
            var second = new LayerJob { LayerOrder = 11 };
            var third = new LayerJob { LayerOrder = 12 };
            // Both related layers start below the roots and point at first through RelatedTo;
            // first also lists them in RelatedLayers.
            var related1 = new LayerJob { LayerOrder = 1, RelatedTo = first.ID };
            var related2 = new LayerJob { LayerOrder = 2, RelatedTo = first.ID };
            first.RelatedLayers = new List<Guid> { related1.ID, related2.ID };
            // The related layers are added last, after all the roots.
            foreach (ILayerJob layer in new[] { first, second, third, related1, related2 })
                ((ILayerJobsAccess)job).Add(layer);

            LayerJobTools.UpdateLayerOrder(job);

            int[] orders = new[] { first, related1, related2, second, third }.Select(l => l.LayerOrder).ToArray();
            // The related layers take 11 and 12 right after their root's 10, so second and third
            // move from 11 and 12 to 13 and 14 instead of keeping their numbers.
            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, orders);
        }

        [Fact]
        public void ImageWithADestinationChannelWithoutSourcesReadsBackItsChannelMap()
        {
            var image = new ImageDef();
            // Destination channel 0 has no source channels; the empty list must come back as an
            // empty entry rather than disappear.
            image.DestCh2SrcChMap[0] = new List<int>();
            image.DestCh2SrcChMap[1] = new List<int> { 2 };

            ImageDef read = GenericXmlClassSerializer<ImageDef>.LoadXmlFromString(GenericXmlClassSerializer<ImageDef>.SaveXmlToString(image));

            Assert.Equal(2, read.DestCh2SrcChMap.Count);
            Assert.Empty(read.DestCh2SrcChMap[0]);
            Assert.Equal(new[] { 2 }, read.DestCh2SrcChMap[1]);
        }

        [Fact]
        public void ImageWithASourceChannelWithoutChildChannelsReadsBackItsChannelMap()
        {
            var image = new ImageDef();
            // Source channel 0 maps key 5 to no channels, channel 1 has an empty dictionary, and
            // channel 2 maps key 5 to channels 0 and 2.
            image.SrcCh2DestChMap[0] = new Dictionary<int, List<int>> { { 5, new List<int>() } };
            image.SrcCh2DestChMap[1] = new Dictionary<int, List<int>>();
            image.SrcCh2DestChMap[2] = new Dictionary<int, List<int>> { { 5, new List<int> { 0, 2 } } };

            ImageDef read = GenericXmlClassSerializer<ImageDef>.LoadXmlFromString(GenericXmlClassSerializer<ImageDef>.SaveXmlToString(image));

            // All three entries must come back, including the one whose dictionary is empty.
            Assert.Equal(3, read.SrcCh2DestChMap.Count);
            Assert.Empty(read.SrcCh2DestChMap[0][5]);
            Assert.Empty(read.SrcCh2DestChMap[1]);
            Assert.Equal(new[] { 0, 2 }, read.SrcCh2DestChMap[2][5]);
        }
    }
}
