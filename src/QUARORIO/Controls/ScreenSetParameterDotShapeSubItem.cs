using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
	/// <summary>
	/// The label fills the cell inside its 3-pixel padding, so only that border strip reaches the
	/// cell's own click handler.
	/// </summary>
	public class ScreenSetParameterDotShapeSubItem : QuarorioListViewSubItem
	{
		#region Private Members

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label mDotShapeLabel;

		#endregion

		#region Public Properties

		/// <summary>
		/// This reads "Euclidean" until it is set, and long names are cut with an ellipsis.
		/// </summary>
		public string DotShapeName
		{
			get
			{
				return mDotShapeLabel.Text;
			}

			set
			{
				mDotShapeLabel.Text = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Class constructor.
		/// </summary>
		public ScreenSetParameterDotShapeSubItem()
		{
			InitializeComponent();
		}

		#endregion

		#region Events

		/// <summary>
		/// The cell and its label both call this, so a click anywhere in the cell reaches the row.
		/// </summary>
		private void MouseClicked(object sender, MouseEventArgs e)
		{
			// Relay the click event to the parent list item.
			SendSubItemMouseClickedEvent(e);
		}

		#endregion

		#region Destructor

		/// <summary>
		/// Destroys instances of this class.
		/// </summary>
		/// <param name="disposing">
		/// Indicates wheter or not to call the dispose method of associated components.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mDotShapeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mDotShapeLabel
			// 
			this.mDotShapeLabel.AutoEllipsis = true;
			this.mDotShapeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDotShapeLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.mDotShapeLabel.Location = new System.Drawing.Point(3, 3);
			this.mDotShapeLabel.Margin = new System.Windows.Forms.Padding(3);
			this.mDotShapeLabel.Name = "mDotShapeLabel";
			this.mDotShapeLabel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.mDotShapeLabel.Size = new System.Drawing.Size( 211, 17);
			this.mDotShapeLabel.TabIndex = 1;
			this.mDotShapeLabel.Text = "Euclidean";
			this.mDotShapeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mDotShapeLabel.UseCompatibleTextRendering = true;
			this.mDotShapeLabel.MouseClick += new MouseEventHandler(this.MouseClicked);
			// 
			// ScreenSetParameterDotShapeSubItem
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.mDotShapeLabel);
			this.Name = "ScreenSetParameterDotShapeSubItem";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.Size = new System.Drawing.Size(217, 23);
			this.MouseClick += new MouseEventHandler(this.MouseClicked);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
