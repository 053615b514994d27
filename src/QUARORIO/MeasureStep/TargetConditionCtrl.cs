/*
 * Shows a fixed set of target conditions as rows of a details list view, each with its name and
 * four tolerance columns, and lets the host read and follow the chosen condition. The constructor
 * fills the rows once from the list passed in and keeps each condition object in its row's Tag.
 * SelectedCondition reads that object back, and the list view's selection change is relayed as
 * this control's SelectedIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BasicTools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using System.Xml.Serialization;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools;
using QUARORIO.MeasureStep.Properties;

namespace QUARORIO.MeasureStep
{
    public class TargetConditionCtrl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ListView m_listViewConditions;
        private ColumnHeader m_columnHeaderName;
        private ColumnHeader m_columnHeaderMax_dE;
        private ColumnHeader m_columnHeaderAve_dE;
        private ColumnHeader m_columnHeaderMax_dL;
        private ColumnHeader m_columnHeaderAve_dL;
        private ImageList m_imageListLarge;
        private ImageList m_imageListSmall;

        public TargetConditionCtrl(List<TargetConditionProperties> conditionsList)
        {
            InitializeComponent();

            // Must run after InitializeComponent, which creates both image lists; the same two
            // images are registered under the keys ok.png and fail.BMP in the large and the small
            // list.
            m_imageListLarge.Images.Add("ok.png", Resources.ok);
            m_imageListLarge.Images.Add("fail.BMP", Resources.fail);
            m_imageListSmall.Images.Add("ok.png", Resources.ok);
            m_imageListSmall.Images.Add("fail.BMP", Resources.fail);

            foreach (var c in conditionsList)
            {
                // Sub-items are added in the column order set up in InitializeComponent: max dE,
                // average dE, max dL, average dL.
                ListViewItem item = new ListViewItem(c.StandardName);
                item.Tag = c;
                item.ToolTipText = c.StandardDescription;
                // A value shows only when its rule is both enabled and specified. For example,
                // UseMaxDeltaE true with MaxDeltaESpecified false leaves the cell empty, and an
                // empty sub-item is still added so later columns stay aligned.
                if (c.CalibrationRules.UseMaxDeltaE && c.CalibrationRules.MaxDeltaESpecified)
                    item.SubItems.Add(c.CalibrationRules.MaxDeltaE.ToString());
                else
                    item.SubItems.Add(string.Empty);

                if (c.CalibrationRules.UseAverageDeltaE && c.CalibrationRules.AverageDeltaESpecified)
                    item.SubItems.Add(c.CalibrationRules.AverageDeltaE.ToString());
                else
                    item.SubItems.Add(string.Empty);

                if (c.CalibrationRules.UseMaxDeltaL && c.CalibrationRules.MaxDeltaLSpecified)
                    item.SubItems.Add(c.CalibrationRules.MaxDeltaL.ToString());
                else
                    item.SubItems.Add(string.Empty);

                if (c.CalibrationRules.UseAverageDeltaL && c.CalibrationRules.AverageDeltaLSpecified)
                    item.SubItems.Add(c.CalibrationRules.AverageDeltaL.ToString());
                else
                    item.SubItems.Add(string.Empty);

                m_listViewConditions.Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the selected row's condition, or the first row's when nothing is selected, and
        /// null when the list is empty. MultiSelect is off, so at most one row is selected.
        /// </summary>
        public TargetConditionProperties SelectedCondition
        {
            get
            {
                TargetConditionProperties ret = null;
                ListView.SelectedListViewItemCollection selColl = m_listViewConditions.SelectedItems;
                if (selColl.Count > 0)
                {
                    ret = (TargetConditionProperties)selColl[0].Tag;
                }
                else if (m_listViewConditions.Items.Count > 0)
                {
                    ret = (TargetConditionProperties)m_listViewConditions.Items[0].Tag;
                }
                return ret;
            }
        }

        #region Events
        private event EventHandler<EventArgs> m_SelectedIndexChanged;
        public event EventHandler<EventArgs> SelectedIndexChanged
        {
            add { this.m_SelectedIndexChanged += value; }
            remove { this.m_SelectedIndexChanged -= value; }
        }
        #endregion
        
        private void m_listViewConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-raises the event with this control as sender and the list view's original
            // arguments.
            EventsHelper.Fire(this.m_SelectedIndexChanged, this, e);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the two image lists created in InitializeComponent, so
            // disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetConditionCtrl));
            this.m_listViewConditions = new System.Windows.Forms.ListView();
            this.m_columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.m_columnHeaderMax_dE = new System.Windows.Forms.ColumnHeader();
            this.m_columnHeaderAve_dE = new System.Windows.Forms.ColumnHeader();
            this.m_columnHeaderMax_dL = new System.Windows.Forms.ColumnHeader();
            this.m_columnHeaderAve_dL = new System.Windows.Forms.ColumnHeader();
            this.m_imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.m_imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_listViewConditions
            // 
            this.m_listViewConditions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderName,
            this.m_columnHeaderMax_dE,
            this.m_columnHeaderAve_dE,
            this.m_columnHeaderMax_dL,
            this.m_columnHeaderAve_dL});
            resources.ApplyResources(this.m_listViewConditions, "m_listViewConditions");
            this.m_listViewConditions.HideSelection = false;
            this.m_listViewConditions.LargeImageList = this.m_imageListLarge;
            this.m_listViewConditions.MultiSelect = false;
            this.m_listViewConditions.Name = "m_listViewConditions";
            this.m_listViewConditions.ShowGroups = false;
            this.m_listViewConditions.SmallImageList = this.m_imageListSmall;
            this.m_listViewConditions.UseCompatibleStateImageBehavior = false;
            this.m_listViewConditions.View = System.Windows.Forms.View.Details;
            this.m_listViewConditions.SelectedIndexChanged += new System.EventHandler(this.m_listViewConditions_SelectedIndexChanged);
            // 
            // m_columnHeaderName
            // 
            resources.ApplyResources(this.m_columnHeaderName, "m_columnHeaderName");
            // 
            // m_columnHeaderMax_dE
            // 
            resources.ApplyResources(this.m_columnHeaderMax_dE, "m_columnHeaderMax_dE");
            // 
            // m_columnHeaderAve_dE
            // 
            resources.ApplyResources(this.m_columnHeaderAve_dE, "m_columnHeaderAve_dE");
            // 
            // m_columnHeaderMax_dL
            // 
            resources.ApplyResources(this.m_columnHeaderMax_dL, "m_columnHeaderMax_dL");
            // 
            // m_columnHeaderAve_dL
            // 
            resources.ApplyResources(this.m_columnHeaderAve_dL, "m_columnHeaderAve_dL");
            // 
            // m_imageListLarge
            // 
            this.m_imageListLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_imageListLarge, "m_imageListLarge");
            this.m_imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_imageListSmall
            // 
            this.m_imageListSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_imageListSmall, "m_imageListSmall");
            this.m_imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TargetConditionCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_listViewConditions);
            this.Name = "TargetConditionCtrl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
