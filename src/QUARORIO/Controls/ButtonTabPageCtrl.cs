/*
 * Pairs one navigation button with a content control for ButtonTabCtrl: the button carries the
 * title, picture and tooltip, and Init supplies the control shown when the page is selected.
 * Properties pass straight through to the button, and setting Picture also moves the text so it
 * starts after the image.
 */
namespace QUARORIO.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using QuarorioCtrls = QUARORIO.Controls;
    using QUARORIO.Tools.ControlUtilties;

    public partial class ButtonTabPageCtrl : UserControl
    {
        /// <summary>
        /// Both gaps are in pixels; with a 32-pixel-wide picture the text starts at 8 + 32 + 5 =
        /// 45.
        /// </summary>
        private const int RIGHT_BUTTON_EDGE_TO_IMAGE_GAP = 8;
        private const int BUTTON_IMAGE_TO_TEXT_GAP = 5;

        private Control _reference;


        #region Constructors

        public ButtonTabPageCtrl()
        {
            this.InitializeComponent();
            // The page stays hidden; its button is moved into the toolbar by
            // ButtonTabCtrl.AddTabPage, and its contents are placed in the panel by ChangeControl.
            this.Visible = false;
            _quarorioNavigationButtonControl.TextLocation = new Point(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP, 0);
            // Replaces the designer's null tooltip with an empty string, so Tooltip reads as empty
            // rather than null until it is set.
            _quarorioNavigationButtonControl.Tooltip = String.Empty;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the <see cref="ButtonTabPageCtrl"/>.
        /// </summary>
        public void Init(Control reference)
        {
            QATools.Namer.ApplyTo(reference);
            // Contents stays null until Init runs, and selecting the page then leaves
            // ButtonTabCtrl's panel empty.
            this._reference = reference; 
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the button.
        /// </summary>
        /// <value>The button.</value>
        public QuarorioNavigationButtonControl Button
        {
            get 
            {
                return _quarorioNavigationButtonControl;
            }
        }

        /// <summary>
        /// Gets the contents.
        /// </summary>
        /// <value>The contents.</value>
        public Control Contents
        {
            get
            {
                return this._reference;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        [Localizable(true)]
        public string Title
        { 
            get 
            { 
                return _quarorioNavigationButtonControl.ButtonText; 
            }

            set 
            { 
                // ButtonTabCtrl.SetSelectedPage(string) and GetSelectedTitle read this same button
                // text.
                _quarorioNavigationButtonControl.ButtonText = value; 
            }
        }

        /// <summary>
        /// Gets or sets the picture.
        /// </summary>
        /// <value>The picture.</value>
        public Bitmap Picture
        { 
            get 
            { 
                return _quarorioNavigationButtonControl.Picture; 
            }
            
            set 
            {
                // A null value leaves any picture already on the button in place and only puts the
                // text back at the 8-pixel gap.
                if (value != null)
                {
                    _quarorioNavigationButtonControl.Picture = value;
                    _quarorioNavigationButtonControl.PictureCentering = QuarorioCtrls.QuarorioControlConstants.Centering.Vertical;
                    _quarorioNavigationButtonControl.PictureLocation = new Point(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP, 0);
                    _quarorioNavigationButtonControl.TextLocation = new Point(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP + value.Width + BUTTON_IMAGE_TO_TEXT_GAP, 0);
                }
                else
                {
                    _quarorioNavigationButtonControl.TextLocation = new Point(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP, 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        /// <value>The tooltip.</value>
        [Localizable(true)]
        public string Tooltip
        { 
            get 
            { 
                return _quarorioNavigationButtonControl.Tooltip; 
            }
            set 
            {
                _quarorioNavigationButtonControl.Tooltip = value; 
            }
        }

        #endregion
    }

}
