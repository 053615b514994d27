using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Tip area of the base dialog.
    /// </summary>
    public class QUARORIOBaseDialogTip : System.Windows.Forms.UserControl
    {
        #region Delegates

        /// <summary>
        /// Used for tip changed event
        /// </summary>
        public delegate void TipChanged(object sender, bool clear, TipType e);

        #endregion Delegates

        #region Events

        /// <summary>
        /// Event fired when tip changed
        /// </summary>
        [Category("ControlChanged")]
        [Description("Event fired when tip changed")]
        public event TipChanged OnTipChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the SortedList of the tips
        /// </summary>
        public SortedList Tips
        {
            // Keyed by tip ID, so this list is ordered by ID and not by priority. The priority
            // order lives in _prioritySort.
            get { return _tips; }
        }

        /// <summary>
        /// ShowTips shows or hides the tips
        /// </summary>
        public bool ShowTips
        {
            get { return _showTips; }
            set
            {
                _showTips = value;
            }
        }
        /// <summary>
        /// Number of tips
        /// </summary>
        public int Count
        {
            get
            {
                return _tips.Count;
            }
        }

        #endregion Properties

        #region Variables

        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.LinkLabel _text;
        private System.Windows.Forms.PictureBox _picture;

        protected ArrayList _prioritySort = new ArrayList();
        protected SortedList _tips = new SortedList();
        private bool _showTips = true;

        /// <summary>
        /// Decides which tip sorts first, and only that first tip is displayed.
        /// </summary>
        private IComparer _tipsComparer = new TipItem.CompareTips();

        #endregion Variables

        #region Methods

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public QUARORIOBaseDialogTip()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // User painting with a transparent back colour lets the parent's gradient show through
            // the strip.
            SetStyle(ControlStyles.UserPaint |
                    ControlStyles.SupportsTransparentBackColor |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer, true);

            BackColor = Color.Transparent;
            // Starts in the empty state, with text and picture hidden. The event raised here has
            // no subscribers yet.
            RebuildIndexes();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOBaseDialogTip));
            this._text = new System.Windows.Forms.LinkLabel();
            this._picture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._picture)).BeginInit();
            this.SuspendLayout();
            //
            // _text
            //
            resources.ApplyResources(this._text, "_text");
            this._text.LinkColor = System.Drawing.Color.Blue;
            this._text.Name = "_text";
            this._text.TabStop = true;
            this._text.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnClickTip);
            //
            // _picture
            //
            this._picture.Image = Properties.Resources.tb_16x16px_Info;
            resources.ApplyResources(this._picture, "_picture");
            this._picture.Name = "_picture";
            this._picture.TabStop = false;
            //
            // QUARORIOBaseDialogTip
            //
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(156)))), ((int)(((byte)(156)))));
            this.Controls.Add(this._picture);
            this.Controls.Add(this._text);
            resources.ApplyResources(this, "$this");
            this.Name = "QUARORIOBaseDialogTip";
            ((System.ComponentModel.ISupportInitialize)(this._picture)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Adds a new TipItem to the Tips to display
        /// </summary>
        /// <param name="tipItem">The TipItem object to add</param>
        /// <param name="clearFirst">Should the tips object be cleared first</param>
        /// <returns>true, also if the item already exists</returns>
        public bool AddTip(TipItem tipItem, bool clearFirst)
        {
            if(clearFirst == true)
            {
                ClearTips();
            }

            // A duplicate ID keeps the existing tip and ignores the new one. It still returns true
            // but raises no change event.
            if(_tips.ContainsKey(tipItem.ID))
                return true;

            // append new image/string
            _tips.Add(tipItem.ID, tipItem);

            // Every successful change re-sorts the tips, updates the display and raises
            // OnTipChanged.
            RebuildIndexes();

            return true;
        }

        /// <summary>
        /// Clears all the tips
        /// </summary>
        public void ClearTips()
        {
            _prioritySort.Clear();
            _tips.Clear();

            RebuildIndexes();
        }

        /// <summary>
        /// Removes a tip with the index of the tip
        /// </summary>
        /// <param name="tipIndex">The index of the tip</param>
        /// <returns>returns true if it was removed</returns>
        public bool RemoveTip(Guid tipIndex)
        {
            // An unknown ID returns false without rebuilding or raising the event.
            if(_tips.ContainsKey(tipIndex) == false)
                return false;

            _tips.Remove(tipIndex);

            RebuildIndexes();
            return true;
        }

        /// <summary>
        /// Recompute indexes ordered by priority.
        /// </summary>
        private void RebuildIndexes()
        {
            _prioritySort.Clear();

            // These defaults are reported when no tip exists: type Info with clear set to true.
            TipType tipType = TipType.Info;
            bool clear = true;
            // Tips of different types may share a priority, so all of them are copied and then
            // sorted together.
            for(int counter = 0;counter < _tips.Count;counter ++)
            {
                //Tips of different type can have the same priority
                _prioritySort.Add(_tips.GetByIndex(counter));
            }

            if(_prioritySort.Count > 0)
            {
                _prioritySort.Sort(_tipsComparer);

                // Only the highest-ranked tip is shown. The others wait until it is removed.
                _text.Text   = ((TipItem)(_prioritySort[0])).Text;
                _picture.Image = ((TipItem)(_prioritySort[0])).TipImage;

                _text.Visible           = true;
                _picture.Visible        = true;
                tipType = ((TipItem)(_prioritySort[0])).TType;
                clear = false;
                Invalidate();
            }
            else
            {
                // An empty list hides both controls, so the link cannot be clicked.
                _text.Text = "";
                _text.Visible           = false;
                _picture.Visible        = false;
            }

            // Raised after every rebuild, even when the top tip is unchanged.
            if(OnTipChanged != null)
                OnTipChanged(this, clear, tipType);
        }

        /// <summary>
        /// Runs the actions of the displayed tip. The link is only visible while a tip exists, so
        /// _prioritySort has an entry here.
        /// </summary>
        private void OnClickTip(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Execute code delegate of the most topper tip
            if(((TipItem) (_prioritySort[0])).HostExecute != null)
                ((TipItem) (_prioritySort[0])).HostExecute(this);
            // The page action runs after the host action, and both receive this control.
            if(((TipItem) (_prioritySort[0])).PageExecute != null)
                ((TipItem) (_prioritySort[0])).PageExecute(this);
        }

        #endregion Methods
    }
}
