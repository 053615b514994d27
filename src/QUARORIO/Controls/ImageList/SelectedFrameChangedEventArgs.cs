/*
 * Carries the frame items that are selected when the selection changes. The list passed in is
 * stored without copying, so the sender and every handler share the same instance.
 */
using QUARORIO.CPTypes.FrameInfoHelper;
using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.ImageList
{
    public class SelectedFrameChangedEventArgs : EventArgs
    {
        #region Fields

        private List<FrameItem> _selectedFrameItems;

        #endregion

        #region Properties

        public List<FrameItem> SelectedFrameItems
        {
            get
            {
                return _selectedFrameItems;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A null list is stored as it is, so handlers may get null from SelectedFrameItems.
        /// </summary>
        public SelectedFrameChangedEventArgs(List<FrameItem> selectedFrameItems)
        {
            _selectedFrameItems = selectedFrameItems;
        }

        #endregion
    }
}
