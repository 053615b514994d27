/*
 * Builds one navigation page: a content control paired with a radio-type navigation button whose
 * colours, fonts, size and layout are set in CreateButton. Each constructor first builds the
 * button and then stores the content control. The constructors given a control also pass it to
 * QATools.Namer. Enable and Visible read and write only the button, so the content control's own
 * state is not touched. The parameterless constructor leaves the title and tooltip empty and the
 * contents null.
 */
using System.Windows.Forms;
using System.Drawing;

namespace QUARORIO.Controls
{
	public class ButtonTabPage
	{
		#region " Fields "
		/// <summary>
		/// Horizontal offset of the picture from the button edge; it is also the text's offset when
		/// there is no picture.
		/// </summary>
		private const int RIGHT_BUTTON_EDGE_TO_IMAGE_GAP = 8;
		/// <summary>
		/// Horizontal space between the right side of the picture and the start of the text.
		/// </summary>
		private const int BUTTON_IMAGE_TO_TEXT_GAP = 5;
		private Control mContents;
		private QuarorioNavigationButtonControl mButton;
		#endregion

		#region " Properties "
		public Control Contents {
			get { return mContents; }
		}
		
		public QuarorioNavigationButtonControl Button {
			get { return mButton; }
		}

        public bool Enable
        {
            get { return mButton.Enabled; }
            set { mButton.Enabled = value; }
        }

        public bool Visible
        {
            get { return mButton.Visible; }
            set { mButton.Visible = value; }
        }
		#endregion
		#region " Initalization "

		/// <summary>
		/// Builds a button with no picture, an empty title and an empty name suffix, and skips
		/// Namer because there is no content control.
		/// </summary>
		public ButtonTabPage() {
			CreateButton(null, string.Empty, null, string.Empty, string.Empty);
			this.mContents = null;
		}

		public ButtonTabPage(string invariantQaTitle, string iTitle, Control iControl, Bitmap iPicture) {
			CreateButton(invariantQaTitle, iTitle, iPicture, string.Empty, string.Empty);
			this.mContents = iControl;
            // Namer runs after mContents is assigned, so it is given the control passed in rather
            // than null.
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(mContents);
		}

		public ButtonTabPage(string invariantQaTitle, string iTitle, Control iControl, Bitmap iPicture, string iToolTipDisplayText) {
			CreateButton(invariantQaTitle, iTitle, iPicture, iToolTipDisplayText, string.Empty);
			this.mContents = iControl;
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(mContents);
			}


		/// <summary>
		/// Only this constructor passes blinkText; the others leave CreateButton's optional
		/// parameter at false.
		/// </summary>
		public ButtonTabPage(string invariantQaTitle, string iTitle, Control iControl, Bitmap iPicture, string iToolTipDisplayText, string toggleText, bool blinkText)
		{
			CreateButton(invariantQaTitle, iTitle, iPicture, iToolTipDisplayText, toggleText, blinkText);
			this.mContents = iControl;
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(mContents);
		}
		#endregion

		#region " Privates "
		/// <summary>
		/// Creates the navigation button with the four states disableled, up, over, down,
		/// as well as the defaults of the colors and fonts
		/// </summary>
		/// <param name="iTitle">Title of the button</param>
		/// <param name="iPicture">Picture to display width the button title text</param>
		/// <param name="iToolTipText">Tool tip text to display over the button</param>
		private void CreateButton(string invariantQaTitle, string iTitle, Bitmap iPicture, string iToolTipText, string toogleText, bool blinkText = false)
		{
			mButton = new QuarorioNavigationButtonControl();
			mButton.ButtonText = iTitle;
            mButton.ToggleText = toogleText;
            mButton.BlinkControl = blinkText;
            mButton.MultiLineText = true;
			mButton.ButtonType = QuarorioControlConstants.ButtonType.Radio;
			mButton.Content = null;
			mButton.EdgeColorBottom = Color.FromArgb(150, 171, 191);
			mButton.EdgeColorTop = Color.FromArgb(255, 255, 255);
			mButton.IsActive = false;
			// A null QA title is turned into an empty string, so the button name is then just the
			// prefix "navigationButton_".
			if (invariantQaTitle == null) invariantQaTitle = string.Empty;
			mButton.Name = ("navigationButton_" + invariantQaTitle);
			mButton.OpacityColorActiveFirst = Color.FromArgb(209, 206, 209);
			mButton.OpacityColorActiveSecond = Color.FromArgb(255, 255, 255);
			mButton.OpacityColorOverFirst = Color.FromArgb(209, 206, 209);
			mButton.OpacityColorOverSecond = Color.FromArgb(218, 229, 240);
			mButton.OpacityColorUpFirst = Color.FromArgb(255, 255, 255);
			mButton.OpacityColorUpSecond = Color.FromArgb(181, 203, 224);
			mButton.OpacityWidth = 18;
			mButton.ShadowOpacColor = Color.FromArgb(127, 144, 161);
			mButton.ShadowUpperRightFill = false;
			mButton.ShadowWidth = 2;
			mButton.Size = new Size(157, 55);
			mButton.TabIndex = 0;
			mButton.TextCentering = QuarorioControlConstants.Centering.Vertical;
			mButton.TextColor = Color.Black;
			// A separate CreateNavigationButtonFont call is made here and again for the up and
			// over states.
			mButton.TextFont = QuarorioControlConstants.CreateNavigationButtonFont();

			mButton.TextActiveColor = QuarorioControlConstants.ButtonsActiveFontColor;
			mButton.TextActiveFont = QuarorioControlConstants.CreateNavigationActiveButtonFont();

			mButton.TextUpColor = Color.Black;
			mButton.TextUpFont = QuarorioControlConstants.CreateNavigationButtonFont();

			mButton.TextOverColor = Color.Black;
			mButton.TextOverFont = QuarorioControlConstants.CreateNavigationButtonFont();

			mButton.TabStop = false;
			if ((iPicture != null)) {
				mButton.Picture = iPicture;
				mButton.PictureCentering = QuarorioControlConstants.Centering.Vertical;
				// The picture's x position is the edge gap; its vertical placement comes from
				// PictureCentering.
				mButton.PictureLocation = new Point(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP, 0);
                // Text starts past the picture: for a 32-pixel-wide picture, x = 8 + 32 + 5 = 45.
                mButton.TextLocation = new Point((int)((RIGHT_BUTTON_EDGE_TO_IMAGE_GAP + iPicture.Width + BUTTON_IMAGE_TO_TEXT_GAP)), 0);
			} else {
                // With no picture the text starts at the same edge gap the picture would have
                // used, x = 8.
                mButton.TextLocation = new Point((int)(RIGHT_BUTTON_EDGE_TO_IMAGE_GAP ), 0);
			}
			// A null tooltip and an empty tooltip both end up as string.Empty on the button.
			if (string.IsNullOrEmpty(iToolTipText))
            {
				mButton.Tooltip = string.Empty;
			}
            else {
				mButton.Tooltip = iToolTipText;
			}
		}
		#endregion
	}
}
