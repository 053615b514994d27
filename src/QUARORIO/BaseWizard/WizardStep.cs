using System.Drawing;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// A step of a wizard as its step list shows it: title and picture.
    /// </summary>
    public class WizardStep
    {
        public WizardStep(string title, Image picture)
        {
            Title = title;
            Picture = picture;
        }

        public string Title { get; private set; }

        public Image Picture { get; private set; }
    }
}
