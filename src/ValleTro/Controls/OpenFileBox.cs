using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace ValleTro.Controls
{
	/// <summary>
	/// OpenFileBox Class
	/// </summary>
	public class OpenFileBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox editBox;
		private System.Windows.Forms.Button openButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared with the dialog thread and reused on every click. Only one dialog runs at a time,
		/// because the click handler waits for it.
		/// </summary>
		private OpenFileDialogParams ofdParams; // structure of file dialog params
		private bool only_dlg;
		private bool m_bFireOnlyIfExist;

		private bool m_bFileExists;

		private bool val_value = true;

		// this delegate is needed for an extra thread with its own message loop.
		// because the OpenFileDialog must be called in STA-Mode ( Thread.CurrentThread.ApartmentState = ApartmentState.STA; )
		private class OpenFileDialogParams 
		{
			public AutoResetEvent thrEvent;
			public string Filename;
			public string ResultFilename;
			public string Title;
			public string Filter;
			public string RegistryPath;
			public string dlg_start = "";

			public OpenFileDialogParams()
			{
				thrEvent = new AutoResetEvent(false);
			}
		}

		/// <summary> 
		/// Kosntructor of OpenFileBox
		/// </summary>
		public OpenFileBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			only_dlg = false;
			val_value = true;
			ofdParams = new OpenFileDialogParams();
			// SetRegPath is virtual, so an override runs here before any derived constructor body
			// has run.
			SetRegPath();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.editBox = new System.Windows.Forms.TextBox();
			this.openButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// editBox
			// 
			this.editBox.Name = "editBox";
			this.editBox.Size = new System.Drawing.Size(272, 20);
			this.editBox.TabIndex = 0;
			this.editBox.Text = "";
			this.editBox.TextChanged += new System.EventHandler(this.editBox_TextChanged);
			// 
			// openButton
			// 
			this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.openButton.Location = new System.Drawing.Point(272, 0);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(25, 20);
			this.openButton.TabIndex = 1;
			this.openButton.Text = "...";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// OpenFileBox
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
    			   this.openButton,
    			   this.editBox});
			this.Name = "OpenFileBox";
			this.Size = new System.Drawing.Size(296, 20);
			this.Resize += new System.EventHandler(this.OpenFileBox_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Sets the registry path
		/// </summary>
		protected virtual void SetRegPath()
		{
			// Key under HKEY_CURRENT_USER where remembered start folders are stored when dialogDir
			// names a registry value.
			ofdParams.RegistryPath = @"SOFTWARE\QUARORIO";
		}


		#region Properties
		/// <summary>
		/// The file name
		/// </summary>
		[Category("Specials"), Description("File name")]
		public string fileName
		{
			get 
			{
				return editBox.Text;
			}
			set 
			{
				// Any exception from setting the text is discarded, and the old text stays.
				try 
				{
					editBox.Text = value;
				}
				catch	(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Allows/forbids writing of the file name only by dialog (not by keyboard)
		/// </summary>
		[Category("Specials"), Description("Allow changing only with open dialog")]
		public bool onlyDialog
		{
			get
			{
				return only_dlg;
			}
			set 
			{
				only_dlg = value;
				ValidateControl();
			}
		}

		/// <summary>
		/// Validates/not the file name
		/// </summary>
		[Category("Specials"), Description("Validation of file name")]
		public bool validateName
		{
			get
			{
				return val_value;
			}
			set 
			{
				val_value = value;
				ValidateControl();
			}
		}

		/// <summary>
		/// Title of open dialog
		/// </summary>
		[Category("Specials"), Description("Title of dialog")]
		public string dialogTitle
		{
			get
			{
				return ofdParams.Title;
			}
			set 
			{
				ofdParams.Title = value;
			}
		}

		/// <summary>
		/// Filter of open dialog
		/// </summary>
		[Category("Specials"), Description("Filter to display in dialog, for example \"Text files|*.txt|All files|*.*\"")]
		public string dialogFilter
		{
			get
			{
				return ofdParams.Filter;
			}
			set 
			{
				ofdParams.Filter = value;
			}
		}

		/// <summary>
		/// Initial directory of open dialog
		/// </summary>
		[Category("Specials"), Description("Initial directory of dialog")]
		public string dialogDir
		{
			get
			{
				return ofdParams.dlg_start;
			}
			set 
			{
				ofdParams.dlg_start = value;
			}
		}

		/// <summary>
		/// Fire only if file name is valid
		/// </summary>
		[Category("Specials"), Description("Fire event only if file name is valid")]
		public bool FireOnlyIfExist
		{
			get
			{
				return m_bFireOnlyIfExist;
			}
			set 
			{
				m_bFireOnlyIfExist = value;
			}
		}

		/// <summary>
		/// Event if the file name has been changed manualy or by dialog 
		/// </summary>
		[Category("Specials"), Description("Event fired when the file name has been changed")]
		public event FileNameChangedEvent FileNameChanged;
		#endregion

		#region protected functions
		/// <summary>
		/// Fires the event if the file name has been changed manualy or by dialog 
		/// </summary>
		protected virtual void OnFileNameChanged(System.EventArgs e)
		{
			if (FileNameChanged != null)
			{
				FileNameChanged(this, e);
			}
		}

		/// <summary>
		/// Validates the state of the control
		/// </summary>
		protected bool ValidateControl()
		{
			// Only blocks typing; the browse button still writes the text.
			if (only_dlg)
			{
				editBox.ReadOnly = true;
			}
			else
			{
				editBox.ReadOnly = false;
			}

			bool bRet = true;

			if (val_value)
			{
				// check if the file exists
				if (editBox.Text != GetJokerString()) 
				{
					bRet = System.IO.File.Exists(editBox.Text);
				}
			}

			if (bRet)
			{
				editBox.ForeColor = SystemColors.ControlText;
			}
			else
			{
				editBox.ForeColor = Color.Red;
			}

			// FileExists reads this cache, which is refreshed only when ValidateControl runs.
			m_bFileExists = bRet;

			return bRet;
		}

		/// <summary>
		/// Resizes the control with width and height
		/// </summary>
		protected void ResizeControl(int width, int height)
		{
			int control_width = width;
			int control_height = height;

			// set always the height to 20
			if (control_height != 20)
			{
				control_height = 20;
			}

			if (control_width < 50)
			{
				return;
			}

			// set position of editBox
			editBox.Top = 0;
			editBox.Left = 0;
			// The button takes the last 25 pixels. For example, width 296 gives a 271-wide text
			// box and puts the button at left 271.
			editBox.Width = control_width - 25;
			editBox.Height = control_height;

			// set position of openButton
			openButton.Top = 0;
			openButton.Left = control_width-25;
			openButton.Width = 25;
			openButton.Height = 20;

			// resize the control itself
			if (control_width != width)
			{
				this.Width = control_width;
			}
			if (control_height != height)
			{
				this.Height = control_height;
			}
		}
		#endregion


		// Resize the parent control
		private void OpenFileBox_Resize(object sender, System.EventArgs e)
		{
			// The handler is attached to this control's own Resize, so sender is this control.
			Control parent = (Control)sender;
			if (parent == null)
			{
				return;
			}

			ResizeControl(parent.Width, parent.Height);
		}

		// text changed
		private void editBox_TextChanged(object sender, System.EventArgs e)
		{
			bool bValid = ValidateControl();

			// fire event if valid
			if (m_bFireOnlyIfExist)
			{
				if (bValid)
				{
					OnFileNameChanged(e);
				}
			}
			else
			{
				OnFileNameChanged(e);
			}
		}

		// open button clicked
		private void openButton_Click(object sender, System.EventArgs e)
		{
			// ResultFilename starts as the current text, so a cancelled or failed dialog writes
			// the same text back below.
			ofdParams.Filename = editBox.Text;
			ofdParams.ResultFilename = editBox.Text;

			bool bSTA = false;

			Thread thrCurrent = Thread.CurrentThread;
			if (thrCurrent != null)
			{
				// bSTA is set when the caller is not STA, which means the dialog needs its own STA
				// thread.
				if (thrCurrent.GetApartmentState() != System.Threading.ApartmentState.STA)
				{
					bSTA = true;
				}
			}

			// Clears any leftover signal so that WaitOne waits for this dialog only.
			ofdParams.thrEvent.Reset();
			if (bSTA)
			{
				Thread thr = new Thread(new ParameterizedThreadStart(ThreadProc));
				thr.SetApartmentState(ApartmentState.STA);
				thr.Priority = ThreadPriority.Normal;
				thr.Start(ofdParams);
			}
			else
			{
				// Already STA: runs inline and sets the event before returning, so WaitOne below
				// returns at once.
				ThreadProc(ofdParams);
			}
			// Blocks the calling thread. ThreadProc sets the event on every path, including after
			// an exception.
			ofdParams.thrEvent.WaitOne();		// wait until thread has finished its work
			editBox.Text = ofdParams.ResultFilename;
		}

		// thread procedure for OpenFileDialog
		private static void ThreadProc(object stateInfo)
		{
			OpenFileDialogParams ofdParams;
			ofdParams = (OpenFileDialogParams)stateInfo;
			
			try 
			{
				int idx = -1;
				string fname = "";
				bool bRegistry = false;
				string dir = "C:\\";		// standard

				// read the registry
				if (ofdParams.dlg_start != null) 
				{
					if (ofdParams.dlg_start.Length > 0) 
					{
						// A dlg_start holding ':' anywhere, or starting with '\', is used as a
						// folder; anything else is a value name under RegistryPath. For example,
						// "D:\Scans" is a folder, while "ScanDir" or "Scan\Dir" is read from the
						// registry.
						idx = ofdParams.dlg_start.IndexOf(":");
						if (idx < 0) 
						{
							idx = ofdParams.dlg_start.IndexOf(@"\");
						}
						else 
						{
							idx = 0;
						}
						if (idx != 0) 
						{
							// no ':' or '\' at start - we have a registry path
							dir = Tools.RegTool.ReadRegistryStringCurrentUser(ofdParams.RegistryPath, ofdParams.dlg_start, "C:\\");
							bRegistry = true;
						}
						else 
						{
							dir = ofdParams.dlg_start;
						}
					}
				}

				// take over the file name if exists
				if (ofdParams.Filename != null)
				{
					if (ofdParams.Filename.Length > 0)
					{
						fname = ofdParams.Filename;
					}
				}

				// get directory from the given file name
				idx = fname.LastIndexOf(@"\");
				// A backslash past index 1 in the current file name makes its folder the start
				// folder, overriding dlg_start. For example, "C:\img\t.tif" starts in "C:\img\",
				// and "C:\img\" starts there with no file name.
				if (idx > 1)
				{
					dir = fname.Substring(0, idx + 1);
					if (idx == fname.Length-1)
					{
						// there is no file name only a path spezified
						fname = "";
					}
				}

				OpenFileDialog ofd = new OpenFileDialog();

				// initialize the openFileDialog
				ofd.Title = ofdParams.Title;
				ofd.Filter = ofdParams.Filter;
				ofd.InitialDirectory = dir;
				ofd.FileName = fname;
				// On cancel, ResultFilename keeps the previous text.
				if (ofd.ShowDialog() != DialogResult.OK)
				{
					ofdParams.thrEvent.Set();
					return;
				}
				if (ofd.FileName == "" || ofd.FileName == null) 
				{
					ofdParams.thrEvent.Set();
					return;
				}

				// save the last opened directory to registry 
				// if registry key exists
				if (bRegistry)
				{
					idx = ofd.FileName.LastIndexOf(@"\");
					if (idx > 0)
					{
						if (idx < ofd.FileName.Length - 1)
						{
							// write into the registry
							Tools.RegTool.WriteRegistryStringCurrentUser(ofdParams.RegistryPath, ofdParams.dlg_start, ofd.FileName.Substring(0, idx + 1));
						}
					}

				}

				ofdParams.ResultFilename = ofd.FileName;
			}
			catch (Exception e)
			{
				// Shown on the dialog thread when one was started; the event is still set below.
				MessageBox.Show(e.Message);
			}
			
			ofdParams.thrEvent.Set();
		}

		// gets the value that will be interpreted as 'empty'
		public static string GetJokerString()
		{
			// Placeholder text that ValidateControl accepts as valid without a file.
			return "(...)";
		}

		// sets the tooltip text
		public void SetToolTip(System.Windows.Forms.ToolTip toolTips, string txt)
		{
			if (toolTips == null || txt == null)
			{
				return;
			}

			// An empty tooltip text leaves any existing tooltip in place.
			if (txt.Length <= 0)
			{
				return;
			}

			toolTips.SetToolTip(editBox, txt);
		}

		/// <summary>
		/// Gets the information if the file exists
		/// </summary>
		public bool FileExists
		{
			get
			{
				return m_bFileExists;
			}
		}

		// Delegate for the FileNameChanged event
		public delegate void FileNameChangedEvent(object sender, System.EventArgs e);
	}
}
