/*
 * Abstract base for system settings pages that show one property editor filled by the subclass's
 * GetPropertyObject. The editor is refilled when the page loads, after every edit, and when the
 * system's updates collector fires and UpdateProperties returns true. Editing is enabled only
 * while the system is in admin mode, and this is re-checked on each user-mode change. The
 * constructor, then Init(ICPSystem), then Exit must run in that order, because Exit removes
 * subscriptions that both of the earlier calls make.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Dialogs;
using CPTools;
using CPTools.ProductInfo.Boundaries;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

namespace QUARORIO.CP.GUIElements
{
    public abstract class SystemPageBase : QuarorioPersistentUserControl, IOutputTabPage
    {
        #region Variables

        /// <summary>
        /// Not assigned in this class, so ToolBar returns null unless a subclass sets this field.
        /// </summary>
        protected UserControl mToolBar;
        protected ICPSystem _cpSystem;
        /// <summary>
        /// Backs Active and starts true; this class only stores it.
        /// </summary>
        private bool mActive = true;
        private System.ComponentModel.IContainer components;
        private PropertyEditor mPropertyEditor;

        #endregion

        #region Properties

        /// <summary>
        /// Persisted under Settings. It reads and writes the editor directly, so it is valid only
        /// after InitializeComponent has created mPropertyEditor.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Settings", NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition { get { return mPropertyEditor.DescriptionSplitterPosition; } set { mPropertyEditor.DescriptionSplitterPosition = value; } }

        #endregion

        #region constructors

        public SystemPageBase()
        {
            this.InitializeComponent();
            // Overrides the designer's fixed colors with palette colors, so it must follow
            // InitializeComponent.
            Init();
            
            this.mPropertyEditor.OnPropertyValueChangedDescriptive += new EventHandler<PropertyValueChangedEventArgs>(mPropertyEditor_OnPropertyValueChangedDescriptive);
            this.mPropertyEditor.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_DescriptionText;
            // This handler reads _cpSystem, which stays null until Init(ICPSystem) runs. A
            // user-mode change before then throws. Exit removes the subscription.
            AppForm.MenuActionHandler.OnUserModeChanged += MenuActionHandler_OnUserModeChanged;
        }

        #endregion

        #region methods

        private void Init()
        {
            this.mPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(ProductColors.AlternatingRowBackColor);
            this.mPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.CategoryBackColor);
            // Reuses the alternating-row color, so the description area matches the shaded rows
            // instead of keeping its own palette entry.
            this.mPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.AlternatingRowBackColor);
        }
        /// <summary>
        /// Must be called once before Exit. A second call subscribes the updates handler twice,
        /// while Exit removes it only once.
        /// </summary>
        public virtual void Init(ICPSystem cpSystem)
        {
            Init();
            _cpSystem = cpSystem;
            // Uses the same admin-mode rule as the user-mode handler, so the page starts in the
            // state that later mode changes keep.
            this.mPropertyEditor.Enabled = this._cpSystem.AdminMode;
            // Matches the editor's own designer location of (18, 32), but this moves the page
            // within its parent.
            this.Location = new System.Drawing.Point(18, 32);
            // Sets the splitter to the editor's current height, which is 351 unless the editor has
            // been resized.
            this.mPropertyEditor.DescriptionSplitterPosition = this.mPropertyEditor.Size.Height;
            // Subscribed here rather than in the constructor because the collector is reached
            // through _cpSystem.
            _cpSystem.UpdatesCollector.UpdatesInfoDetailsEvent += UpdatesCollector_UpdatesInfoDetailsEvent;
        }

        private void SystemConnector_Load(object sender, EventArgs e)
        {
            // Runs on the control's Load event, so the first property object is built when the
            // page is loaded rather than when it is constructed.
            this.mPropertyEditor.PropertyObject = GetPropertyObject();
        }
        /// <summary>
        /// Rebuilds the property object after every edit, so values that depend on the changed one
        /// are shown fresh.
        /// </summary>
        private void mPropertyEditor_OnPropertyValueChangedDescriptive(object sender, PropertyValueChangedEventArgs e)
        {
            mPropertyEditor.PropertyObject = GetPropertyObject();
        }
        private void MenuActionHandler_OnUserModeChanged()
        {
            this.mPropertyEditor.Enabled = this._cpSystem.AdminMode;
        }
        /// <summary>
        /// Ignores both the update items and the full-refresh flag, so every event leaves the
        /// decision to UpdateProperties.
        /// </summary>
        void UpdatesCollector_UpdatesInfoDetailsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // Reloads the editor only when the subclass reports that its properties changed.
            if (UpdateProperties())
                mPropertyEditor.PropertyObject = GetPropertyObject();
        }
        /// <summary>
        /// Called on each updates event and should return true only when the editor needs a new
        /// property object.
        /// </summary>
        protected abstract bool UpdateProperties();
        /// <summary>
        /// Called on load, after each edit and on each update that UpdateProperties accepts, and
        /// each result replaces the editor's current object.
        /// </summary>
        protected abstract QUARORIOPropertyPage GetPropertyObject();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Several of these designer values are replaced later: Init() overwrites the three palette
        /// colors, the constructor replaces the description text, and Init(ICPSystem) moves the
        /// splitter from 267 to the editor height.
        /// </summary>
        private void InitializeComponent()
        {
            this.mPropertyEditor = new PropertyEditor();
            this.SuspendLayout();
            this.mPropertyEditor.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mPropertyEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mPropertyEditor.AutoScroll = true;
            this.mPropertyEditor.BackColor = System.Drawing.Color.White;
            this.mPropertyEditor.BrowseFileFilter = null;
            this.mPropertyEditor.BrowseIcon = null;
            this.mPropertyEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mPropertyEditor.CheckBoxOnLeft = false;
            this.mPropertyEditor.ComboBoxIcon = null;
            this.mPropertyEditor.CPSystem = null;
            this.mPropertyEditor.DescriptionBackColor = System.Drawing.Color.White;
            this.mPropertyEditor.DescriptionPanelMinSize = 80;
            this.mPropertyEditor.DescriptionSplitterPosition = 267;
            this.mPropertyEditor.DontBoldValueText = true;
            this.mPropertyEditor.DoubleRowColor = false;
            this.mPropertyEditor.EditableLists = false;
            this.mPropertyEditor.FileFolderEditable = true;
            this.mPropertyEditor.FilterNumberTypes = false;
            this.mPropertyEditor.FixedDescriptionText = "Description";
            this.mPropertyEditor.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mPropertyEditor.FrameBackColor = System.Drawing.Color.White;
            this.mPropertyEditor.Grouped = true;
            this.mPropertyEditor.GroupRowHeight = 24;
            this.mPropertyEditor.Location = new System.Drawing.Point(18, 32);
            this.mPropertyEditor.Name = "mPropertyEditor";
            this.mPropertyEditor.PropertyDefaultGroupValue = false;
            this.mPropertyEditor.PropertyDefaultValue = false;
            this.mPropertyEditor.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mPropertyEditor.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mPropertyEditor.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyObject = null;
            this.mPropertyEditor.PropertyRowsReadOnly = false;
            this.mPropertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mPropertyEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
            this.mPropertyEditor.ResetButton = null;
            this.mPropertyEditor.RowHeight = 0;
            this.mPropertyEditor.RowsBackColor = System.Drawing.Color.White;
            this.mPropertyEditor.ShowAlterEditControl = false;
            this.mPropertyEditor.ShowDescription = true;
            this.mPropertyEditor.ShowDescriptionBorder = false;
            this.mPropertyEditor.ShowEditBorder = true;
            this.mPropertyEditor.ShowEditorSign = true;
            this.mPropertyEditor.ShowFixedDescription = true;
            this.mPropertyEditor.ShowPropertyEditorGroup = false;
            this.mPropertyEditor.ShowPropertyGridBorder = true;
            this.mPropertyEditor.Size = new System.Drawing.Size(619, 351);
            this.mPropertyEditor.SortByPriority = false;
            this.mPropertyEditor.TabIndex = 3;
            this.mPropertyEditor.TabStop = false;
            this.mPropertyEditor.ValidateFileFolderPath = true;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.mPropertyEditor);
            this.Size = new System.Drawing.Size(660, 415);
            this.Load += new EventHandler(SystemConnector_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region interface IOutputTabPage Members

        public bool Active { get { return this.mActive; } set { this.mActive = value; } }
        public UserControl ToolBar { get { return mToolBar; } }

        public abstract SystemTabPageType SystemTabPageType { get; }

        /// <summary>
        /// Undoes the subscriptions made in the constructor and in Init. _cpSystem must already be
        /// set here.
        /// </summary>
        public void Exit()
        {
            // Removal works with a new delegate instance because delegates compare equal when they
            // have the same target and method.
            this.mPropertyEditor.OnPropertyValueChangedDescriptive -= new EventHandler<PropertyValueChangedEventArgs>(mPropertyEditor_OnPropertyValueChangedDescriptive);
            AppForm.MenuActionHandler.OnUserModeChanged -= MenuActionHandler_OnUserModeChanged;
            _cpSystem.UpdatesCollector.UpdatesInfoDetailsEvent -= UpdatesCollector_UpdatesInfoDetailsEvent;
        }

        #endregion
    }
}
