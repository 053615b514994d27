/*
 * Shows six color conversion policy editors, one per pair of input and output color spaces, and
 * keeps them in step with the system database. Init stores the system, reads each pair's policy
 * through ReadDBPolicy, hands it to its control and initializes that control, then subscribes one
 * shared handler to every control's change event. The handler writes each changed policy back to
 * the database. Exit and Dispose detach the handlers, and the Tab and F1 keys are overridden to
 * wrap focus and open context help.
 */
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.ColorConversion;
using QUARORIO.CP.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    [QUARORIOContextHelp("80")]
    public partial class SystemColorConversionPolicies : UserControl, IOutputTabPage 
    {
        #region Class members
        
        /// <summary>
        /// Null until Init runs; while it is null, InitPolicyControls returns early and no handler
        /// is attached, so the change handler only runs once this is set.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem  _cpSystem;
        /// <summary>
        /// Returned by ToolBar; nothing in this class assigns it, so ToolBar returns null.
        /// </summary>
        private System.Windows.Forms.UserControl _toolBar;
        /// <summary>
        /// Starts true and is only read and written through Active.
        /// </summary>
        private bool _active = true;
        #endregion

        #region Constructors, Destructor

        public SystemColorConversionPolicies()
        {
            // The designer leaves every ColorConversionPolicyProperty null; real policies arrive
            // only when Init is called.
            InitializeComponent();
        }

        #endregion

        #region QUARORIO.IOutputTabPage Interface Implementation

        /// <summary>
        /// Clean up operations 
        /// </summary>
        private void  CleanUp()
        {
            // Dispose calls this, so disposing after Exit detaches the handlers a second time.
            RemoveEvents();
        }

        /// <summary>
        /// Initialize the control with the CPSystem 
        /// </summary>
        /// <param name="cpSystem">The current CPSystem</param>
        public void Init(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            // Stored first because ReadDBPolicy and the change handler both read it.
            _cpSystem = cpSystem;

            // This is also where the change handlers get attached, so edits are written to the
            // database only after Init.
            InitPolicyControls();
        }

        /// <summary>
        /// Exit control 
        /// </summary>
        public void Exit()
        {
            // Only detaches the handlers; the controls keep showing their policies, but later
            // edits are no longer written to the database.
            RemoveEvents();
        }

        // inherited - description see IOutputTabPage
        public void FocusFirstChildControl()
        {
            // Same target that ProcessTabKey wraps to, so initial focus and Tab wrap-around agree.
            _colorConversionControl1.FocusFirstChildControl();
        }

        /// <summary>
        /// Tab active flag - Indicates whether the popup should appear on the current tab or not
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// The toolbar for the current tab 
        /// </summary>
        public System.Windows.Forms.UserControl ToolBar
        {
            get { return _toolBar; }
        }
        #endregion
        
        #region Policy controls

        /// <summary>
        /// Init policy controls from DB
        /// </summary>
        private void InitPolicyControls()
        {
            // Returning here also skips AddEvents, so with no system no edits are saved.
            if (null == _cpSystem)
                return;

            // read policies acordingly to the conversion type
            IColorConversionPolicyProperty colorConversionPolicyProperty = null;

            // Pairs are fixed per control: 1 RGB to CMYK, 2 CMYK to CMYK, 3 CMYK to RGB, 4 RGB to
            // RGB, 5 LAB to CMYK, 6 LAB to RGB. The property is set before Init so the control
            // initializes with it; a failed read leaves the control with null.
            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csRGB, QUARORIO.CPTypes.Types.ColorSpace.csCMYK);
            _colorConversionControl1.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl1.Init(_cpSystem);

            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csCMYK, QUARORIO.CPTypes.Types.ColorSpace.csCMYK);
            _colorConversionControl2.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl2.Init(_cpSystem);

            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csCMYK, QUARORIO.CPTypes.Types.ColorSpace.csRGB);
            _colorConversionControl3.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl3.Init(_cpSystem);

            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csRGB, QUARORIO.CPTypes.Types.ColorSpace.csRGB);
            _colorConversionControl4.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl4.Init(_cpSystem);

            //read to LAB input space
            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csLAB, QUARORIO.CPTypes.Types.ColorSpace.csCMYK);
            _colorConversionControl5.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl5.Init(_cpSystem);

            colorConversionPolicyProperty = ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace.csLAB, QUARORIO.CPTypes.Types.ColorSpace.csRGB);
            _colorConversionControl6.ColorConversionPolicyProperty = colorConversionPolicyProperty;
            _colorConversionControl6.Init(_cpSystem);

            // Attached after every control's Init, so change events raised while the controls
            // initialize are not written back to the database.
            AddEvents();
        }

        /// <summary>
        /// Read policy from database
        /// </summary>
        /// <param name="inputCS">ColorSpace input</param>
        /// <param name="outputCS">ColorSpace output</param>
        /// <returns>The policy read from database</returns>
        private IColorConversionPolicyProperty ReadDBPolicy(QUARORIO.CPTypes.Types.ColorSpace inputCS, QUARORIO.CPTypes.Types.ColorSpace outputCS)
        {
            // These are out arguments that the callee must assign, so these starting values never
            // reach the new property.
            QUARORIO.CPTypes.Types.eColorConversionPolicy policy = default(QUARORIO.CPTypes.Types.eColorConversionPolicy);
            string policyName = string.Empty;
            QUARORIO.CPTypes.Types.ICCRenderingIntent ricc = QUARORIO.CPTypes.Types.ICCRenderingIntent.icPerceptual;

            // Reads the stored policy kind, its name and the ICC rendering intent for this one
            // input/output pair.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = _cpSystem.SystemDB.DBGUI.ReadColorConversionPolicy(
                inputCS, outputCS, out policy, out policyName, out ricc);

            // A failed read gives null instead of throwing, so one missing pair does not stop the
            // other controls from loading.
            if ((false == result.Succeeded))
                return null;

            // Built with the same input and output spaces that were queried, so a later write of
            // this property targets the same pair.
            IColorConversionPolicyProperty colorConversionPolicyProperty =
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyProperty(inputCS, outputCS, policyName, ricc, policy);

            return colorConversionPolicyProperty;
        }

        /// <summary>
        /// Add events
        /// </summary>
        private void AddEvents()
        {
            // All six controls share one handler; it does not use the sender, because the event
            // data carries the property with its color space pair.
            _colorConversionControl1.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl2.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl3.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl4.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl5.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl6.ColorConversionPolicyChanged +=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);

        }

        /// <summary>
        /// Remove events
        /// </summary>
        private void RemoveEvents()
        {
            // A new delegate instance still removes the earlier one, because delegates compare
            // equal by target and method.
            _colorConversionControl1.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl2.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl3.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl4.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl5.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
            _colorConversionControl6.ColorConversionPolicyChanged -=
                new QUARORIO.CP.ColorConversion.ColorConversionPolicyChanged(ColorConversionPolicyChanged);
        }
        #endregion

        #region Events

        /// <summary>
        /// The color conversion policy has been changed
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">The event data</param>
        private void ColorConversionPolicyChanged(object sender, ColorConversionPolicyEventArgs e)
        {
            // Missing event data or a missing property writes nothing.
            if ((null == e) || (null == e.ColorConversionPolicyProperty))
                return;

            // The result of the write is not checked, so a failed save is not reported here.
            _cpSystem.SystemDB.DBGUI.WriteColorConversionPolicy(e.ColorConversionPolicyProperty);
        }

        #endregion

        /// <summary>
        /// Override TAB key event for control
        /// </summary>
        /// <param name="forward">indicates the direction of the TAB key</param>
        /// <returns>The result of processing the TAB key</returns>
        protected override bool ProcessTabKey(bool forward)
        {
            // Stays true only when the wrap-around below handles the key.
            bool result = true;
            
            // if the last window has focus go to the 1st
            if (forward && ActiveControl == _colorConversionControl6)
            {
                // Forward Tab from the sixth control wraps to the first control's first child;
                // backward Tab and every other control use the base tab handling.
                ActiveControl = _colorConversionControl1;
                _colorConversionControl1.FocusFirstChildControl();
            }
            else
                result = base.ProcessTabKey(forward);

            return result;
        }

        /// <summary>
        /// If F1 pressed show help
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so it is not passed on to base key
                // processing.
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources should be released</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent does not create a container, so components stays null here
                // unless something else assigns it.
                if (components != null) components.Dispose();
                // Detaches the change handlers before the base control is disposed.
                CleanUp();
            }

            base.Dispose(disposing);
        }
    }
}
