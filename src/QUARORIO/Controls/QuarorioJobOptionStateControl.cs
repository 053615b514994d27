using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// List of the processing steps of a job (<see cref="JobDescription"/>), one line a step: its
    /// icon (the finished icon once the step is finished) and its description, in
    /// <see cref="SelectedState"/> while the step is the current one, else in
    /// <see cref="UnselectedState"/>.
    /// </summary>
    public class QuarorioJobOptionStateControl : UserControl, IJobOptionStateControl
    {
        #region Constants

        private const int LineHeight = 24;
        private const int IconSize = 18;

        #endregion

        #region Fields

        private readonly Collection<IJobStateDescription> _jobDescription = new Collection<IJobStateDescription>();
        private Color _selectedState = QuarorioControlConstants.JobSelectedLabelsFontColor;
        private Color _unselectedState = QuarorioControlConstants.JobUnselectedLabelsFontColor;
        private string _lablesFont;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioJobOptionStateControl"/> class.
        /// </summary>
        public QuarorioJobOptionStateControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the steps shown.
        /// </summary>
        public Collection<IJobStateDescription> JobDescription
        {
            get { return _jobDescription; }
        }

        /// <summary>
        /// Gets or sets the text colour of the current step.
        /// </summary>
        public Color SelectedState
        {
            get { return _selectedState; }
            set { _selectedState = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the text colour of the other steps.
        /// </summary>
        public Color UnselectedState
        {
            get { return _unselectedState; }
            set { _unselectedState = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the name of the font family of the step texts; null uses the control's font.
        /// </summary>
        public string LablesFont
        {
            get { return _lablesFont; }
            set { _lablesFont = value; Invalidate(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the steps of <see cref="JobDescription"/> as they are now.
        /// </summary>
        public void UpdateProcess()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateProcess));
                return;
            }
            Invalidate();
        }

        /// <summary>
        /// Marks the step at the given index as the current one or not.
        /// </summary>
        public void SetState(int enumerationState, bool selected)
        {
            if (enumerationState < 0 || enumerationState >= _jobDescription.Count)
                return;

            _jobDescription[enumerationState].Selected = selected;
            UpdateProcess();
        }

        /// <summary>
        /// Draws one line per step.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Font font = Font;
            bool ownFont = false;
            if (!string.IsNullOrEmpty(_lablesFont))
            {
                try
                {
                    font = new Font(_lablesFont, Font.Size, Font.Style);
                    ownFont = true;
                }
                catch (ArgumentException)
                {
                    font = Font;
                }
            }

            try
            {
                for (int i = 0; i < _jobDescription.Count; i++)
                {
                    IJobStateDescription step = _jobDescription[i];
                    int top = i * LineHeight;
                    Image icon = step.Finished && step.IconFinished != null ? step.IconFinished : step.Icon;
                    if (icon != null)
                        e.Graphics.DrawImage(icon, new Rectangle(4, top + (LineHeight - IconSize) / 2, IconSize, IconSize));

                    Rectangle textBounds = new Rectangle(8 + IconSize, top, Math.Max(0, Width - 12 - IconSize), LineHeight);
                    TextRenderer.DrawText(e.Graphics, step.Description, font, textBounds, step.Selected ? _selectedState : _unselectedState,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
            }
            finally
            {
                if (ownFont)
                    font.Dispose();
            }
        }

        #endregion
    }
}
