/*
 * Rewrites the gradation file references of one spot color set after import. It first collects
 * file pairs from the set's XML node, keeping only entries whose current path differs from the
 * original one. It then walks the set's color items and points each color that used an old path at
 * the new file through the gradation tool. The method returns early when the node has no gradation
 * list or no path has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.ExportImport.CommonHelpers
{
    class CommonSpotSetHelpers
    {
        public static void UpdateGradations(SpotColorDetail spotColorDetail, ISpotSetTool spotSetTool, IDb3Connector spotColorGradationTool, XmlNode spotSetDetailNode)
        {
            var gradationFileNodes = spotSetDetailNode.SelectNodes("GradationFiles/GradationFile");
            if (gradationFileNodes == null)
                return;

            var gradationPairs = new List<GradationPair>();
            foreach (XmlNode gradationFileNode in gradationFileNodes)
            {
                // The inner text is compared with the attribute case-sensitively. For example,
                // text C:\new\g.grd with OriginalFilePath C:\old\g.grd yields a pair, while
                // identical paths yield none.
                if (gradationFileNode.Attributes != null
                    && gradationFileNode.Attributes["OriginalFilePath"] != null
                    && !gradationFileNode.InnerText.Equals(gradationFileNode.Attributes["OriginalFilePath"].Value))
                {
                    gradationPairs.Add(new GradationPair { GradationFile = gradationFileNode.InnerText, OriginalGradationFile = gradationFileNode.Attributes["OriginalFilePath"].Value });
                }
            }
            if (gradationPairs.Count == 0)
                return;

            foreach (var colorDefinition in spotSetTool.GetColorItemsForSpotSetDetail(spotColorDetail))
            {
                // Matching here ignores case. A color whose gradation is c:\OLD\g.grd still
                // matches the pair above and gets C:\new\g.grd. If two pairs share the same
                // original path, Find takes the first one in document order.
                if (!String.IsNullOrEmpty(colorDefinition.Gradation)
                    && gradationPairs.Any(x => x.OriginalGradationFile.Equals(colorDefinition.Gradation, StringComparison.InvariantCultureIgnoreCase)))
                {
                    spotColorGradationTool.SetGradation(spotColorDetail.InputPath,
                                                        colorDefinition.SpotColorDbSetName,
                                                        colorDefinition.ColorName,
                                                        gradationPairs.Find(x => x.OriginalGradationFile.Equals(colorDefinition.Gradation, StringComparison.InvariantCultureIgnoreCase)).GradationFile);
                }
            }
        }

        private class GradationPair
        {
            public string GradationFile { get; set; }
            public string OriginalGradationFile { get; set; }
        }
    }
}
