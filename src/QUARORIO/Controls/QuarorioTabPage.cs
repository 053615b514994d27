using System;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Class that represents the tab page of a <see cref="QuarorioTabControl"/>
    /// </summary>
    public class QuarorioTabPage : ITabPage, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioTabPage"/> class.
        /// </summary>
        /// <param name="title">The title of the tab page.</param>
        /// <param name="contentControl">The content control of the tab page.</param>
        public QuarorioTabPage(string title, Control contentControl)
        {
            // The title is only stored here; the header label does not exist yet, so it is not
            // updated until Title is set again.
            _title = title;
            _contentControl = contentControl;
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// The title of the tab page.
        /// </summary>
        private string _title;

        /// <summary>
        /// The associated content control of the tab page.
        /// </summary>
        private Control _contentControl;

        /// <summary>
        /// Indicates whether the tab page is enabled.
        /// </summary>
        private bool _enabled = true;

        /// <summary>
        /// Indicates whether the tab page is visible.
        /// </summary>
        private bool _visible = true;

        /// <summary>
        /// The associated <see cref="QuarorioTabControl"/>'s header with this tab page.
        /// </summary>
        private Control _panelHeader;

        /// <summary>
        /// The <see cref="QuarorioTabControl"/>'s title label for this tab page.
        /// </summary>
        private Label _panelHeaderLabel;

        /// <summary>
        /// Occurs when [title changed].
        /// </summary>
        internal event EventHandler<QuarorioTabPageTitleChangedEventArgs> TitleChanged;

        /// <summary>
        /// Occurs when [visible changed].
        /// </summary>
        internal event EventHandler<QuarorioTabPageVisibleChangedEventArgs> VisibleChanged;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="QuarorioTabPage"/> is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        internal bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets the panel header.
        /// </summary>
        /// <value>
        /// The panel header.
        /// </value>
        internal System.Windows.Forms.Control PanelHeader
        {
            get { return _panelHeader; }
            set { _panelHeader = value; }
        }

        /// <summary>
        /// Gets or sets the panel header label.
        /// </summary>
        /// <value>
        /// The panel header label.
        /// </value>
        internal System.Windows.Forms.Label PanelHeaderLabel
        {
            get { return _panelHeaderLabel; }
            set { _panelHeaderLabel = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Setups the appearance by selection.
        /// </summary>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        /// <param name="settingsSource">The settings source.</param>
        internal void SetupAppearanceBySelection(bool isSelected, QuarorioTabControl settingsSource)
        {
            // A selected page always shows its content and takes the selected colors, even when
            // the page is disabled.
            if (isSelected)
            {
                // A page may have no content control; only its header is then restyled.
                if (_contentControl != null)
                    _contentControl.Visible = true;

                // PanelHeader and PanelHeaderLabel must be assigned before this is called,
                // otherwise these lines throw.
                _panelHeader.BackColor = settingsSource.HeaderSelectedColor;
                _panelHeaderLabel.ForeColor = settingsSource.HeaderSelectedTextColor;
            }
            else
            {
                // A disabled page that is not selected keeps its current content visibility and
                // header colors untouched.
                if (_enabled)
                {
                    if (_contentControl != null)
                        _contentControl.Visible = false;

                    _panelHeader.BackColor = settingsSource.HeaderColor;
                    _panelHeaderLabel.ForeColor = settingsSource.HeaderTextColor;
                }
            }
        }

        #endregion Methods

        #region ITabPage members

        /// <summary>
        /// Gets or sets the title of the tab page.
        /// </summary>
        /// <value>
        /// The title of the tab page.
        /// </value>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // PanelHeaderLabel must already be assigned, so setting Title before the header
                // exists throws.
                PanelHeaderLabel.Text = _title;

                // TitleChanged is raised on every set, even when the new title equals the old one.
                if (TitleChanged != null)
                    TitleChanged(this, new QuarorioTabPageTitleChangedEventArgs());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="QuarorioTabPage"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // The change is measured before the field is overwritten, so VisibleChanged fires
                // only on a real transition, e.g. true to false, never for true to true.
                bool valueChanged = _visible != value;
                _visible = value;

                if (VisibleChanged != null && valueChanged)
                    VisibleChanged(this, new QuarorioTabPageVisibleChangedEventArgs(_visible));
            }
        }

        /// <summary>
        /// Gets or sets the content control of the tab page.
        /// </summary>
        /// <value>
        /// The content control of the tab page.
        /// </value>
        public System.Windows.Forms.Control ContentControl
        {
            get { return _contentControl; }
            // Replacing the content control does not hide or restyle the previous one; that
            // happens only through SetupAppearanceBySelection.
            set { _contentControl = value; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only the header controls are disposed here; the content control is left to whoever
            // owns it.
            _panelHeaderLabel.Dispose();
            _panelHeader.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Class used to define the event parameters associated with the title change of a <see cref="QuarorioTabPage"/>.
    /// </summary>
    internal class QuarorioTabPageTitleChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioTabPageTitleChangedEventArgs"/> class.
        /// </summary>
        public QuarorioTabPageTitleChangedEventArgs()
        {

        }
        #endregion Constructors
    }

    /// <summary>
    /// Class used to define the event parameters associated with the visible change of a <see cref="QuarorioTabPage"/>.
    /// </summary>
    internal class QuarorioTabPageVisibleChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Indicates whether the page is visible.
        /// </summary>
        bool _visible;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioTabPageVisibleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="visible">The visible value.</param>
        public QuarorioTabPageVisibleChangedEventArgs(bool visible)
        {
            this._visible = visible;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the visible value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            get { return _visible; }
        }

        #endregion Properties
    }
}
