/*
 * Item subclass that always passes ItemTargetType.Error to the base constructor and adds nothing
 * else, so the base flags report it as neither repairable nor deletable.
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
    public class ErrorConsistencyInfoItem : ConsistencyInfoItem
    {
        public ErrorConsistencyInfoItem(Guid id, object tag, string shortMessage, List<string> detailMessages)
            : base(id, tag, shortMessage, detailMessages, ItemTargetType.Error)
        {
        }
    }
}
