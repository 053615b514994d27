/*
 * Contract for a Windows Forms image layout surface. It groups colors, border thicknesses,
 * line-break drawing settings, many separate magnet switches, the paper view it draws on and zoom
 * commands. It raises an event when the selected layout preview changes. The paper view can be
 * swapped through its setter, while the image context menu can only be assigned, never read back.
 */
namespace QUARORIO.Controls.ImageLayout
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using QUARORIO.Caching.Controller.Preview;

    public interface IImageLayoutControl
    {
        /// <summary>
        /// RefreshProperties.All makes a property grid re-query every property after this color
        /// changes; every other color here carries the same attribute except LineBreakColor.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        Color OverlapColor { get; set; }

        [RefreshProperties(RefreshProperties.All)]
        Color RulingLineColor { get; set; }

        [RefreshProperties(RefreshProperties.All)]
        Color MagnetLineColor { get; set; }

        [RefreshProperties(RefreshProperties.All)]
        Color MarginLineColor { get; set; }

        [RefreshProperties(RefreshProperties.All)]
        Color RulerColor { get; set; }

        [RefreshProperties(RefreshProperties.All)]
        Color SelectionColor { get; set; }

        float ImageDistance { get; set; }

        /// <summary>
        /// Each UseMagnetOn flag is a separate get/set pair, and the interface itself ties none of
        /// them to another.
        /// </summary>
        bool UseMagnetOnUserLines { get; set; }

        bool UseMagnetOnImages { get; set; }

        bool UseMagnetOnTop { get; set; }

        bool UseMagnetOnLeft { get; set; }

        bool UseMagnetOnRight { get; set; }

        bool UseMagnetOnBottom { get; set; }

        bool UseMagnetOnMiddleCenter { get; set; }

        bool UseMagnetOnMargines { get; set; }

        bool UseMagnetOnTopMargin { get; set; }

        bool UseMagnetOnLeftMargin { get; set; }

        bool UseMagnetOnRightMargin { get; set; }

        bool UseMagnetOnBottomMargin { get; set; }

        bool UseMagnetOnMiddleCenterMargin { get; set; }

        IPaperView PaperView { get; set; }

        /// <summary>
        /// This is a read-only delegate-valued property rather than an event, so callers can read
        /// the handler and invoke it directly.
        /// </summary>
        EventHandler<LayoutPreviewEventArgs> LayoutPreviewChange { get; }

        float SelectedImageBorderThickness { get; set; }

        float HoveredImageBorderThickness { get; set; }

        float LineBreakPosition { get; set; }

        float LineBreakThickness { get; set; }

        Color LineBreakColor { get; set; }

        DashStyle LineBreakDashStyle { get; set; }

        bool ShowLineBreak { get; set; }

        ContextMenuStrip ImageContextMenu { set; }

        void ZoomIn();

        void ZoomOut();

        void ZoomOneToOne();

        void FitToWindow();

        void FitToHeight();

        event EventHandler<SelectedLayoutPreviewChangedEventArgs> OnSelectedLayoutPreviewChanged;
    }
}
