namespace QUARORIO.CP.LayeredPrinting
{
    partial class PrintLayerDialog : global::System.Windows.Forms.Form
    {
        #region Designer created code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager( typeof( PrintLayerDialog ) );
            this._buttonOK = new global::System.Windows.Forms.Button();
            this._labelLine = new global::System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources( this._buttonOK, "_buttonOK" );
            this._buttonOK.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new global::System.EventHandler( this._buttonOK_Click );
            // 
            // _labelLine
            // 
            resources.ApplyResources( this._labelLine, "_labelLine" );
            this._labelLine.BackColor = global::System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 127 ) ) ) ), ( (int)( ( (byte)( 157 ) ) ) ), ( (int)( ( (byte)( 185 ) ) ) ) );
            this._labelLine.Name = "_labelLine";
            // 
            // PrintLayerDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources( this, "$this" );
            this.Controls.Add( this._labelLine );
            this.Controls.Add( this._buttonOK );
            this.Name = "PrintLayerDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler( this.PrintLayerDialog_FormClosing );
            this.ResumeLayout( false );
        }

        #endregion

        private global::System.Windows.Forms.Button _buttonOK;
        private global::System.Windows.Forms.Label _labelLine;
    }
}
