/*
 * Contract for a control that shows a collection of VisualStep items below a header with a logo,
 * exposes the selected step as read-only, and keeps colors, check-mark images and fonts in
 * dictionaries keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace QUARORIO.Controls
{
  public interface IVisualStepsControl
  {
    #region Interface: QUARORIO.Controls.IVisualStepsControl

    Boolean EnabledStyle { get; set; }

    Collection<VisualStep> Steps { get; }

    /// <summary>
    /// These dictionaries are get-only, so callers change their entries instead of replacing the
    /// dictionaries.
    /// </summary>
    Dictionary<string, Color> BackColors { get; }

    Dictionary<string, Image> CheckMarks { get; }

    Dictionary<string, Font> Fonts { get; }

    Dictionary<string, Color> FontColors { get; }

    Image Logo { get; set; }

    Color BackColor { get; set; }

    Color HeaderColor { get; set; }

    Point LogoPosition { get; set; }

    int HeaderHeight { get; set; }

    /// <summary>
    /// Spacing and size settings are plain integers, except StepsImageSize.
    /// </summary>
    int StepsDist { get; set; }

    int StepsHeight { get; set; }

    int JumpArrowDist { get; set; }

    int StepsImageDist { get; set; }

    Size StepsImageSize { get; set; }

    int CheckMarkDist { get; set; }

    int TextDist { get; set; }

    int LittleArrowDist { get; set; }

    VisualStep SelectedStep { get; }

    bool IsWhiteLinearization { get; set; }

    #endregion
  }
}
