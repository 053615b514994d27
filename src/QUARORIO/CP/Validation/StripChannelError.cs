/*
 * Builds an error for a single element that always carries the product-correctness group, error
 * rank, the localized image-strips message and priority 1.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using QUARORIO.Caching;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources;
using QUARORIO.Printers;
using QUARORIO.Tools;
using QUARORIO.Types;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    public class StripChannelError<T> : ErrorBase<T>
                                          where T : IElement
    {

        public StripChannelError(T item)
            : base(item)
        {
             // These assignments run after the base constructor, so they replace whatever the base
             // assigned to these fields.
             _groupID = UpdateGroup.Product_correctness;
             _msgRank = QUARORIO.UIErrorUpdater.MsgRank.Error;
            _description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrips;
            _priority = 1;

            _item = item;
        }
    }
}
