/*
 * Carries the list of layout previews that became selected when a selection-changed event is
 * raised; the list object is stored and returned as given.
 */
using QUARORIO.Caching.Controller.Preview;
using System;
using System.Collections.Generic;


namespace QUARORIO.Controls.ImageLayout
{
    public class SelectedLayoutPreviewChangedEventArgs : EventArgs
    {
        List<ILayoutPreview> _selectedLayoutPreviews;

        public List<ILayoutPreview> SelectedLayoutPreviews
        {
            get { return _selectedLayoutPreviews; }
        }

        public SelectedLayoutPreviewChangedEventArgs(List<ILayoutPreview> selectedLayoutPreviews)
        {
            _selectedLayoutPreviews = selectedLayoutPreviews;
        }
    }
}
