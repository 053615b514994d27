using System;
using System.Drawing;
using QUARORIO.CPTypes;

namespace QUARORIO.AddPrinterWizManager
{
    /// <summary>
    /// Settings of a wizard navigation button (Next or Previous): whether it is enabled and
    /// visible, its text and image and how they are laid out.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(bool enabled, bool visible, string text)
            : this(enabled, visible, text, null, ContentAlignment.MiddleCenter, ContentAlignment.MiddleCenter, QuarorioTextImageRelation.Overlay)
        {
        }

        public NavigationEventArgs(bool enabled, bool visible, string text, Image buttonImage,
            ContentAlignment imageAlignment, ContentAlignment textAlignment, QuarorioTextImageRelation textImageRelation)
        {
            Enabled = enabled;
            Visible = visible;
            Text = text;
            ButtonImage = buttonImage;
            ImageAlignment = imageAlignment;
            TextAlignment = textAlignment;
            TextImageRelation = textImageRelation;
        }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        public string Text { get; set; }

        public Image ButtonImage { get; set; }

        public ContentAlignment ImageAlignment { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public QuarorioTextImageRelation TextImageRelation { get; set; }
    }
}
