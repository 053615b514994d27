using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading;
using Microsoft.Win32;
using QUARORIO.BasicTypes.Interfaces;

namespace QUARORIO.Controls
{
  /// <summary>
  /// Summary description for OpenFileBox.
  /// </summary>
  public class OpenFileBox : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// allows to change this control only with open dialog
    /// </summary>
    private bool only_dlg;
    /// <summary>
    /// allows validation of file name (e.g. for file existense)
    /// </summary>
    private bool val_value = true;

    /// <summary>
    /// start directory for the dialog
    /// </summary>
    private string dlg_start;

    private TextBox editBox;
    private Button openButton;
    private OpenFileDialog openFileDlg;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public OpenFileBox()
    {

      InitializeComponent();

      only_dlg = false;
      val_value = true;
      
      thrEvent = new AutoResetEvent(true);
      thrCaller = null;
      dlg_start = "";
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing )
 {
   if (components != null) 
   {
     components.Dispose();
   }
 }
 base.Dispose( disposing );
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
      this.openFileDlg = new System.Windows.Forms.OpenFileDialog();
      this.SuspendLayout();
      // 
      // editBox
      // 
      this.editBox.Location = new System.Drawing.Point(0, 0);
      this.editBox.Name = "editBox";
      this.editBox.Size = new System.Drawing.Size(272, 20);
      this.editBox.TabIndex = 0;
      this.editBox.TextChanged += new System.EventHandler(this.editBox_TextChanged);
      // 
      // openButton
      // 
      this.openButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(224)), ((System.Byte)(223)), ((System.Byte)(227)));
      this.openButton.Text = "...";
      this.openButton.DialogResult = System.Windows.Forms.DialogResult.None;
      this.openButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.openButton.Location = new System.Drawing.Point(272, 0);
      this.openButton.Name = "openButton";
      this.openButton.Size = new System.Drawing.Size(25, 20);
      this.openButton.TabIndex = 1;
      this.openButton.Click += new System.EventHandler(this.openButton_Click);
      // 
      // OpenFileBox
      // 
      this.Controls.Add(this.openButton);
      this.Controls.Add(this.editBox);
      this.Name = "OpenFileBox";
      this.Size = new System.Drawing.Size(296, 20);
      this.Resize += new System.EventHandler(this.OpenFileBox_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Item Properties
    [Category("Specials"),Description("File name")]
    public string fileName
    {
      get
      {
        return editBox.Text;
      }
      set
      {
        editBox.Text = value;
      }
    }

    [Category("Specials"),Description("Allow changing only with open dialog")]
    public bool onlyDialog
    {
      get
      {
        return only_dlg;
      }
      set
      {
        only_dlg = value;       //set new value
        ValidateControl();      //repaint appearance
      }
    }

    [Category("Specials"),Description("Validation of file name")]
    public bool validateName
    {
      get
      {
        return val_value;
      }
      set
      {
        val_value = value;      //set new value
        ValidateControl();      //repaint appearance
      }
    }

    [Category("Specials"),Description("Title of dialog")]
    public string dialogTitle
    {
      get
      {
        return openFileDlg.Title;
      }
      set
      {
        openFileDlg.Title = value;
      }
    }

    [Category("Specials"),Description("Filter to display in dialog, for example \"Text files|*.txt|All files|*.*\"")]
    public string dialogFilter
    {
      get
      {
        return openFileDlg.Filter;
      }
      set
      {
        openFileDlg.Filter = value;
      }
    }

    [Category("Specials"),Description("Initial directory of dialog")]
    public string dialogDir
    {
      get
      {
        return dlg_start;
      }
      set
      {
        dlg_start = value;
      }
    }

    private bool m_bFireOnlyIfExist;
    private bool m_bFileExists;

    [Category("Specials"),Description("Fire event only if file name is valid")]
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

    [Category("Specials"),Description("Initial directory of dialog when neither dialogDir nor the file name gives one")]
    public string DefaultPathForOpenFileDlg { get; set; }

    [Category("Specials"),Description("File name preset in dialog")]
    public string dialogFilename
    {
      get
      {
        return openFileDlg.FileName;
      }
      set
      {
        openFileDlg.FileName = value;
      }
    }

    [Category("Specials"),Description("Allow selecting several files in dialog")]
    public bool Multiselect
    {
      get
      {
        return openFileDlg.Multiselect;
      }
      set
      {
        openFileDlg.Multiselect = value;
      }
    }

    [Category("Specials"),Description("Text box can be used")]
    public bool EnableTextBox
    {
      get
      {
        return editBox.Enabled;
      }
      set
      {
        editBox.Enabled = value;
      }
    }

    private IValidateObject m_extraValidator;

    /// <summary>
    /// Further check of the file name after the existence check; a name it refuses is shown as
    /// invalid.
    /// </summary>
    [Browsable(false)]
    public IValidateObject ExtraValidator
    {
      get
      {
        return m_extraValidator;
      }
      set
      {
        m_extraValidator = value;
        ValidateControl();
      }
    }

    private bool m_bFullPathToolTip;
    private ToolTip m_fullPathToolTip;

    [Category("Specials"),Description("Show the full file name as tool tip of the text box")]
    public bool FullPathToolTip
    {
      get
      {
        return m_bFullPathToolTip;
      }
      set
      {
        m_bFullPathToolTip = value;
        UpdateFullPathToolTip();
      }
    }

    /// <summary>
    /// With both set, the folder of the last chosen file is kept in the current user's registry
    /// (Software\RegistryPath, value RegistryEntry) and the dialog starts there next time.
    /// </summary>
    [Category("Specials"),Description("Registry key below Software of the current user that keeps the last folder")]
    public string RegistryPath { get; set; }

    [Category("Specials"),Description("Registry value that keeps the last folder")]
    public string RegistryEntry { get; set; }

    /// <summary>
    /// Raised by the dialog when a file is accepted; the sender is the OpenFileDialog, and
    /// cancelling keeps the dialog open.
    /// </summary>
    public event CancelEventHandler FileOk
    {
      add
      {
        openFileDlg.FileOk += value;
      }
      remove
      {
        openFileDlg.FileOk -= value;
      }
    }

    [Category("Specials"),Description("Index of the filter")]
    public int FilterIndex
    {
      get
      {
        // Read only. It reports the filter chosen in the last dialog.
        return openFileDlg.FilterIndex;
      }
    }

    #endregion
    #region Events
    // delegate for FileNameChanged event
    public delegate void FileNameChangedEvent(Object sender, EventArgs e);
    // Declare the event using the delegate.
    [Category("Specials"),Description("Event fired when the file name has been changed")]
    public event FileNameChangedEvent FileNameChanged;
    // fire handler
    protected virtual void OnFileNameChanged(EventArgs e)
    {
      // fire Event - if there is someone listening
      if (FileNameChanged != null)
        FileNameChanged(this,e);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Repaint control.
    /// </summary>
    /// <returns>true - if content is valid</returns>
    protected bool ValidateControl()
    {

      /// protect against direct entry
      if (only_dlg)
      {
        editBox.ReadOnly = true;
      }
      else
      {
        editBox.ReadOnly = false;
      }

      /// default return
      bool result = true;

      /// check if name is assigned (skip validation check if joker string entered)
      if (val_value && editBox.Text != GetJokerString())
      {
        result = System.IO.File.Exists(editBox.Text);
        if (result && m_extraValidator != null)
          result = m_extraValidator.Validate(editBox.Text);
      }

      /// repaint appearance - red for non existent and default when ok
      if (result)
      {
        editBox.ForeColor = SystemColors.ControlText;
      }
      else
      {
        editBox.ForeColor = Color.Red;
      }
      
      // FileExists only reflects the last check. It is also true when validation is off or the
      // joker string is entered.
      m_bFileExists = result;

      return result;
    }

    /// <summary>
    /// Resize control - size validation.
    /// </summary>
    protected void ResizeControl(int width, int height)
    {
      int new_w = width;

      /// check limits
      if (new_w < 50)
        new_w = 50;

      editBox.Top = 0;
      editBox.Left = 0;
      editBox.Width = new_w - 25;

      openButton.Top = 0;
      openButton.Left = new_w - 25;
      openButton.Width = 25;
      openButton.Height = editBox.Height;

      /// apply corrections
      if (new_w != width) this.Width = new_w;
    }

    private void OpenFileBox_Resize(object sender, System.EventArgs e)
    {
      Control obj = (Control )sender;
      if (obj == null) 
        return;
      ResizeControl(obj.Width,obj.Height);
    }

    /// <summary>
    /// Also runs when fileName is set from code and after the dialog fills the text.
    /// </summary>
    private void editBox_TextChanged(object sender, System.EventArgs e)
    {
      /// validate content and fire filename change event
      bool fire = ValidateControl();
      UpdateFullPathToolTip();
      // With validateName off, fire is always true, so FireOnlyIfExist has no effect.
      if (m_bFireOnlyIfExist==false)
      {
        OnFileNameChanged(e);
      }
      else
      {
        if (fire) OnFileNameChanged(e);
      }

    }

    /// <summary>
    /// Starts signalled, so the first click can take it. Every way out of the dialog must Set it
    /// again, or the browse button stays dead.
    /// </summary>
    private AutoResetEvent thrEvent = null;
    /// <summary>
    /// Static, so all instances share it. While one control's dialog runs on a worker thread, every
    /// other OpenFileBox ignores its button too. The same-thread path never sets it.
    /// </summary>
    private static object thrCaller = null;
    
    private void openButton_Click(object sender, System.EventArgs e)
    {
      if (thrEvent == null)
        return;

      /// check if dialog active
      if (thrCaller != null)
        return;

      // Takes the event without waiting. A click that arrives while a dialog is still open just
      // returns.
      if (!thrEvent.WaitOne(0, false))
        return;

      string search_dir = @"C:\";

      string chk_name = "";
      int i = -1;

      /// check for initial start path
      if (dlg_start != null && dlg_start.Length > 0)
      {
        search_dir = dlg_start;
      }
      else if (ReadRegistryFolder() != null)
      {
        search_dir = ReadRegistryFolder();
      }
      else if (!string.IsNullOrEmpty(DefaultPathForOpenFileDlg))
      {
        search_dir = DefaultPathForOpenFileDlg;
      }

      /// check directory for start
      if (editBox.Text != null && editBox.Text.Length > 0)
      {
        chk_name = editBox.Text;
      }
      // The start folder comes from the text, so it overrides dialogDir. For example,
      // "C:\data\a.txt" gives i = 7, start folder "C:\data\" and file name "C:\data\a.txt". A
      // backslash at index 0 or 1 is ignored.
      i = chk_name.LastIndexOf(@"\");
      if (i > 1)
      {
        /// avoid changing drives
        search_dir = chk_name.Substring(0,i+1);
        // "C:\data\" ends in the separator, so only the folder is kept and the file name is
        // cleared.
        if (i == chk_name.Length-1) /// no searched file
          chk_name = "";
      }

      openFileDlg.InitialDirectory = search_dir;
      openFileDlg.FileName = chk_name;

      bool startnewThr = false;

      /// verify apartment state of the calling thread
      Thread t = Thread.CurrentThread;
      // Common dialogs need an STA thread. From an MTA caller the dialog is shown on a new STA
      // thread instead.
      if (t != null)
      {
        if (t.GetApartmentState() != ApartmentState.STA)
          startnewThr = true;
      }

      /// fire common dialog event (sync thread to parent window)
      if (startnewThr)
      {
        Thread thr = new Thread(new ThreadStart(ThreadProc));
        thr.SetApartmentState(ApartmentState.STA);
        thr.Priority = ThreadPriority.Normal;
        // Must be set before Start, because the static ThreadProc reads it to find the instance.
        thrCaller = this;
        thr.Start();
      }
      else
      {
        if (openFileDlg.ShowDialog() != DialogResult.OK)
        {
          thrEvent.Set();
          return;
        }
        if (openFileDlg.FileName == null)
        {
          thrEvent.Set();
          return;
        }
        if (openFileDlg.FileName.Length <= 0)
        {
          thrEvent.Set();
          return;
        }
        editBox.Text = openFileDlg.FileName;
        WriteRegistryFolder(openFileDlg.FileName);
        thrEvent.Set();
      }
    }

    public void ThreadProcInt()
    {
      // Runs on the dialog's own thread, while the control belongs to the thread that made it:
      // the dialog gets no owner, and the text is set on the control's thread.
      if (openFileDlg.ShowDialog() != DialogResult.OK)
      {
        thrCaller = null;
        thrEvent.Set();
        return;
      }
      if (openFileDlg.FileName == null)
      {
        thrCaller = null;
        thrEvent.Set();
        return;
      }
      if (openFileDlg.FileName.Length <= 0)
      {
        thrCaller = null;
        thrEvent.Set();
        return;
      }
      Invoke(new MethodInvoker(() => editBox.Text = openFileDlg.FileName));
      WriteRegistryFolder(openFileDlg.FileName);
      thrCaller = null;
      thrEvent.Set();
    }

    public static void ThreadProc()
    {
      if (thrCaller == null)
        return;
      ((OpenFileBox )thrCaller).ThreadProcInt();
    }

    /// <summary>
    /// returns a joker string
    /// </summary>
    /// <returns>joker string</returns>
    public static string GetJokerString()
    {
      return @"(...)";
    }

    public void SetToolTip(System.Windows.Forms.ToolTip toolTips, string txt)
    {
      // A null or empty text leaves any existing tooltip as it is.
      if (toolTips == null || txt == null) return;
      if (txt.Length <= 0) return;
      toolTips.SetToolTip(this.editBox, txt);
    }

    public bool FileExists
    {
      get { return m_bFileExists; }
    }

    private void UpdateFullPathToolTip()
    {
      if (!m_bFullPathToolTip)
      {
        m_fullPathToolTip?.SetToolTip(editBox, null);
        return;
      }
      if (m_fullPathToolTip == null)
        m_fullPathToolTip = new ToolTip();
      m_fullPathToolTip.SetToolTip(editBox, editBox.Text);
    }

    /// <summary>
    /// The kept folder when it still exists, else null.
    /// </summary>
    private string ReadRegistryFolder()
    {
      if (string.IsNullOrEmpty(RegistryPath) || string.IsNullOrEmpty(RegistryEntry))
        return null;
      try
      {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + RegistryPath))
        {
          string folder = key?.GetValue(RegistryEntry) as string;
          return !string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder) ? folder : null;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    private void WriteRegistryFolder(string fileName)
    {
      if (string.IsNullOrEmpty(RegistryPath) || string.IsNullOrEmpty(RegistryEntry))
        return;
      try
      {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + RegistryPath))
        {
          key.SetValue(RegistryEntry, System.IO.Path.GetDirectoryName(fileName));
        }
      }
      catch (Exception)
      {
        // The folder is only a convenience for the next dialog; a registry that can't be written
        // changes nothing else.
      }
    }
    #endregion
  }
}
