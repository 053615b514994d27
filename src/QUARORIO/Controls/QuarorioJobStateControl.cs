/*
 * Pairs a job option state panel on the left with a read-only multiline text box on the right that
 * serves as a log. Label font and the selected and unselected colors are stored here and pushed to
 * the panel when set, while the log font and color take effect only in UpdateLogInformation.
 * Callers fill JobOptionDescription and then call UpdateJobProcess, which hands the entries to the
 * panel and has it redraw. Log text is replaced through LogInformation or extended through
 * AppendText, and both move the work to the UI thread.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;

namespace QUARORIO.Controls
{
    public partial class QuarorioJobStateControl : QuarorioBaseControl, IJobStateControl
    {
        #region members

        /// <summary>
        /// Last text given to LogInformation; SetDescription copies it into the text box on the UI
        /// thread.
        /// </summary>
        private string _logInformation;
        /// <summary>
        /// Filled by callers through JobOptionDescription; the panel's list is refilled from it
        /// only when UpdateJobProcess runs.
        /// </summary>
        private Collection<IJobStateDescription> _jobOptionDescription;

        /// <summary>
        /// The panel width and the gap before the text box, in pixels; their setters only store, so
        /// UpdateJobStateAreaWidth must run to apply them.
        /// </summary>
        private int _jobStateAreaWidth;
        private int _jobStateAreaDelimiterWidth;
     
        private string _labelFont;
        private Color _unselectedColor;
        private Color _selectedColor;
        private Font _logFont;
        private Color _logColor;

        #endregion

        #region Constructors

        public QuarorioJobStateControl()
        {
            InitializeComponent();
            this.InitData();
        }


        #endregion

        #region Properties

        public string LogInformation
        {
            get { return _logInformation; }
            set
            {
                _logInformation = value;
                SetDescription();
            }
        }

        private delegate void SetDescriptionCallback();

        private void SetDescription()
        {
            // Invoke blocks the caller until the UI thread re-enters this method, where
            // InvokeRequired is false and the text is assigned.
            if (txtDescription.InvokeRequired || this.InvokeRequired)
            {
                SetDescriptionCallback d = new SetDescriptionCallback(SetDescription);
                this.Invoke(d);
            }
            else
            {
                txtDescription.Text = _logInformation; 
            }
        }

        public int JobStateAreaWidth
        {
            get { return _jobStateAreaWidth; }
            set { _jobStateAreaWidth = value; }
        }

        public int JobStateAreaDelimiterWidth
        {
            get { return _jobStateAreaDelimiterWidth; }
            set { _jobStateAreaDelimiterWidth = value; }
        }

        public Collection<IJobStateDescription> JobOptionDescription
        {
            get { return _jobOptionDescription; }
        }

        public string LabelFont
        {
            get { return _labelFont; } 
            set { _labelFont = value;
                this.quarorioJobOptionStateControl.LablesFont = value;
            }
        }

        /// <summary>
        /// The getters return the stored value, not the panel's: UnselectedColor reads Color.Empty
        /// until set, though InitData gave the panel JobUnselectedLabelsFontColor.
        /// </summary>
        public Color UnselectedColor
        {
            get { return _unselectedColor; }
            set { _unselectedColor = value;
                this.quarorioJobOptionStateControl.UnselectedState = value;
            }
        }

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value;
                this.quarorioJobOptionStateControl.SelectedState = value;
            }
        }

        public Font LogFont
        {
            get { return _logFont; }
            set { _logFont = value; }
        }

        public Color LogColor
        {
            get { return _logColor; }
            set { _logColor = value; }
        }

        #endregion

        #region private methods

        private void InitData()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this._jobOptionDescription = new Collection<IJobStateDescription>();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            //
            this.quarorioJobOptionStateControl.Left = 0;
            this.quarorioJobOptionStateControl.Top = 0;
            this.quarorioJobOptionStateControl.Width = this.Width - this.txtDescription.Width;
            this.quarorioJobOptionStateControl.Height = this.Height;
            //
            this.txtDescription.Top = 0;
            this.txtDescription.Left = this.Width;
            this.txtDescription.Width = this.Width - this.quarorioJobOptionStateControl.Width;
            this.txtDescription.Height = this.Height;
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            //
            this._jobStateAreaWidth = 190;
            this._jobStateAreaDelimiterWidth = 2;
            this.UpdateJobStateAreaWidth();
            //
            this.quarorioJobOptionStateControl.SelectedState = QuarorioControlConstants.JobSelectedLabelsFontColor;
            this.quarorioJobOptionStateControl.UnselectedState = QuarorioControlConstants.JobUnselectedLabelsFontColor;
            //
            this.txtDescription.BackColor = Color.White;
        }

		public void UpdateJobStateAreaWidth()
		{
			// With the panel anchored top, bottom and left its width stays fixed on resize, while
			// the text box, anchored on all sides, takes up any change in width.
			this.quarorioJobOptionStateControl.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left));
			this.quarorioJobOptionStateControl.Width = _jobStateAreaWidth;
			this.quarorioJobOptionStateControl.Height = this.Height;
			//
			this.txtDescription.Top = 0;
			this.txtDescription.Left = quarorioJobOptionStateControl.Width + _jobStateAreaDelimiterWidth;
			this.txtDescription.Width = this.Width - this.quarorioJobOptionStateControl.Width - 2;
			this.txtDescription.Height = this.Height;
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Applies the log font and color, rebuilds the panel's description list in index order,
        /// then asks the panel to redraw. It does no Invoke, so it works on the child controls from
        /// the calling thread.
        /// </summary>
        public void UpdateJobProcess()
        {
            this.UpdateLogInformation();
            this.quarorioJobOptionStateControl.JobDescription.Clear();

            for (int i = 0; i < this._jobOptionDescription.Count; i++)
            {
                this.quarorioJobOptionStateControl.JobDescription.Add(this._jobOptionDescription[i]);
            }
            this.UpdateProcess();
        }

        private void UpdateProcess()
        {
            this.quarorioJobOptionStateControl.UpdateProcess();
        }


        public void SetColorState(int enumerationState, bool selected)
        {
            this.quarorioJobOptionStateControl.SetState(enumerationState, selected);
        }


        public void UpdateLogInformation()
        {
            // Before LogFont and LogColor are set these assign null and Color.Empty, which
            // WinForms treats as a fallback to the ambient font and color.
            this.txtDescription.ForeColor = this._logColor;
            this.txtDescription.Font = this._logFont;
        }

        private delegate void AppendTextCallback(string newText);

        public void AppendText(string newText)
        {
            // BeginInvoke returns at once, unlike Invoke in SetDescription, and appends queued
            // this way run on the UI thread in the order they were posted.
            if (this.InvokeRequired)
            {
                AppendTextCallback d = new AppendTextCallback(AppendText);
                this.BeginInvoke(d, new object[] { newText });
            }
            else
            {
                this.txtDescription.AppendText(newText);
            }
        }

	    #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}

    /// <summary>
    /// Holds one job step for the state panel: its text, icons for the pending and finished look,
    /// and the selected and finished flags. The fields are volatile so values written on one thread
    /// are seen by readers on another, though each property is read and written on its own, not as
    /// a group.
    /// </summary>
    public class QuarorioJobStateDescription : IJobStateDescription
    {
        private volatile string _description;
        private volatile Image _icon;
        private volatile Image _iconFinished;
        private volatile bool _selected;
        private volatile bool _finished;


        public string Description
        {
            get { return (_description); }
            set { _description = value; }
        }


        public Image Icon
        {
            get { return (_icon); }
            set { _icon = value; }
        }

        public Image IconFinished
        {
            get { return (_iconFinished); }
            set { _iconFinished = value; }
        }


        public bool Selected
        {
            get { return (_selected); }
            set { _selected = value; }
        }

        public bool Finished
        {
            get { return (_finished); }
            set { _finished = value; }
        }
    }
}
