/*
 * Shows one line of wizard information text next to an icon, both styled from InformationType.
 * Setting that property reruns OnStyleChanged, which picks the icon, hides it for Normal and
 * switches the font. The constructor runs it once, so the default kind shows from the start.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// An information text of a wizard page with the icon of its kind; warnings are written in
    /// the bold font.
    /// </summary>
    public class BaseWizardInfoText : BaseWizardControl
    {
        public enum InfoType
        {
            Default,
            Normal,
            Warning
        }

        private readonly PictureBox _icon = new PictureBox();
        private readonly Label _text = new Label();
        private InfoType _informationType = InfoType.Default;

        public BaseWizardInfoText()
        {
            _icon.Dock = DockStyle.Left;
            _icon.Width = 24;
            _icon.SizeMode = PictureBoxSizeMode.CenterImage;
            _text.Dock = DockStyle.Fill;
            _text.TextAlign = ContentAlignment.MiddleLeft;
            // The filling label is added before the left-docked icon, so the icon takes its
            // 24-pixel strip first and the label gets the rest.
            Controls.Add(_text);
            Controls.Add(_icon);
            OnStyleChanged();
        }

        public string InformationText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public InfoType InformationType
        {
            get { return _informationType; }
            set { _informationType = value; OnStyleChanged(); }
        }

        protected override void OnStyleChanged()
        {
            _icon.Image = (_informationType == InfoType.Warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
            _icon.Visible = _informationType != InfoType.Normal;
            _text.Font = _informationType == InfoType.Warning ? BoldStatusFont : StatusFont;
            base.OnStyleChanged();
        }
    }
}
