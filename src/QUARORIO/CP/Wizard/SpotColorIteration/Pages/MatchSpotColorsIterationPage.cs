/*
 * Drives one spot colour iteration run at a time through the controller and mirrors its events in
 * a cycle list, a progress bar and a message line. Initialise must be called before anything else.
 * StartIteration begins afresh, while further optimization calls StartRun again and keeps the list
 * and the cycle count. The four result buttons are disabled from the start of a run until
 * IterationFinish arrives or the controller refuses to start, so details, report, another run and
 * accepting are offered only between runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Wizard.SpotColorIteration.Dialogs;
using QUARORIO.CP.Wizard.SpotColorIteration.Report;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.SDK.Controls;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    /// <summary>
    /// Last step of the spot colour set wizard: runs the iteration and shows its progress, one row
    /// per finished cycle. When the run ends, the results can be looked at in detail, the
    /// optimization can be run once more, or it is finished: the results are accepted and the
    /// wizard is asked to close (OnCloseWizard). Controller events may come from a worker thread;
    /// they are passed to the UI thread without blocking it.
    /// </summary>
    public class MatchSpotColorsIterationPage : StepPage
    {
        private ISpotColorIterationController _controller;
        private readonly ListView _iterationList = new ListView();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Label _messageLabel = new Label();
        private readonly Label _colorDiffFormulaLabel = new Label();
        private readonly Button _detailsButton = new Button();
        private readonly Button _reportButton = new Button();
        private readonly Button _furtherOptimizationButton = new Button();
        private readonly Button _finishOptimizationButton = new Button();
        private readonly ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// Number of the last finished cycle in the list; only StartIteration resets it, so rows
        /// from a further optimization continue the count.
        /// </summary>
        private int _cycle;

        /// <summary>
        /// Raised only after AcceptResults has succeeded.
        /// </summary>
        public event EventHandler OnCloseWizard;

        public MatchSpotColorsIterationPage()
        {
            _titleLabel.Text = Resources.MatchSpotColorIterationPageTitle;
            _descriptionLabel.Text = Resources.MatchSpotColorIterationPageDescription;

            _colorDiffFormulaLabel.Location = new Point(12, 80);
            _colorDiffFormulaLabel.Size = new Size(500, 18);
            _colorDiffFormulaLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _iterationList.View = View.Details;
            _iterationList.FullRowSelect = true;
            _iterationList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _iterationList.Location = new Point(12, 102);
            _iterationList.Size = new Size(506, 180);
            _iterationList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Three columns: the cycle number, a mark filled in when the run ends, and the step
            // message.
            _iterationList.Columns.Add(Resources.MatchSpotColorIterationPage_IterationList_ColumnCycle, 60);
            _iterationList.Columns.Add(Resources.MatchSpotColorIterationPage_IterationList_ColumnOk, 40);
            _iterationList.Columns.Add(Resources.MatchSpotColorIterationPage_IterationList_ColumnOverview, 380);

            _progressBar.Location = new Point(12, 290);
            _progressBar.Size = new Size(506, 16);
            _progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            _messageLabel.Location = new Point(12, 310);
            _messageLabel.Size = new Size(506, 18);
            _messageLabel.AutoEllipsis = true;
            _messageLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            _detailsButton.Text = Resources.MatchSpotColorIterationPageDetailsButton;
            _detailsButton.Location = new Point(12, 340);
            _detailsButton.Size = new Size(110, 24);
            _detailsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _detailsButton.Click += DetailsButton_Click;

            _reportButton.Text = "Report";
            _reportButton.Location = new Point(128, 340);
            _reportButton.Size = new Size(90, 24);
            _reportButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _reportButton.Click += ReportButton_Click;

            _furtherOptimizationButton.Text = Resources.MatchSpotColorIterationPageFurtherOptimizaiton;
            _furtherOptimizationButton.Location = new Point(254, 340);
            _furtherOptimizationButton.Size = new Size(130, 24);
            _furtherOptimizationButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _furtherOptimizationButton.Click += FurtherOptimizationButton_Click;
            _toolTip.SetToolTip(_furtherOptimizationButton, Resources.MatchSpotColorIterationPageFurtherOptimizationInfo);

            _finishOptimizationButton.Text = Resources.MatchSpotColorIterationPageFinishOptimization;
            _finishOptimizationButton.Location = new Point(388, 340);
            _finishOptimizationButton.Size = new Size(130, 24);
            _finishOptimizationButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _finishOptimizationButton.Click += FinishOptimizationButton_Click;
            _toolTip.SetToolTip(_finishOptimizationButton, Resources.MatchSpotColorIterationPageFinishOptimizationInfo);

            Controls.Add(_colorDiffFormulaLabel);
            Controls.Add(_iterationList);
            Controls.Add(_progressBar);
            Controls.Add(_messageLabel);
            Controls.Add(_detailsButton);
            Controls.Add(_reportButton);
            Controls.Add(_furtherOptimizationButton);
            Controls.Add(_finishOptimizationButton);
            // No results exist before the first run, so the result buttons start disabled.
            EnableResultButtons(false);
        }

        public void Initialise(ISpotColorIterationController controller)
        {
            _controller = controller;
            // Each call adds the handlers again, so call it once per controller.
            _controller.IterationStatus += Controller_IterationStatus;
            _controller.IterationFinish += Controller_IterationFinish;
        }

        /// <summary>
        /// Starts a new run: the cycle list is emptied and the result buttons wait for its end. A
        /// run the controller refuses shows the controller's message.
        /// </summary>
        public void StartIteration()
        {
            // A fresh run: the list and the cycle count start over.
            _iterationList.Items.Clear();
            _cycle = 0;
            StartRun();
        }

        private void StartRun()
        {
            // The buttons stay disabled until IterationFinish enables them again.
            EnableResultButtons(false);
            // The label names the colour difference method the controller has selected.
            _colorDiffFormulaLabel.Text = Resources.MatchSpotColorIterationPageColorDiffFormula + " " + _controller.SelectedDifferenceMethod;
            _messageLabel.Text = string.Empty;
            // When the start succeeds, progress and the end of the run arrive only through the
            // controller's events.
            var result = _controller.StartIteration();
            if (!result.Succeeded)
            {
                _messageLabel.Text = result.UserMessage;
                // The buttons are enabled again at once instead of waiting for IterationFinish, so
                // the page is not left with every button disabled.
                EnableResultButtons(true);
            }
        }

        private void EnableResultButtons(bool enabled)
        {
            _detailsButton.Enabled = enabled;
            _reportButton.Enabled = enabled;
            _furtherOptimizationButton.Enabled = enabled;
            _finishOptimizationButton.Enabled = enabled;
        }

        private void Controller_IterationStatus(object sender, IterationStatusArgs e)
        {
            if (InvokeRequired)
            {
                // Runs this handler again on the UI thread with the same arguments and returns;
                // BeginInvoke queues the call instead of waiting for it.
                BeginInvoke(new EventHandler<IterationStatusArgs>(Controller_IterationStatus), sender, e);
                return;
            }
            // The event's bar type chooses between a hidden bar, an endless marquee and a counter.
            switch (e.ProgressBarType)
            {
                case ProgressBarType.NoProgress:
                    _progressBar.Visible = false;
                    break;
                case ProgressBarType.ProgressMarquee:
                    _progressBar.Visible = true;
                    _progressBar.Style = ProgressBarStyle.Marquee;
                    break;
                case ProgressBarType.ProgressCounter:
                    _progressBar.Visible = true;
                    _progressBar.Style = ProgressBarStyle.Continuous;
                    // Clamped to the bar's 0 to 100 range, because a value outside it throws: 120
                    // shows as 100 and -3 as 0.
                    _progressBar.Value = Math.Max(0, Math.Min(100, e.Progress));
                    break;
            }
            _messageLabel.Text = e.Message;
            // Only a finished step adds a row; other status events just update the bar and the
            // message.
            if (e.StepFinished)
            {
                _cycle++;
                ListViewItem row = new ListViewItem(_cycle.ToString());
                // The OK column is left empty here and is filled only for the last row when the
                // run ends.
                row.SubItems.Add(string.Empty);
                row.SubItems.Add(e.Message);
                _iterationList.Items.Add(row);
                // Scrolls the list so the newest cycle stays in view.
                row.EnsureVisible();
            }
        }

        private void Controller_IterationFinish(object sender, IterationFinishEventArgs e)
        {
            // The same hand-off to the UI thread as in Controller_IterationStatus.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<IterationFinishEventArgs>(Controller_IterationFinish), sender, e);
                return;
            }
            _progressBar.Visible = false;
            if (_iterationList.Items.Count > 0)
            {
                // Only the last row gets a check mark or a cross, telling whether all colours
                // ended within range; rows of earlier cycles stay empty, and with no rows nothing
                // is marked.
                _iterationList.Items[_iterationList.Items.Count - 1].SubItems[1].Text = e.AllColorsWithinRange ? "\u2713" : "\u2717";
            }
            // The run is over, so the results can now be viewed, reported, optimized again or
            // accepted.
            EnableResultButtons(true);
        }

        private void DetailsButton_Click(object sender, EventArgs e)
        {
            // The dialog shows the controller's current result items with the difference method in
            // use.
            using (ResultDetailsDialog dialog = new ResultDetailsDialog(_controller.SpotColorResultItems, _controller.SelectedDifferenceMethod))
            {
                dialog.ShowDialog(this);
            }
        }

        private void ReportButton_Click(object sender, EventArgs e)
        {
            string htmlFilePath;
            // The controller writes the report and hands back the HTML file's path through the out
            // parameter.
            var result = _controller.GenerateReport(out htmlFilePath);
            if (!result.Succeeded)
            {
                // On failure the controller's message is shown and no report dialog opens.
                MessageBox.Show(this, result.UserMessage, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (ReportDialog dialog = new ReportDialog())
            {
                dialog.Initialise(htmlFilePath);
                dialog.ShowDialog(this);
            }
        }

        private void FurtherOptimizationButton_Click(object sender, EventArgs e)
        {
            // Starts another run without clearing the list, so the new cycles are added below the
            // old ones.
            StartRun();
        }

        /// <summary>
        /// Accepts the results; the wizard closes only when the controller took them.
        /// </summary>
        private void FinishOptimizationButton_Click(object sender, EventArgs e)
        {
            var result = _controller.AcceptResults();
            if (!result.Succeeded)
            {
                // The wizard stays open when the controller refuses the results.
                MessageBox.Show(this, result.UserMessage, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (OnCloseWizard != null)
            {
                OnCloseWizard(this, EventArgs.Empty);
            }
        }
    }
}
