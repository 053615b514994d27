/*
 * Builds a one-button toolbar. The button opens nesting management, sits in a framed button group,
 * and forwards its click as a menu command. The constructor first runs the designer setup, which
 * creates the group, and then Init, which recolors the control from the product palette and adds
 * the button to that group. A click passes the toolbar's Name and the button's id to the
 * application's menu control, which decides what to run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar with the nesting management button.
    /// </summary>
    public class WorkflowNestingToolBar : UserControl
    {
        #region Constants

        /// <summary>
        /// Command id given to the button, passed back as aId on click and so reaching
        /// ExecuteCommand unchanged.
        /// </summary>
        private const string NEST_MANAGEMENT_STR = "Nesting.Management";

        private const string NEST_MANAGEMENT_TAB_BUTTON_STR = "mNestingManagementTabButton";

        #endregion Constants

        #region Fields

        private QUARORIOTabButton mNestingManagementTabButton;

        private IContainer components;

        private QuarorioButtonGroup mNestingManagementGroup;

        #endregion Fields

        #region Constructor/Destructor

        /// <summary>
        /// Constructeur of WorkflowNestingToolBar class.
        /// </summary>
        public WorkflowNestingToolBar()
        {
            // Must run before Init: it creates mNestingManagementGroup, which CreateButtons adds
            // the button to, so reversing the two calls would leave the group null at that point.
            InitializeComponent();

            Init();
        }

        #endregion Constructor/Destructor

        #region Init

        /// <summary>
        /// Init the user control toolbar.
        /// </summary>
        private void Init()
        {
            // Replaces the fixed back color set in InitializeComponent with the current palette
            // color.
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ProductColor10);

            // create nesting buttons
            CreateButtons();
        }

        /// <summary>
        /// Creates Buttons and add them to the TabButtonGroup.
        /// </summary>
        private void CreateButtons()
        {
            // create nesting management button
            mNestingManagementTabButton =
                new QUARORIOTabButton(
                    Properties.Resources.output_nest_temp_manage,
                    QUARORIO.Localized.Resources.Properties.Resources.DisplayNestingManagement,
                    new TabActionHandler(this.OnToolBarButtonClick),
                    NEST_MANAGEMENT_STR);
            mNestingManagementTabButton.Alignment = TabAlignment.Top;
            mNestingManagementTabButton.Checked = false;
            mNestingManagementTabButton.Location = new Point(0, 0);
            mNestingManagementTabButton.Margin = new Padding(0);
            mNestingManagementTabButton.Name = NEST_MANAGEMENT_TAB_BUTTON_STR;
            mNestingManagementTabButton.Size = new Size(25, 25);
            mNestingManagementTabButton.TabIndex = 1;
            mNestingManagementTabButton.Type = ButtonTypeTabCtrl.Print;


            // add to button group
            this.mNestingManagementGroup.AddButton(mNestingManagementTabButton);
        }

        #endregion Init

        #region Implementation

        /// <summary>
        /// Called when button of the toolbar is pressed.
        /// </summary>
        /// <param name="aSender">the tabbuttongroup fires the event.</param>
        /// <param name="aDescr">right now i don't need this parameter.</param>
        /// <param name="aId">the buttons id is e.g. "Nesting.Management"</param>
        private void OnToolBarButtonClick(Object aSender, String aDescr, String aId)
        {
            // With no menu control available the click is silently dropped.
            if (QUARORIO.CP.AppForm.MenuControl != null)
            {
                // this.Name is "WorkflowNestingToolBar" as set in InitializeComponent unless a
                // parent renames the control, so the command is keyed by toolbar name plus button
                // id, e.g. "Nesting.Management".
                QUARORIO.CP.AppForm.MenuControl.ExecuteCommand(this.Name, aId);
            }
        }

        #endregion Implementation

        #region Disposing
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Disposing

        #region WinForms Controls

        #region InitializeComponent

        /// <summary>
        /// Designer-generated setup that creates and styles the button group and applies its
        /// resource-stored layout between SuspendLayout and ResumeLayout, so layout runs once at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowNestingToolBar));
            this.mNestingManagementGroup = new QUARORIO.Controls.QuarorioButtonGroup();
            this.SuspendLayout();
            // 
            // mNestingManagementGroup
            // 
            this.mNestingManagementGroup.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.mNestingManagementGroup.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            resources.ApplyResources(this.mNestingManagementGroup, "mNestingManagementGroup");
            this.mNestingManagementGroup.Name = "mNestingManagementGroup";
            this.mNestingManagementGroup.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            // 
            // WorkflowNestingToolBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.mNestingManagementGroup);
            this.Name = "WorkflowNestingToolBar";
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent

        #endregion WinForms Controls
    }
}
