using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Controls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Details
{
    public class DetailsGroupBox : QUARORIOGroupBox
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label lblVersion;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public DetailsGroupBox()
        {
            InitializeComponent();
            this.LineColor = ProductPalette.Current.GetColor(ProductColors.BraraNex_Blue);
        }

        public void ClearGroupBoxControls(int newHeight, string tagName)
        {
            List<Control> labels = new List<Control>();
            for (int i = 0; i < this.Controls.Count; i++)
            {
                string tag = this.Controls[i].Tag as string;
                if (!string.IsNullOrEmpty(tag) && tag == tagName)
                {
                    labels.Add(this.Controls[i]);
                }
            }

            foreach (Control item in labels)
            {
                this.Controls.Remove(item);
                item.Dispose();
            }

            this.Height = newHeight;
            this.FullHeight = this.Height;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsGroupBox));
            this.lblVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoEllipsis = true;
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // DetailsGroupBox
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblVersion);
            this.FullHeight = 60;
            this.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.Name = "DetailsGroupBox";
            this.Controls.SetChildIndex(this.lblVersion, 0);
            this.ResumeLayout(false);

        }
    }
}
