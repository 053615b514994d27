using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.JobElements;
using Xunit;

namespace QUARORIO.Tests
{
    // A job label's fields come from LabelTypes.xml beside the program (LabelTypeList), read by Label's
    // static list (MakeStaticLabelList) and by the label template dialog (MakeLabelList, MakeGroupList).
    public class LabelTypeListTests
    {
        [Fact]
        public void EveryFieldOfLabelTypesXmlIsReadWithItsGroupPriority()
        {
            var file = new XmlDocument();
            file.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LabelTypeList.FileName));

            Assert.True(Label.MakeStaticLabelList(out List<LabelElementConst> labels, out Dictionary<string, int> groups));
            Assert.Equal(file.SelectNodes("LabelTypes/Labels").Count, labels.Count);
            Assert.Equal(1, groups["Calibration Information"]);

            LabelElementConst dynamicField = labels.Single(l => l.Content == LabelContentType.DynamicPlugInKey);
            Assert.True(dynamicField.IsDynamic);
            Assert.False(dynamicField.Visible);

            Assert.True(Label.MakeGroupList(out Dictionary<LabelGroupType, int> byGroup));
            Assert.Equal(4, byGroup[LabelGroupType.Labels]);
        }
    }
}
