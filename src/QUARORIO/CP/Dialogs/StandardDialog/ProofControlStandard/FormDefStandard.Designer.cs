namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    partial class FormDefStandard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDefStandard));
            this.groupBoxStandardSettings = new System.Windows.Forms.GroupBox();
            this.staticCS = new System.Windows.Forms.Label();
            this.staticMeasure = new System.Windows.Forms.Label();
            this.staticDesc = new System.Windows.Forms.Label();
            this.staticDescText = new System.Windows.Forms.Label();
            this.staticAddDesc = new System.Windows.Forms.Label();
            this.staticBack = new System.Windows.Forms.Label();
            this.staticAngle = new System.Windows.Forms.Label();
            this.staticFilter = new System.Windows.Forms.Label();
            this.staticLight = new System.Windows.Forms.Label();
            this.groupBoxEvaluation = new System.Windows.Forms.GroupBox();
            this.chBoxQuantile = new System.Windows.Forms.CheckBox();
            this.staticAnlaysisSpotColor = new System.Windows.Forms.Label();
            this.lblSpotColorControlStrip = new System.Windows.Forms.Label();
            this.staticMaximumSpotColor = new System.Windows.Forms.Label();
            this.linkRule6 = new System.Windows.Forms.LinkLabel();
            this.linkRule5 = new System.Windows.Forms.LinkLabel();
            this.linkRule4 = new System.Windows.Forms.LinkLabel();
            this.linkRule3 = new System.Windows.Forms.LinkLabel();
            this.linkRule2 = new System.Windows.Forms.LinkLabel();
            this.linkRule1 = new System.Windows.Forms.LinkLabel();
            this.staticRules = new System.Windows.Forms.Label();
            this.patchK = new System.Windows.Forms.Label();
            this.patchY = new System.Windows.Forms.Label();
            this.patchM = new System.Windows.Forms.Label();
            this.patchC = new System.Windows.Forms.Label();
            this.patch8 = new System.Windows.Forms.Label();
            this.patch7 = new System.Windows.Forms.Label();
            this.patch6 = new System.Windows.Forms.Label();
            this.patch5 = new System.Windows.Forms.Label();
            this.patchStatic8 = new System.Windows.Forms.Label();
            this.patchStatic7 = new System.Windows.Forms.Label();
            this.patchStatic6 = new System.Windows.Forms.Label();
            this.patchStatic5 = new System.Windows.Forms.Label();
            this.patchStaticK = new System.Windows.Forms.Label();
            this.patchStaticY = new System.Windows.Forms.Label();
            this.patchStaticM = new System.Windows.Forms.Label();
            this.patchStaticC = new System.Windows.Forms.Label();
            this.staticAnalysis = new System.Windows.Forms.Label();
            this.singlePatchStatic_b = new System.Windows.Forms.Label();
            this.singlePatchStatic_a = new System.Windows.Forms.Label();
            this.singlePatchStatic_L = new System.Windows.Forms.Label();
            this.singlePatch = new System.Windows.Forms.Label();
            this.staticComplete = new System.Windows.Forms.Label();
            this.staticMaximum = new System.Windows.Forms.Label();
            this.staticAverage = new System.Windows.Forms.Label();
            this.labelStandardName = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._ruleSetTemplateToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._applyRuleSetToolStripMenuItemWithScrolling = new QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling();
            this.toolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator(this.components);
            this._newRuleSetToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling();
            this._renameRuleSetToolStripMenuItemWithScrolling = new QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling();
            this._deleteRuleSetToolStripMenuItemWithScrolling = new QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.labelActualStandardName = new System.Windows.Forms.Label();
            this._warningControl = new QUARORIO.Controls.QuarorioWarningControl();
            this._controlStripCtrl1 = new ControlStripCtrl();
            this.varQuantile = new DoubleEditControl();
            this.varMaximumSpotColor = new DoubleEditControl();
            this.varAnalysisSpotColor = new TextComboControl();
            this.varAnalysis = new TextComboControl();
            this.patchB = new DoubleEditControl();
            this.patchA = new DoubleEditControl();
            this.patchL = new DoubleEditControl();
            this.varMaximum = new DoubleEditControl();
            this.varAverage = new DoubleEditControl();
            this.varCS = new TextComboControl();
            this.varBack = new TextComboControl();
            this.varFilter = new TextComboControl();
            this.varAngle = new TextComboControl();
            this.varLight = new TextComboControl();
            this.textEditControlAdditionalDescription = new TextEditControl();
            this.textEditControlDescription = new TextEditControl();
            this.groupBoxStandardSettings.SuspendLayout();
            this.groupBoxEvaluation.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxStandardSettings
            // 
            resources.ApplyResources(this.groupBoxStandardSettings, "groupBoxStandardSettings");
            this.groupBoxStandardSettings.Controls.Add(this.varCS);
            this.groupBoxStandardSettings.Controls.Add(this.staticCS);
            this.groupBoxStandardSettings.Controls.Add(this.varBack);
            this.groupBoxStandardSettings.Controls.Add(this.varFilter);
            this.groupBoxStandardSettings.Controls.Add(this.varAngle);
            this.groupBoxStandardSettings.Controls.Add(this.varLight);
            this.groupBoxStandardSettings.Controls.Add(this.textEditControlAdditionalDescription);
            this.groupBoxStandardSettings.Controls.Add(this.textEditControlDescription);
            this.groupBoxStandardSettings.Controls.Add(this.staticMeasure);
            this.groupBoxStandardSettings.Controls.Add(this.staticDesc);
            this.groupBoxStandardSettings.Controls.Add(this.staticDescText);
            this.groupBoxStandardSettings.Controls.Add(this.staticAddDesc);
            this.groupBoxStandardSettings.Controls.Add(this.staticBack);
            this.groupBoxStandardSettings.Controls.Add(this.staticAngle);
            this.groupBoxStandardSettings.Controls.Add(this.staticFilter);
            this.groupBoxStandardSettings.Controls.Add(this.staticLight);
            this.groupBoxStandardSettings.Name = "groupBoxStandardSettings";
            this.groupBoxStandardSettings.TabStop = false;
            // 
            // staticCS
            // 
            this.staticCS.AutoEllipsis = true;
            resources.ApplyResources(this.staticCS, "staticCS");
            this.staticCS.Name = "staticCS";
            // 
            // staticMeasure
            // 
            this.staticMeasure.AutoEllipsis = true;
            resources.ApplyResources(this.staticMeasure, "staticMeasure");
            this.staticMeasure.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.staticMeasure.Name = "staticMeasure";
            // 
            // staticDesc
            // 
            this.staticDesc.AutoEllipsis = true;
            resources.ApplyResources(this.staticDesc, "staticDesc");
            this.staticDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.staticDesc.Name = "staticDesc";
            // 
            // staticDescText
            // 
            this.staticDescText.AutoEllipsis = true;
            resources.ApplyResources(this.staticDescText, "staticDescText");
            this.staticDescText.Name = "staticDescText";
            // 
            // staticAddDesc
            // 
            this.staticAddDesc.AutoEllipsis = true;
            resources.ApplyResources(this.staticAddDesc, "staticAddDesc");
            this.staticAddDesc.Name = "staticAddDesc";
            // 
            // staticBack
            // 
            this.staticBack.AutoEllipsis = true;
            resources.ApplyResources(this.staticBack, "staticBack");
            this.staticBack.Name = "staticBack";
            // 
            // staticAngle
            // 
            this.staticAngle.AutoEllipsis = true;
            resources.ApplyResources(this.staticAngle, "staticAngle");
            this.staticAngle.Name = "staticAngle";
            // 
            // staticFilter
            // 
            this.staticFilter.AutoEllipsis = true;
            resources.ApplyResources(this.staticFilter, "staticFilter");
            this.staticFilter.Name = "staticFilter";
            // 
            // staticLight
            // 
            this.staticLight.AutoEllipsis = true;
            resources.ApplyResources(this.staticLight, "staticLight");
            this.staticLight.Name = "staticLight";
            // 
            // groupBoxEvaluation
            // 
            resources.ApplyResources(this.groupBoxEvaluation, "groupBoxEvaluation");
            this.groupBoxEvaluation.BackColor = System.Drawing.SystemColors.Window;
            this.groupBoxEvaluation.Controls.Add(this.chBoxQuantile);
            this.groupBoxEvaluation.Controls.Add(this.varQuantile);
            this.groupBoxEvaluation.Controls.Add(this.varMaximumSpotColor);
            this.groupBoxEvaluation.Controls.Add(this.varAnalysisSpotColor);
            this.groupBoxEvaluation.Controls.Add(this.staticAnlaysisSpotColor);
            this.groupBoxEvaluation.Controls.Add(this.lblSpotColorControlStrip);
            this.groupBoxEvaluation.Controls.Add(this.staticMaximumSpotColor);
            this.groupBoxEvaluation.Controls.Add(this.linkRule6);
            this.groupBoxEvaluation.Controls.Add(this.linkRule5);
            this.groupBoxEvaluation.Controls.Add(this.linkRule4);
            this.groupBoxEvaluation.Controls.Add(this.linkRule3);
            this.groupBoxEvaluation.Controls.Add(this.linkRule2);
            this.groupBoxEvaluation.Controls.Add(this.linkRule1);
            this.groupBoxEvaluation.Controls.Add(this.staticRules);
            this.groupBoxEvaluation.Controls.Add(this.varAnalysis);
            this.groupBoxEvaluation.Controls.Add(this.patchB);
            this.groupBoxEvaluation.Controls.Add(this.patchA);
            this.groupBoxEvaluation.Controls.Add(this.patchL);
            this.groupBoxEvaluation.Controls.Add(this.varMaximum);
            this.groupBoxEvaluation.Controls.Add(this.varAverage);
            this.groupBoxEvaluation.Controls.Add(this.patchK);
            this.groupBoxEvaluation.Controls.Add(this.patchY);
            this.groupBoxEvaluation.Controls.Add(this.patchM);
            this.groupBoxEvaluation.Controls.Add(this.patchC);
            this.groupBoxEvaluation.Controls.Add(this.patch8);
            this.groupBoxEvaluation.Controls.Add(this.patch7);
            this.groupBoxEvaluation.Controls.Add(this.patch6);
            this.groupBoxEvaluation.Controls.Add(this.patch5);
            this.groupBoxEvaluation.Controls.Add(this.patchStatic8);
            this.groupBoxEvaluation.Controls.Add(this.patchStatic7);
            this.groupBoxEvaluation.Controls.Add(this.patchStatic6);
            this.groupBoxEvaluation.Controls.Add(this.patchStatic5);
            this.groupBoxEvaluation.Controls.Add(this.patchStaticK);
            this.groupBoxEvaluation.Controls.Add(this.patchStaticY);
            this.groupBoxEvaluation.Controls.Add(this.patchStaticM);
            this.groupBoxEvaluation.Controls.Add(this.patchStaticC);
            this.groupBoxEvaluation.Controls.Add(this.staticAnalysis);
            this.groupBoxEvaluation.Controls.Add(this.singlePatchStatic_b);
            this.groupBoxEvaluation.Controls.Add(this.singlePatchStatic_a);
            this.groupBoxEvaluation.Controls.Add(this.singlePatchStatic_L);
            this.groupBoxEvaluation.Controls.Add(this.singlePatch);
            this.groupBoxEvaluation.Controls.Add(this.staticComplete);
            this.groupBoxEvaluation.Controls.Add(this.staticMaximum);
            this.groupBoxEvaluation.Controls.Add(this.staticAverage);
            this.groupBoxEvaluation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxEvaluation.Name = "groupBoxEvaluation";
            this.groupBoxEvaluation.TabStop = false;
            // 
            // chBoxQuantile
            // 
            resources.ApplyResources(this.chBoxQuantile, "chBoxQuantile");
            this.chBoxQuantile.Name = "chBoxQuantile";
            this.chBoxQuantile.UseVisualStyleBackColor = true;
            this.chBoxQuantile.CheckedChanged += new System.EventHandler(this.chBoxQuantile_CheckedChanged);
            // 
            // staticAnlaysisSpotColor
            // 
            this.staticAnlaysisSpotColor.AutoEllipsis = true;
            resources.ApplyResources(this.staticAnlaysisSpotColor, "staticAnlaysisSpotColor");
            this.staticAnlaysisSpotColor.Name = "staticAnlaysisSpotColor";
            // 
            // lblSpotColorControlStrip
            // 
            this.lblSpotColorControlStrip.AutoEllipsis = true;
            resources.ApplyResources(this.lblSpotColorControlStrip, "lblSpotColorControlStrip");
            this.lblSpotColorControlStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblSpotColorControlStrip.Name = "lblSpotColorControlStrip";
            // 
            // staticMaximumSpotColor
            // 
            this.staticMaximumSpotColor.AutoEllipsis = true;
            resources.ApplyResources(this.staticMaximumSpotColor, "staticMaximumSpotColor");
            this.staticMaximumSpotColor.Name = "staticMaximumSpotColor";
            // 
            // linkRule6
            // 
            resources.ApplyResources(this.linkRule6, "linkRule6");
            this.linkRule6.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule6.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule6.Name = "linkRule6";
            this.linkRule6.TabStop = true;
            this.linkRule6.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule6_LinkClicked);
            this.linkRule6.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // linkRule5
            // 
            resources.ApplyResources(this.linkRule5, "linkRule5");
            this.linkRule5.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule5.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule5.Name = "linkRule5";
            this.linkRule5.TabStop = true;
            this.linkRule5.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule5_LinkClicked);
            this.linkRule5.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // linkRule4
            // 
            resources.ApplyResources(this.linkRule4, "linkRule4");
            this.linkRule4.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule4.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule4.Name = "linkRule4";
            this.linkRule4.TabStop = true;
            this.linkRule4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule4_LinkClicked);
            this.linkRule4.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // linkRule3
            // 
            resources.ApplyResources(this.linkRule3, "linkRule3");
            this.linkRule3.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule3.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule3.Name = "linkRule3";
            this.linkRule3.TabStop = true;
            this.linkRule3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule3_LinkClicked);
            this.linkRule3.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // linkRule2
            // 
            resources.ApplyResources(this.linkRule2, "linkRule2");
            this.linkRule2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule2.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule2.Name = "linkRule2";
            this.linkRule2.TabStop = true;
            this.linkRule2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule2_LinkClicked);
            this.linkRule2.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // linkRule1
            // 
            resources.ApplyResources(this.linkRule1, "linkRule1");
            this.linkRule1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkRule1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.linkRule1.Name = "linkRule1";
            this.linkRule1.TabStop = true;
            this.linkRule1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRule1_LinkClicked);
            this.linkRule1.Leave += new System.EventHandler(this.linkRule_Leave);
            // 
            // staticRules
            // 
            this.staticRules.AutoEllipsis = true;
            resources.ApplyResources(this.staticRules, "staticRules");
            this.staticRules.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.staticRules.Name = "staticRules";
            // 
            // patchK
            // 
            this.patchK.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patchK, "patchK");
            this.patchK.Name = "patchK";
            // 
            // patchY
            // 
            this.patchY.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patchY, "patchY");
            this.patchY.Name = "patchY";
            // 
            // patchM
            // 
            this.patchM.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patchM, "patchM");
            this.patchM.Name = "patchM";
            // 
            // patchC
            // 
            this.patchC.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patchC, "patchC");
            this.patchC.Name = "patchC";
            // 
            // patch8
            // 
            this.patch8.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patch8, "patch8");
            this.patch8.Name = "patch8";
            // 
            // patch7
            // 
            this.patch7.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patch7, "patch7");
            this.patch7.Name = "patch7";
            // 
            // patch6
            // 
            this.patch6.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patch6, "patch6");
            this.patch6.Name = "patch6";
            // 
            // patch5
            // 
            this.patch5.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.patch5, "patch5");
            this.patch5.Name = "patch5";
            // 
            // patchStatic8
            // 
            resources.ApplyResources(this.patchStatic8, "patchStatic8");
            this.patchStatic8.Name = "patchStatic8";
            // 
            // patchStatic7
            // 
            resources.ApplyResources(this.patchStatic7, "patchStatic7");
            this.patchStatic7.Name = "patchStatic7";
            // 
            // patchStatic6
            // 
            resources.ApplyResources(this.patchStatic6, "patchStatic6");
            this.patchStatic6.Name = "patchStatic6";
            // 
            // patchStatic5
            // 
            resources.ApplyResources(this.patchStatic5, "patchStatic5");
            this.patchStatic5.Name = "patchStatic5";
            // 
            // patchStaticK
            // 
            resources.ApplyResources(this.patchStaticK, "patchStaticK");
            this.patchStaticK.Name = "patchStaticK";
            // 
            // patchStaticY
            // 
            resources.ApplyResources(this.patchStaticY, "patchStaticY");
            this.patchStaticY.Name = "patchStaticY";
            // 
            // patchStaticM
            // 
            resources.ApplyResources(this.patchStaticM, "patchStaticM");
            this.patchStaticM.Name = "patchStaticM";
            // 
            // patchStaticC
            // 
            resources.ApplyResources(this.patchStaticC, "patchStaticC");
            this.patchStaticC.Name = "patchStaticC";
            // 
            // staticAnalysis
            // 
            this.staticAnalysis.AutoEllipsis = true;
            resources.ApplyResources(this.staticAnalysis, "staticAnalysis");
            this.staticAnalysis.Name = "staticAnalysis";
            // 
            // singlePatchStatic_b
            // 
            resources.ApplyResources(this.singlePatchStatic_b, "singlePatchStatic_b");
            this.singlePatchStatic_b.Name = "singlePatchStatic_b";
            // 
            // singlePatchStatic_a
            // 
            resources.ApplyResources(this.singlePatchStatic_a, "singlePatchStatic_a");
            this.singlePatchStatic_a.Name = "singlePatchStatic_a";
            // 
            // singlePatchStatic_L
            // 
            resources.ApplyResources(this.singlePatchStatic_L, "singlePatchStatic_L");
            this.singlePatchStatic_L.Name = "singlePatchStatic_L";
            // 
            // singlePatch
            // 
            this.singlePatch.AutoEllipsis = true;
            resources.ApplyResources(this.singlePatch, "singlePatch");
            this.singlePatch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.singlePatch.Name = "singlePatch";
            // 
            // staticComplete
            // 
            this.staticComplete.AutoEllipsis = true;
            resources.ApplyResources(this.staticComplete, "staticComplete");
            this.staticComplete.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.staticComplete.Name = "staticComplete";
            // 
            // staticMaximum
            // 
            this.staticMaximum.AutoEllipsis = true;
            resources.ApplyResources(this.staticMaximum, "staticMaximum");
            this.staticMaximum.Name = "staticMaximum";
            // 
            // staticAverage
            // 
            this.staticAverage.AutoEllipsis = true;
            resources.ApplyResources(this.staticAverage, "staticAverage");
            this.staticAverage.Name = "staticAverage";
            // 
            // labelStandardName
            // 
            this.labelStandardName.AutoEllipsis = true;
            resources.ApplyResources(this.labelStandardName, "labelStandardName");
            this.labelStandardName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.labelStandardName.Name = "labelStandardName";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ruleSetTemplateToolStripButton,
            this.toolStripSeparator1,
            this._saveToolStripButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // _ruleSetTemplateToolStripButton
            // 
            resources.ApplyResources(this._ruleSetTemplateToolStripButton, "_ruleSetTemplateToolStripButton");
            this._ruleSetTemplateToolStripButton.AutoToolTip = false;
            this._ruleSetTemplateToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._applyRuleSetToolStripMenuItemWithScrolling,
            this.toolStripSeparator2,
            this._newRuleSetToolStripMenuItem,
            this._renameRuleSetToolStripMenuItemWithScrolling,
            this._deleteRuleSetToolStripMenuItemWithScrolling});
            this._ruleSetTemplateToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32p_Rule;
            this._ruleSetTemplateToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this._ruleSetTemplateToolStripButton.Name = "_ruleSetTemplateToolStripButton";
            this._ruleSetTemplateToolStripButton.Paint += new System.Windows.Forms.PaintEventHandler(this.OnToolStripButtonPaint);
            // 
            // _applyRuleSetToolStripMenuItemWithScrolling
            // 
            this._applyRuleSetToolStripMenuItemWithScrolling.ForeColor = System.Drawing.Color.Black;
            this._applyRuleSetToolStripMenuItemWithScrolling.Name = "_applyRuleSetToolStripMenuItemWithScrolling";
            this._applyRuleSetToolStripMenuItemWithScrolling.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this._applyRuleSetToolStripMenuItemWithScrolling, "_applyRuleSetToolStripMenuItemWithScrolling");
            this._applyRuleSetToolStripMenuItemWithScrolling.VisibleItems = 0;
            this._applyRuleSetToolStripMenuItemWithScrolling.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._applyRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // _newRuleSetToolStripMenuItem
            // 
            this._newRuleSetToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this._newRuleSetToolStripMenuItem.Name = "_newRuleSetToolStripMenuItem";
            this._newRuleSetToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this._newRuleSetToolStripMenuItem, "_newRuleSetToolStripMenuItem");
            this._newRuleSetToolStripMenuItem.VisibleItems = 0;
            this._newRuleSetToolStripMenuItem.Click += new System.EventHandler(this._newRuleSetToolStripMenuItem_Click);
            // 
            // _renameRuleSetToolStripMenuItemWithScrolling
            // 
            this._renameRuleSetToolStripMenuItemWithScrolling.ForeColor = System.Drawing.Color.Black;
            this._renameRuleSetToolStripMenuItemWithScrolling.Name = "_renameRuleSetToolStripMenuItemWithScrolling";
            this._renameRuleSetToolStripMenuItemWithScrolling.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this._renameRuleSetToolStripMenuItemWithScrolling, "_renameRuleSetToolStripMenuItemWithScrolling");
            this._renameRuleSetToolStripMenuItemWithScrolling.VisibleItems = 0;
            this._renameRuleSetToolStripMenuItemWithScrolling.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._renameRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked);
            // 
            // _deleteRuleSetToolStripMenuItemWithScrolling
            // 
            this._deleteRuleSetToolStripMenuItemWithScrolling.ForeColor = System.Drawing.Color.Black;
            this._deleteRuleSetToolStripMenuItemWithScrolling.Name = "_deleteRuleSetToolStripMenuItemWithScrolling";
            this._deleteRuleSetToolStripMenuItemWithScrolling.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this._deleteRuleSetToolStripMenuItemWithScrolling, "_deleteRuleSetToolStripMenuItemWithScrolling");
            this._deleteRuleSetToolStripMenuItemWithScrolling.VisibleItems = 0;
            this._deleteRuleSetToolStripMenuItemWithScrolling.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._deleteRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // _saveToolStripButton
            // 
            resources.ApplyResources(this._saveToolStripButton, "_saveToolStripButton");
            this._saveToolStripButton.AutoToolTip = false;
            this._saveToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this._saveToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this._saveToolStripButton.Name = "_saveToolStripButton";
            this._saveToolStripButton.Click += new System.EventHandler(this.buttonSave_Click);
            this._saveToolStripButton.Paint += new System.Windows.Forms.PaintEventHandler(this.OnToolStripButtonPaint);
            // 
            // labelActualStandardName
            // 
            resources.ApplyResources(this.labelActualStandardName, "labelActualStandardName");
            this.labelActualStandardName.Name = "labelActualStandardName";
            // 
            // _warningControl
            // 
            resources.ApplyResources(this._warningControl, "_warningControl");
            this._warningControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this._warningControl.ButtonAreaWidth = 86;
            this._warningControl.ButtonColor = System.Drawing.SystemColors.ButtonFace;
            this._warningControl.LeftAreaColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this._warningControl.MessageTextColor = System.Drawing.SystemColors.ControlText;
            this._warningControl.Name = "_warningControl";
            this._warningControl.ShowButton = true;
            this._warningControl.UpDownButtonsIndent = 11;
            this._warningControl.WarningButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            // 
            // _controlStripCtrl1
            // 
            resources.ApplyResources(this._controlStripCtrl1, "_controlStripCtrl1");
            this._controlStripCtrl1.BackColor = System.Drawing.Color.Transparent;
            this._controlStripCtrl1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this._controlStripCtrl1.BorderWidth = 1;
            this._controlStripCtrl1.ControlUsedForCustomStandardDialog = true;
            this._controlStripCtrl1.Name = "_controlStripCtrl1";
            this._controlStripCtrl1.ShowLabel = false;
            this._controlStripCtrl1.WedgeSelectionChange += new System.EventHandler<QUARORIO.CP.Dialogs.StandardDialog.Args.ChangeSelectionEventArgs>(this.WedgeControl_ChangeSelection);
            // 
            // varQuantile
            // 
            this.varQuantile.ControlFormat = "0.00";
            this.varQuantile.DefaultValue = 95D;
            resources.ApplyResources(this.varQuantile, "varQuantile");
            this.varQuantile.Maximum = 99D;
            this.varQuantile.Minimum = 1D;
            this.varQuantile.Name = "varQuantile";
            this.varQuantile.Value = 95D;
            this.varQuantile.ValueChanged += new System.EventHandler(this.varQuantile_ValueChanged);
            // 
            // varMaximumSpotColor
            // 
            this.varMaximumSpotColor.ControlFormat = "0.00";
            this.varMaximumSpotColor.DefaultValue = 6D;
            resources.ApplyResources(this.varMaximumSpotColor, "varMaximumSpotColor");
            this.varMaximumSpotColor.Maximum = 500D;
            this.varMaximumSpotColor.Minimum = 0D;
            this.varMaximumSpotColor.Name = "varMaximumSpotColor";
            this.varMaximumSpotColor.Value = 6D;
            this.varMaximumSpotColor.ValueChanged += new System.EventHandler(this.varMaximumSpotColor_ValueChanged);
            // 
            // varAnalysisSpotColor
            // 
            this.varAnalysisSpotColor.ControlText = "None";
            this.varAnalysisSpotColor.DefaultText = "";
            this.varAnalysisSpotColor.Items = new string[] {
        "None",
        "dE",
        "dE94",
        "dCMC",
        "dE00"};
            resources.ApplyResources(this.varAnalysisSpotColor, "varAnalysisSpotColor");
            this.varAnalysisSpotColor.MaxLength = 0;
            this.varAnalysisSpotColor.Name = "varAnalysisSpotColor";
            this.varAnalysisSpotColor.ShowToolTip = false;
            this.varAnalysisSpotColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.varAnalysisSpotColor.SelectChanged += new System.EventHandler(this.varAnalysisSpotColor_SelectChanged);
            // 
            // varAnalysis
            // 
            this.varAnalysis.ControlText = "dE";
            this.varAnalysis.DefaultText = "";
            this.varAnalysis.Items = new string[] {
        "dE",
        "dE94",
        "dCMC",
        "dE00"};
            resources.ApplyResources(this.varAnalysis, "varAnalysis");
            this.varAnalysis.MaxLength = 0;
            this.varAnalysis.Name = "varAnalysis";
            this.varAnalysis.ShowToolTip = false;
            this.varAnalysis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.varAnalysis.SelectChanged += new System.EventHandler(this.varAnalysis_Leave);
            // 
            // patchB
            // 
            this.patchB.ControlFormat = "0.00";
            this.patchB.DefaultValue = null;
            resources.ApplyResources(this.patchB, "patchB");
            this.patchB.Maximum = 128D;
            this.patchB.Minimum = -128D;
            this.patchB.Name = "patchB";
            this.patchB.Value = null;
            this.patchB.ValueChanged += new System.EventHandler(this.patchLab_ValueChanged);
            // 
            // patchA
            // 
            this.patchA.ControlFormat = "0.00";
            this.patchA.DefaultValue = null;
            resources.ApplyResources(this.patchA, "patchA");
            this.patchA.Maximum = 128D;
            this.patchA.Minimum = -128D;
            this.patchA.Name = "patchA";
            this.patchA.Value = null;
            this.patchA.ValueChanged += new System.EventHandler(this.patchLab_ValueChanged);
            // 
            // patchL
            // 
            this.patchL.ControlFormat = "0.00";
            this.patchL.DefaultValue = null;
            resources.ApplyResources(this.patchL, "patchL");
            this.patchL.Maximum = 100D;
            this.patchL.Minimum = 0D;
            this.patchL.Name = "patchL";
            this.patchL.Value = null;
            this.patchL.ValueChanged += new System.EventHandler(this.patchLab_ValueChanged);
            // 
            // varMaximum
            // 
            this.varMaximum.ControlFormat = "0.00";
            this.varMaximum.DefaultValue = 6D;
            resources.ApplyResources(this.varMaximum, "varMaximum");
            this.varMaximum.Maximum = 500D;
            this.varMaximum.Minimum = 0D;
            this.varMaximum.Name = "varMaximum";
            this.varMaximum.Value = 6D;
            this.varMaximum.ValueChanged += new System.EventHandler(this.varMaximum_ValueChanged);
            // 
            // varAverage
            // 
            this.varAverage.ControlFormat = "0.00";
            this.varAverage.DefaultValue = 4D;
            resources.ApplyResources(this.varAverage, "varAverage");
            this.varAverage.Maximum = 500D;
            this.varAverage.Minimum = 0D;
            this.varAverage.Name = "varAverage";
            this.varAverage.Value = 4D;
            this.varAverage.ValueChanged += new System.EventHandler(this.varAverage_ValueChanged);
            // 
            // varCS
            // 
            this.varCS.ControlText = "XRGA";
            this.varCS.DefaultText = "";
            this.varCS.Items = new string[] {
        "XRGA",
        "GRETAG Measurement Device",
        "XRITE Measurement Device",
        "NIST",
        "Unknown",
        "Barbieri Measurement Device",
        "Other"};
            resources.ApplyResources(this.varCS, "varCS");
            this.varCS.MaxLength = 0;
            this.varCS.Name = "varCS";
            this.varCS.ShowToolTip = false;
            this.varCS.SelectChanged += new System.EventHandler(this.varCS_SelectionChanged);
            // 
            // varBack
            // 
            this.varBack.ControlText = "white";
            this.varBack.DefaultText = "";
            this.varBack.Items = new string[] {
        "white",
        "black",
        "self"};
            resources.ApplyResources(this.varBack, "varBack");
            this.varBack.MaxLength = 0;
            this.varBack.Name = "varBack";
            this.varBack.ShowToolTip = false;
            this.varBack.SelectChanged += new System.EventHandler(this.varBack_SelectChanged);
            // 
            // varFilter
            // 
            this.varFilter.ControlText = "Non UV";
            this.varFilter.DefaultText = "";
            this.varFilter.Items = new string[] {
        "Non UV",
        "UV Cut"};
            resources.ApplyResources(this.varFilter, "varFilter");
            this.varFilter.MaxLength = 0;
            this.varFilter.Name = "varFilter";
            this.varFilter.ShowToolTip = false;
            this.varFilter.SelectChanged += new System.EventHandler(this.varFilter_SelectChanged);
            // 
            // varAngle
            // 
            this.varAngle.ControlText = "2 deg";
            this.varAngle.DefaultText = "";
            this.varAngle.Items = new string[] {
        "2 deg",
        "10 deg"};
            resources.ApplyResources(this.varAngle, "varAngle");
            this.varAngle.MaxLength = 0;
            this.varAngle.Name = "varAngle";
            this.varAngle.ShowToolTip = false;
            this.varAngle.SelectChanged += new System.EventHandler(this.varAngle_SelectChanged);
            // 
            // varLight
            // 
            this.varLight.ControlText = "D50";
            this.varLight.DefaultText = "";
            this.varLight.Items = new string[] {
        "D50",
        "D65"};
            resources.ApplyResources(this.varLight, "varLight");
            this.varLight.MaxLength = 0;
            this.varLight.Name = "varLight";
            this.varLight.ShowToolTip = false;
            this.varLight.SelectChanged += new System.EventHandler(this.varLight_SelectChanged);
            // 
            // textEditControlAdditionalDescription
            // 
            resources.ApplyResources(this.textEditControlAdditionalDescription, "textEditControlAdditionalDescription");
            this.textEditControlAdditionalDescription.ControlText = "";
            this.textEditControlAdditionalDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textEditControlAdditionalDescription.DefaultText = "";
            this.textEditControlAdditionalDescription.MaxLength = 32767;
            this.textEditControlAdditionalDescription.Name = "textEditControlAdditionalDescription";
            this.textEditControlAdditionalDescription.ValueChanged += new System.EventHandler<QUARORIO.CP.Dialogs.StandardDialog.Args.TextEditControlValueChangedEventArgs>(this.textEditControlAdditionalDescription_ValueChanged);
            // 
            // textEditControlDescription
            // 
            resources.ApplyResources(this.textEditControlDescription, "textEditControlDescription");
            this.textEditControlDescription.ControlText = "";
            this.textEditControlDescription.DefaultText = "";
            this.textEditControlDescription.MaxLength = 32767;
            this.textEditControlDescription.Name = "textEditControlDescription";
            this.textEditControlDescription.ValueChanged += new System.EventHandler<QUARORIO.CP.Dialogs.StandardDialog.Args.TextEditControlValueChangedEventArgs>(this.textEditControlDescription_ValueChanged);
            // 
            // FormDefStandard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._warningControl);
            this.Controls.Add(this.labelActualStandardName);
            this.Controls.Add(this._controlStripCtrl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labelStandardName);
            this.Controls.Add(this.groupBoxEvaluation);
            this.Controls.Add(this.groupBoxStandardSettings);
            this.Name = "FormDefStandard";
            this.Load += new System.EventHandler(this.FormDefStandard_Load);
            this.groupBoxStandardSettings.ResumeLayout(false);
            this.groupBoxEvaluation.ResumeLayout(false);
            this.groupBoxEvaluation.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxStandardSettings;
        private System.Windows.Forms.Label singlePatchStatic_b;
        private System.Windows.Forms.Label singlePatchStatic_a;
        private System.Windows.Forms.Label singlePatchStatic_L;
        private System.Windows.Forms.Label singlePatch;
        private System.Windows.Forms.Label patchStaticC;
        private System.Windows.Forms.Label patchStaticM;
        private System.Windows.Forms.Label patchStaticY;
        private System.Windows.Forms.Label patchStaticK;
        private System.Windows.Forms.Label patchK;
        private System.Windows.Forms.Label patchY;
        private System.Windows.Forms.Label patchM;
        private System.Windows.Forms.Label patchC;
        private System.Windows.Forms.Label staticAnalysis;
        private System.Windows.Forms.Label staticMaximum;
        private System.Windows.Forms.Label staticAverage;
        private System.Windows.Forms.Label labelStandardName;
        private System.Windows.Forms.Label staticMeasure;
        private System.Windows.Forms.Label staticDesc;
        private System.Windows.Forms.Label staticDescText;
        private System.Windows.Forms.Label staticAddDesc;
        private System.Windows.Forms.Label staticBack;
        private System.Windows.Forms.Label staticAngle;
        private System.Windows.Forms.Label staticFilter;
        private System.Windows.Forms.Label staticLight;
        private System.Windows.Forms.Label staticComplete;
        private TextEditControl textEditControlDescription;
        private DoubleEditControl varAverage;
        private DoubleEditControl varMaximum;
        private DoubleEditControl patchB;
        private DoubleEditControl patchA;
        private DoubleEditControl patchL;
        private System.Windows.Forms.GroupBox groupBoxEvaluation;
        private TextComboControl varAnalysis;
        private TextComboControl varAngle;
        private TextComboControl varFilter;
        private TextComboControl varBack;
        private TextComboControl varLight;
        private TextEditControl textEditControlAdditionalDescription;
        private System.Windows.Forms.Label staticRules;
        private System.Windows.Forms.LinkLabel linkRule1;
        private System.Windows.Forms.LinkLabel linkRule2;
        private System.Windows.Forms.LinkLabel linkRule3;
        private System.Windows.Forms.LinkLabel linkRule4;
        private System.Windows.Forms.LinkLabel linkRule5;
        private System.Windows.Forms.LinkLabel linkRule6;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton _saveToolStripButton;
        private TextComboControl varCS;
        private System.Windows.Forms.Label staticCS;
        private ControlStripCtrl _controlStripCtrl1;
        private System.Windows.Forms.Label labelActualStandardName;
        private TextComboControl varAnalysisSpotColor;
        private System.Windows.Forms.Label staticAnlaysisSpotColor;
        private System.Windows.Forms.Label lblSpotColorControlStrip;
        private System.Windows.Forms.Label staticMaximumSpotColor;
        private DoubleEditControl varMaximumSpotColor;
        private System.Windows.Forms.ToolStripDropDownButton _ruleSetTemplateToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private QUARORIO.Controls.QuarorioWarningControl _warningControl;
        private DoubleEditControl varQuantile;
        private System.Windows.Forms.CheckBox chBoxQuantile;
        private QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling _applyRuleSetToolStripMenuItemWithScrolling;
        private QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling _renameRuleSetToolStripMenuItemWithScrolling;
        private QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling _deleteRuleSetToolStripMenuItemWithScrolling;
        private QUARORIO.Controls.QuarorioToolStripMenuItemWithScrolling _newRuleSetToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label patch8;
        private System.Windows.Forms.Label patchStatic8;
        private System.Windows.Forms.Label patch7;
        private System.Windows.Forms.Label patchStatic7;
        private System.Windows.Forms.Label patch6;
        private System.Windows.Forms.Label patchStatic6;
        private System.Windows.Forms.Label patch5;
        private System.Windows.Forms.Label patchStatic5;
    }
}
