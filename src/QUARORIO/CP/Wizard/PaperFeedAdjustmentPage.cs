/*
 * Shows the live progress of a paper feed adjustment run: a header with printer and media names, a
 * progress bar with a message, and a 15-bar chart with one bar per paper feed value from -0.7 to
 * 0.7 in steps of 0.1. The owning wizard pushes progress through SetProgress, plots each finished
 * step with SetIteration and marks the chosen value with SetPaperFeedSuccess. All three public
 * update methods touch controls directly, so callers must be on the UI thread. The chart's points,
 * their axis labels and their X values 1 to 15 are built in the designer part, and GetIteration's
 * numbering must stay in step with them.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.SDK.Controls;
using QUARORIO.CP.Wizard.SpotColorIteration;
using BasicTools.Logging;
using System.Xml;

namespace QUARORIO.CP.Wizard
{
    public partial class PaperFeedAdjustmentPage : StepPage
    {
        #region init

        /// <summary>
        /// init PaperFeedAdjustmentPage
        /// </summary>
        public PaperFeedAdjustmentPage()
        {
            InitializeComponent();
            // Clears the designer placeholder text so nothing shows until the first progress
            // report.
            _lblMessage.Text = string.Empty;
            _headerPanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogPanelCaption);
            // With flat buttons the gradient end color is set equal to the back color, so the
            // header is drawn as a single solid color.
            if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons) //change header color
            {
                _headerPanel.GradientColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogPanelCaption);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Reads and writes the header label directly; no copy of the value is kept anywhere else.
        /// </summary>
        public string MediaName
        {
            get { return _mediaNameLbl.Text; }
            set { _mediaNameLbl.Text = value; }
        }
        public string PrinterName
        {
            get { return _printerNameLbl.Text; }
            set { _printerNameLbl.Text = value; }
        }

        #endregion

        #region helper

        /// <summary>
        /// Set the current progress
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="message"></param>
        /// <param name="pType"></param>
        public void SetProgress(int progress, string message, SpotColorIteration.ProgressBarType pType)
        {
            // Any enum value not listed leaves the bar as it was, but the message below is still
            // replaced.
            switch (pType)
            {
                case SpotColorIteration.ProgressBarType.NoProgress:
                    _pbChecking.Visible = false;
                    break;
                case SpotColorIteration.ProgressBarType.Progress:
                    _pbChecking.Visible = true;
                    _pbChecking.Style = ProgressBarStyle.Continuous;
                    // Only the upper bound is clamped; a progress of 130 is shown as 100.
                    _pbChecking.Value = progress > 100 ? 100 : progress; //for numerik reason
                    break;
                case SpotColorIteration.ProgressBarType.Waiting:
                    _pbChecking.Visible = true;
                    _pbChecking.Style = ProgressBarStyle.Marquee;
                    break;
            }
            _lblMessage.Text = message;
        }

        /// <summary>
        /// Maps a paper feed value to its 1-based chart bar, or -1 when it matches none of the 15
        /// steps; for example 0.3 gives 11, which is Points[10], labelled "0.3". Each value is
        /// compared through Comparer.IsEqual rather than with ==.
        /// </summary>
        private int GetIteration(double paperFeed)
        {
            int retVal = -1;
            if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.7)))
            {
                retVal = 1;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.6)))
            {
                retVal = 2;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.5)))
            {
                retVal = 3;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.4)))
            {
                retVal = 4;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.3)))
            {
                retVal = 5;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.2)))
            {
                retVal = 6;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, -0.1)))
            {
                retVal = 7;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0)))
            {
                retVal = 8;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.1)))
            {
                retVal = 9;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.2)))
            {
                retVal = 10;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.3)))
            {
                retVal = 11;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.4)))
            {
                retVal = 12;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.5)))
            {
                retVal = 13;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.6)))
            {
                retVal = 14;
            }
            else if ((QUARORIO.CPTypes.StaticFct.Comparer.IsEqual(paperFeed, 0.7)))
            {
                retVal = 15;
            }
            return retVal;
        }

        /// <summary>
        /// Set the progress form chart
        /// </summary>
        /// <param name="paperFeed"></param>
        /// <param name="calcValue"></param>
        public void SetIteration(double paperFeed, double calcValue)
        {
            // The feed value is turned into culture-independent text with XmlConvert, so the
            // decimal separator does not depend on the user's locale.
            SetIteration(GetIteration(paperFeed), XmlConvert.ToString(paperFeed), calcValue);
        }

        /// <summary>
        /// Colors the bar of the given feed value green. An unknown value returns without doing
        /// anything, and any chart error is logged rather than thrown.
        /// </summary>
        public void SetPaperFeedSuccess(double paperFeed)
        {
            int iteration = GetIteration(paperFeed);
            if(iteration < 1 || iteration > 15)
                return;
            try
            {
                // The bar index is one less than the iteration; -0.7 gives iteration 1 and
                // Points[0].
                _adjustmentChart.Series[0].Points[iteration - 1].Color = Color.Green;
            }
            catch(Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Set the progress form chart
        /// </summary>
        /// <param name="iteration"></param>
        /// <param name="calcValue"></param>
        void SetIteration(int iteration, string iterationText, double calcValue)
        {
            // Values that GetIteration could not map, which come back as -1, are dropped here
            // without any message.
            if (iteration < 1 || iteration > 15) return;
            try
            {
                // Sets the bar height to the computed value; for example a feed of 0 with value
                // 2.5 raises Points[7] to 2.5.
                _adjustmentChart.Series[0].Points[iteration - 1].SetValueY(calcValue);
                // Makes the chart recompute its automatic axis ranges so that the new height is
                // scaled into view.
                _adjustmentChart.ResetAutoValues();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
        #endregion
    }
}
