/*
 * A list view sub-item that shows a small colour swatch beside a label naming the colour. The
 * properties read and write straight through to the two labels, so InitializeComponent must run
 * before any of them is used. Clicks on either label or on the control itself go through one
 * handler that relays them to the parent list item.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
	public class ScreenSetParameterColorSubItem : QuarorioListViewSubItem
	{
		#region Private Members

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label mColourBoxLabel;
		private System.Windows.Forms.Label mColourLabel;

		#endregion

		#region Public Properties

		public bool ScreenColourVisible
		{
			get
			{
				return mColourBoxLabel.Visible;
			}

			set
			{
				mColourBoxLabel.Visible = value;
			}
		}

		public Color ScreenColour
		{
			get
			{
				return mColourBoxLabel.BackColor;
			}

			set
			{
				// Setting the swatch colour does not change ColourName, so the two can differ.
				mColourBoxLabel.BackColor = value;
			}
		}

		public string ColourName
		{
			get
			{
				return mColourLabel.Text;
			}

			set
			{
				mColourLabel.Text = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Class constructor.
		/// </summary>
		public ScreenSetParameterColorSubItem()
		{
			InitializeComponent();
		}

		#endregion

		#region Events

		/// <summary>
		/// All three MouseClick subscriptions in InitializeComponent share this handler, so a click
		/// anywhere on the sub-item reaches the parent the same way.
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
			// Only the disposing path releases the components container; base.Dispose runs either
			// way.
			if( disposing )
			{
				if (components != null)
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
			this.mColourBoxLabel = new System.Windows.Forms.Label();
			this.mColourLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mColourBoxLabel
			// 
			this.mColourBoxLabel.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left)));
			this.mColourBoxLabel.AutoEllipsis = true;
			this.mColourBoxLabel.BackColor = System.Drawing.Color.Cyan;
			this.mColourBoxLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mColourBoxLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.mColourBoxLabel.Location = new System.Drawing.Point(4, 4);
			this.mColourBoxLabel.Margin = new System.Windows.Forms.Padding(4, 4, 0, 4);
			this.mColourBoxLabel.Name = "mColourBoxLabel";
			this.mColourBoxLabel.Size = new System.Drawing.Size( 15, 15);
			this.mColourBoxLabel.TabIndex = 0;
			this.mColourBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mColourBoxLabel.UseCompatibleTextRendering = true;
			this.mColourBoxLabel.MouseClick += new MouseEventHandler(this.MouseClicked);
			// 
			// mColourLabel
			// 
			this.mColourLabel.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.mColourLabel.AutoEllipsis = true;
			this.mColourLabel.BackColor = System.Drawing.Color.Transparent;
			this.mColourLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.mColourLabel.Location = new System.Drawing.Point(19, 0);
			this.mColourLabel.Margin = new System.Windows.Forms.Padding(0, 3, 1, 3);
			this.mColourLabel.Name = "mColourLabel";
			this.mColourLabel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.mColourLabel.Size = new System.Drawing.Size( 195, 23);
			this.mColourLabel.TabIndex = 1;
			this.mColourLabel.Text = "Cyan";
			this.mColourLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mColourLabel.UseCompatibleTextRendering = true;
			this.mColourLabel.MouseClick += new MouseEventHandler(this.MouseClicked);
			// 
			// ScreenSetParameterColorSubItem
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (156)))), ((int) (((byte) (156)))), ((int) (((byte) (156)))));
			this.Controls.Add(this.mColourBoxLabel);
			this.Controls.Add(this.mColourLabel);
			this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "ScreenSetParameterColorSubItem";
			this.Size = new System.Drawing.Size(217, 23);
			this.MouseClick += new MouseEventHandler(this.MouseClicked);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
