/*
 * Provides the two navigation buttons of a wizard and forwards their clicks as PreviousStepEvent
 * and NextStepEvent, with this control as sender, so listeners need not know the buttons. The many
 * properties pass straight through to the buttons. The exception is NextButtonText, which
 * remembers the text it replaces so that a page can restore it later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// The Previous and Next buttons of a wizard; each raises its step event when clicked.
    /// </summary>
    public class WizardButtonCtrl : Control
    {
        private readonly Button _previous = new Button();
        private readonly Button _next = new Button();
        private string _defaultNextText = string.Empty;

        public event EventHandler PreviousStepEvent;
        public event EventHandler NextStepEvent;

        public WizardButtonCtrl()
        {
            // Both buttons dock right; Next is added last, so it docks first and sits at the far
            // right with Previous to its left.
            _previous.Dock = DockStyle.Right;
            _next.Dock = DockStyle.Right;
            _previous.Width = _next.Width = 120;
            // The null check skips raising the event when nobody has subscribed.
            _previous.Click += (s, e) => { if (PreviousStepEvent != null) PreviousStepEvent(this, e); };
            _next.Click += (s, e) => { if (NextStepEvent != null) NextStepEvent(this, e); };
            Controls.Add(_previous);
            Controls.Add(_next);
        }

        public bool PreviousButtonEnable { get { return _previous.Enabled; } set { _previous.Enabled = value; } }
        public bool PreviousButtonVisible { get { return _previous.Visible; } set { _previous.Visible = value; } }
        public string PreviousButtonText { get { return _previous.Text; } set { _previous.Text = value; } }
        public Image PreviousButtonImage { get { return _previous.Image; } set { _previous.Image = value; } }
        public ContentAlignment PreviousButtonImageAlignment { get { return _previous.ImageAlign; } set { _previous.ImageAlign = value; } }
        public ContentAlignment PreviousButtonTextAlignment { get { return _previous.TextAlign; } set { _previous.TextAlign = value; } }
        public TextImageRelation PreviousButtonTextImageRelation { get { return _previous.TextImageRelation; } set { _previous.TextImageRelation = value; } }

        public bool NextButtonEnable { get { return _next.Enabled; } set { _next.Enabled = value; } }
        public bool NextButtonVisible { get { return _next.Visible; } set { _next.Visible = value; } }
        public Image NextButtonImage { get { return _next.Image; } set { _next.Image = value; } }
        public ContentAlignment NextButtonImageAlignment { get { return _next.ImageAlign; } set { _next.ImageAlign = value; } }
        public ContentAlignment NextButtonTextAlignment { get { return _next.TextAlign; } set { _next.TextAlign = value; } }
        public TextImageRelation NextButtonTextImageRelation { get { return _next.TextImageRelation; } set { _next.TextImageRelation = value; } }

        /// <summary>
        /// The text of the Next button; an empty text brings back the text the button had
        /// before a page changed it.
        /// </summary>
        public string NextButtonText
        {
            get { return _next.Text; }
            set
            {
                // Null or empty text restores the remembered text: after Next is replaced by
                // Finish, setting an empty text shows Next again.
                if (string.IsNullOrEmpty(value))
                {
                    _next.Text = _defaultNextText;
                }
                else
                {
                    // The text is captured only while nothing is remembered, so later changes keep
                    // the first replaced text; if that text was empty, the next change captures
                    // its text instead.
                    if (string.IsNullOrEmpty(_defaultNextText))
                        _defaultNextText = _next.Text;
                    _next.Text = value;
                }
            }
        }
    }
}
