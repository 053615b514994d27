using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.AddPrinterWizManager;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// A page of a wizard: it shows the wizard state (step) of the interface type it was made
    /// for; when the state is set, the page takes its data from it (InitData). A page may name an
    /// alternative page and another text for the Next button.
    /// </summary>
    public class WizardPageCtrl : UserControl
    {
        private readonly WizardStep _wizardStep;
        private readonly Type _interfaceType;
        private WizardPageCtrl _alternativePage;
        private IWizardState _state;

        public WizardPageCtrl()
            : this(string.Empty, null, null, null)
        {
        }

        public WizardPageCtrl(string title, Type interfaceType)
            : this(title, interfaceType, null, null)
        {
        }

        public WizardPageCtrl(string title, Type interfaceType, Image picture)
            : this(title, interfaceType, picture, null)
        {
        }

        public WizardPageCtrl(string title, Type interfaceType, Image picture, WizardPageCtrl alternativePage)
        {
            _wizardStep = new WizardStep(title, picture);
            _interfaceType = interfaceType;
            _alternativePage = alternativePage;
        }

        /// <summary>
        /// The wizard state the page shows; setting it fills the page from it.
        /// </summary>
        public IWizardState State
        {
            get { return _state; }
            set
            {
                _state = value;
                InitData();
            }
        }

        /// <summary>
        /// The interface of the wizard state this page is made for.
        /// </summary>
        public Type InterfaceType
        {
            get { return _interfaceType; }
        }

        public WizardStep WizardStep
        {
            get { return _wizardStep; }
        }

        public WizardPageCtrl AlternativePage
        {
            get { return _alternativePage; }
            set { _alternativePage = value; }
        }

        /// <summary>
        /// The text the Next button shows on this page (empty: its usual text).
        /// </summary>
        public string AlternativeNextBtnText { get; protected set; }

        /// <summary>
        /// Fills the page from its State.
        /// </summary>
        protected virtual void InitData()
        {
        }
    }
}
