using System;
using System.Drawing;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Sets the screen colours of the patches of a pre-lin chart for its pre-linearization. Only
    /// the colour shown is changed: the channel values of the patches are the data handed to the
    /// profile and stay as they are.
    /// </summary>
    public static class ChartPatchesColorHelper
    {
        /// <summary>
        /// A white pre-lin chart is printed in white ink, so its patches are shown as white
        /// ("tipex") in the strength of their ink amount: 0 % dark, 100 % white. The patches of
        /// every other pre-lin chart keep the colour of their ink values ("crayon").
        /// </summary>
        public static void TipexAndCrayonChart(IUserInterface measureControl, PreLinType preLinType)
        {
            if (measureControl == null || measureControl.Chart == null || measureControl.Chart.Pages == null)
            {
                return;
            }

            if (preLinType != PreLinType.White && preLinType != PreLinType.WhiteLinearization)
            {
                return;
            }

            foreach (IChartPage page in measureControl.Chart.Pages)
            {
                if (page.Patches == null)
                {
                    continue;
                }
                foreach (IChartPatch patch in page.Patches)
                {
                    if (patch.PositionColor != null)
                    {
                        patch.PositionColor.OverrideColorRGB(GetTipexColor(patch.PositionColor));
                    }
                }
            }
        }

        /// <summary>
        /// The ink amount of a patch is its strongest channel (in percent).
        /// </summary>
        private static Color GetTipexColor(IColor positionColor)
        {
            double amount = 0;
            foreach (string channel in positionColor.Channels)
            {
                amount = Math.Max(amount, positionColor[channel]);
            }
            int level = (int)Math.Round(Math.Min(100.0, amount) * 255.0 / 100.0);
            return Color.FromArgb(level, level, level);
        }
    }
}
