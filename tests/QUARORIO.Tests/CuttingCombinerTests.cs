using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.Printer.Cutting;
using Xunit;

namespace QUARORIO.Tests
{
    // A print job's cut images are written as cut path files (.ccp) for the cutter: XmlJobMaker.CombineCuttingSideJob
    // hands each image's clip, its placement on the sheet and the page's perforation to CuttingCombiner.
    public class CuttingCombinerTests
    {
        [Fact]
        public void CutPathHoldsPerforationAndTheClipCornersPlacedOnTheSheet()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ccp");
            var clip = new Clip(true, 0, 100, 0, 50);
            ICTM placement = new CTM(2, 0, 0, 1, 10, 20); // twice as wide, moved by (10, 20)
            var cuts = new List<KeyValuePair<KeyValuePair<Clip, ICTM>, string>>
            {
                new KeyValuePair<KeyValuePair<Clip, ICTM>, string>(new KeyValuePair<Clip, ICTM>(clip, placement), "image 1")
            };
            try
            {
                new CuttingCombiner().CombineCuttingInformation(cuts, file,
                    new List<PerforationConfiguration> { new PerforationConfiguration { PerforationCutLenght = 5, PerforationBarLenght = 1.5 } });

                var doc = new XmlDocument();
                doc.Load(file);
                Assert.Equal("1.5", doc.SelectSingleNode("CutPaths/Perforation/BarLength").InnerText);
                Assert.Equal("image 1", doc.SelectSingleNode("CutPaths/CutPath/Description").InnerText);
                XmlNodeList points = doc.SelectNodes("CutPaths/CutPath/Point");
                Assert.Equal(4, points.Count);
                Assert.Equal("210", points[2].Attributes["x"].Value); // bottom right: 2 * 100 + 10
                Assert.Equal("70", points[2].Attributes["y"].Value);  // 50 + 20
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
