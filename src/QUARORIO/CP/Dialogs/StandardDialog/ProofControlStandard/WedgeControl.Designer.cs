namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
	partial class WedgeControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WedgeControl));
			this.SuspendLayout();
			// 
			// WedgeControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "WedgeControl";
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.Enter += new System.EventHandler(this.OnEnterFocus);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.Leave += new System.EventHandler(this.OnLeaveFocus);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
