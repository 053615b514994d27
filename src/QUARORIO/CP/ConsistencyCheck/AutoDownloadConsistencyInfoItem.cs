/*
 * Item subclass that always fixes the target type to DownloadAutoRepair and, once the base
 * constructor has copied the messages, stores the given file in RelatedFile.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ConsistencyCheck
{
    public class AutoDownloadConsistencyInfoItem : ConsistencyInfoItem
    {
        public AutoDownloadConsistencyInfoItem(Guid id, object tag, string shortMessage, List<string> detailMessages, string file)
            : base(id, tag, shortMessage, detailMessages, ItemTargetType.DownloadAutoRepair)
        {
            RelatedFile = file;
        }
    }
}
