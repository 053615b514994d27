namespace QUARORIO.Colors.SpotColors.Dialogs
{
    partial class SpotColorBrowserCtrl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotColorBrowserCtrl));
            this._labelColorTables = new System.Windows.Forms.Label();
            this._labelSearchColor = new System.Windows.Forms.Label();
            this._searchField = new System.Windows.Forms.TextBox();
            this._cbSpotSet = new global::QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this._label_L = new System.Windows.Forms.Label();
            this._label_a = new System.Windows.Forms.Label();
            this._label_b = new System.Windows.Forms.Label();
            this._label_C = new System.Windows.Forms.Label();
            this._label_M = new System.Windows.Forms.Label();
            this._label_Y = new System.Windows.Forms.Label();
            this._label_K = new System.Windows.Forms.Label();
            this._labelOpacity = new System.Windows.Forms.Label();
            this._labelOpacityVal = new System.Windows.Forms.Label();
            this._cbWithCali = new System.Windows.Forms.CheckBox();
            this._cbWithProfile = new System.Windows.Forms.CheckBox();
            this._cbMultiply = new System.Windows.Forms.CheckBox();
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._optimizedCb = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this._pictureBoxSearch = new System.Windows.Forms.PictureBox();
            this.searchTimer = new System.Windows.Forms.Timer(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this._colorField = new global::QUARORIO.CP.ColorList.ColorField();
            this._colorScrollBar = new global::QUARORIO.Colors.ColorScrollBar();
            this._colorList = new global::QUARORIO.Colors.ColorList();
            this._tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // _labelColorTables
            // 
            resources.ApplyResources(this._labelColorTables, "_labelColorTables");
            this._labelColorTables.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelColorTables.Name = "_labelColorTables";
            // 
            // _labelSearchColor
            // 
            resources.ApplyResources(this._labelSearchColor, "_labelSearchColor");
            this._labelSearchColor.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelSearchColor.Name = "_labelSearchColor";
            // 
            // _searchField
            // 
            resources.ApplyResources(this._searchField, "_searchField");
            this._searchField.Name = "_searchField";
            this._searchField.TextChanged += new System.EventHandler(this._searchField_TextChanged);
            // 
            // _cbSpotSet
            // 
            resources.ApplyResources(this._cbSpotSet, "_cbSpotSet");
            this._cbSpotSet.AutoAdjustItemHeight = false;
            this._cbSpotSet.AutoSizeDropDownWidth = true;
            this._cbSpotSet.BackColor = System.Drawing.Color.White;
            this._cbSpotSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._cbSpotSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbSpotSet.ForeColor = System.Drawing.Color.Black;
            this._cbSpotSet.FormattingEnabled = true;
            this._cbSpotSet.Name = "_cbSpotSet";
            this._cbSpotSet.ParentDatagridViewRowIndex = 0;
            this._cbSpotSet.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._cbSpotSet.SeparatorHeight = 1;
            this._cbSpotSet.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._cbSpotSet.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._cbSpotSet.ShowToolTip = true;
            this._cbSpotSet.UseBackColorForDisabledState = false;
            this._cbSpotSet.SelectedIndexChanged += new System.EventHandler(this._cbSpotSet_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this.label7.Name = "label7";
            // 
            // _label_L
            // 
            resources.ApplyResources(this._label_L, "_label_L");
            this._label_L.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_L.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_L.Name = "_label_L";
            // 
            // _label_a
            // 
            resources.ApplyResources(this._label_a, "_label_a");
            this._label_a.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_a.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_a.Name = "_label_a";
            // 
            // _label_b
            // 
            resources.ApplyResources(this._label_b, "_label_b");
            this._label_b.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_b.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_b.Name = "_label_b";
            // 
            // _label_C
            // 
            resources.ApplyResources(this._label_C, "_label_C");
            this._label_C.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_C.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_C.Name = "_label_C";
            // 
            // _label_M
            // 
            resources.ApplyResources(this._label_M, "_label_M");
            this._label_M.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_M.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_M.Name = "_label_M";
            // 
            // _label_Y
            // 
            resources.ApplyResources(this._label_Y, "_label_Y");
            this._label_Y.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_Y.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_Y.Name = "_label_Y";
            // 
            // _label_K
            // 
            resources.ApplyResources(this._label_K, "_label_K");
            this._label_K.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._label_K.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._label_K.Name = "_label_K";
            // 
            // _labelOpacity
            // 
            resources.ApplyResources(this._labelOpacity, "_labelOpacity");
            this._labelOpacity.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._labelOpacity.Name = "_labelOpacity";
            // 
            // _labelOpacityVal
            // 
            resources.ApplyResources(this._labelOpacityVal, "_labelOpacityVal");
            this._labelOpacityVal.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._labelOpacityVal.Name = "_labelOpacityVal";
            // 
            // _cbWithCali
            // 
            resources.ApplyResources(this._cbWithCali, "_cbWithCali");
            this._cbWithCali.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._cbWithCali.Name = "_cbWithCali";
            this._cbWithCali.UseVisualStyleBackColor = true;
            // 
            // _cbWithProfile
            // 
            resources.ApplyResources(this._cbWithProfile, "_cbWithProfile");
            this._cbWithProfile.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._cbWithProfile.Name = "_cbWithProfile";
            this._cbWithProfile.UseVisualStyleBackColor = true;
            // 
            // _cbMultiply
            // 
            resources.ApplyResources(this._cbMultiply, "_cbMultiply");
            this._cbMultiply.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._cbMultiply.Name = "_cbMultiply";
            this._cbMultiply.UseVisualStyleBackColor = true;
            // 
            // _backgroundWorker
            // 
            this._backgroundWorker.WorkerReportsProgress = true;
            this._backgroundWorker.WorkerSupportsCancellation = true;
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
            this._backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this._backgroundWorker_ProgressChanged);
            this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this._tableLayoutPanel.Controls.Add(this._cbWithCali, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._cbWithProfile, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._cbMultiply, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelOpacity, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelOpacityVal, 2, 1);
            this._tableLayoutPanel.Controls.Add(this._optimizedCb, 0, 2);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // _optimizedCb
            // 
            resources.ApplyResources(this._optimizedCb, "_optimizedCb");
            this._optimizedCb.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._optimizedCb.Name = "_optimizedCb";
            this._optimizedCb.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this._label_K, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this._label_Y, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._label_C, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this._label_M, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._label_b, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this._label_a, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this._label_L, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // _pictureBoxSearch
            // 
            this._pictureBoxSearch.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.search_display_search;
            resources.ApplyResources(this._pictureBoxSearch, "_pictureBoxSearch");
            this._pictureBoxSearch.Name = "_pictureBoxSearch";
            this._pictureBoxSearch.TabStop = false;
            // 
            // searchTimer
            // 
            this.searchTimer.Interval = 300;
            this.searchTimer.Tick += new System.EventHandler(this.searchTimer_Tick);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // _colorField
            // 
            resources.ApplyResources(this._colorField, "_colorField");
            this._colorField.BackColor = System.Drawing.Color.WhiteSmoke;
            this._colorField.ColorFieldBorder = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorField.Name = "_colorField";
            // 
            // _colorScrollBar
            // 
            resources.ApplyResources(this._colorScrollBar, "_colorScrollBar");
            this._colorScrollBar.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorScrollBar.MinimumSize = new System.Drawing.Size(37, 40);
            this._colorScrollBar.Name = "_colorScrollBar";
            this._colorScrollBar.TrackerBorderColor = System.Drawing.Color.FromArgb(0, 60, 116);
            this._colorScrollBar.TrackerFillColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorScrollBar.TrackerHighlight = System.Drawing.Color.White;
            this._colorScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this._colorScrollBar_Scroll);
            // 
            // _colorList
            // 
            resources.ApplyResources(this._colorList, "_colorList");
            this._colorList.BackColor = System.Drawing.Color.Transparent;
            this._colorList.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._colorList.Name = "_colorList";
            this._colorList.ColorListMouseWheel += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this._colorList_ColorListMouseWheel);
            this._colorList.ColorItemSelected += new System.EventHandler<global::QUARORIO.Colors.ColorItemEventArgs>(this._colorList_ColorItemSelected);
            this._colorList.ColorItemDoubleClick += new System.EventHandler<System.EventArgs>(this._colorItem_DoubleClick);
            // 
            // SpotColorBrowserCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this._pictureBoxSearch);
            this.Controls.Add(this._colorField);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this._tableLayoutPanel);
            this.Controls.Add(this._colorScrollBar);
            this.Controls.Add(this._colorList);
            this.Controls.Add(this._cbSpotSet);
            this.Controls.Add(this._searchField);
            this.Controls.Add(this._labelSearchColor);
            this.Controls.Add(this._labelColorTables);
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(410, 467);
            this.Name = "SpotColorBrowserCtrl";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _labelColorTables;
        private System.Windows.Forms.Label _labelSearchColor;
        private System.Windows.Forms.TextBox _searchField;
        private global::QUARORIO.Controls.QuarorioSeparatorComboBox _cbSpotSet;
        private global::QUARORIO.Colors.ColorList _colorList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label _label_L;
        private System.Windows.Forms.Label _label_a;
        private System.Windows.Forms.Label _label_b;
        private System.Windows.Forms.Label _label_C;
        private System.Windows.Forms.Label _label_M;
        private System.Windows.Forms.Label _label_Y;
        private System.Windows.Forms.Label _label_K;
        private System.Windows.Forms.Label _labelOpacity;
        private System.Windows.Forms.Label _labelOpacityVal;
        private System.Windows.Forms.CheckBox _cbWithCali;
        private System.Windows.Forms.CheckBox _cbWithProfile;
        private System.Windows.Forms.CheckBox _cbMultiply;
        private global::QUARORIO.Colors.ColorScrollBar _colorScrollBar;
        private System.ComponentModel.BackgroundWorker _backgroundWorker;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private global::QUARORIO.CP.ColorList.ColorField _colorField;
        private System.Windows.Forms.PictureBox _pictureBoxSearch;
        private System.Windows.Forms.Timer searchTimer;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.CheckBox _optimizedCb;
    }
}
