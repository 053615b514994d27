using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// The icons a dialog shows for the rank of an element's errors.
    /// </summary>
    public class DialogResources : IResources
    {
        private readonly Dictionary<MsgRank, Image> _stateIcons = new Dictionary<MsgRank, Image>();

        /// <summary>
        /// The icon set for the rank, or null when none was set.
        /// </summary>
        public Image GetImageStateIcon(MsgRank imageState)
        {
            Image icon;
            return _stateIcons.TryGetValue(imageState, out icon) ? icon : null;
        }

        public IQuarorioResult SetImageStateIcon(MsgRank imageState, Image iconState)
        {
            _stateIcons[imageState] = iconState;
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
