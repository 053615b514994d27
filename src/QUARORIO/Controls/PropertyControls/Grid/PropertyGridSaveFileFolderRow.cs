/*
 * A grid row that edits a file or folder path. It keeps the value as a string and builds a
 * BrowseFileFolderEditControl whose Path text box (on Enter) and Browse button both call
 * UpdateValue. UpdateValue turns the typed text into a FileInfo or DirectoryInfo and passes it to
 * SetPropertyValue. CheckFileFolderExistence can reject a new path that is missing on disk: it
 * shows a message and keeps the current value. The constructor must set the flags, the filter and
 * IsFile before InitData runs, because InitData reads them to configure the edit control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;

using QUARORIO.Tools.Attributes;
namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// PropertyGridSaveFileFolderRow
    /// </summary>
    public class PropertyGridSaveFileFolderRow : PropertyGridRow
    {
        #region Variables

        /// <summary>
        /// Chooses file mode (true) or folder mode (false) for UpdateValue, SetPropertyValue,
        /// SetDefaultValue and the edit control built in InitData.
        /// </summary>
        private bool _isFile = false;//by default the Browse button opens a folder.
        private BaseEditControl _editControl = null;
        /// <summary>
        /// When false, InitData makes the Path text box read-only, so the path can only change
        /// through Browse.
        /// </summary>
        private bool _fileFolderEditable;
        /// <summary>
        /// When false, CheckFileFolderExistence returns every value unchanged without touching the
        /// disk.
        /// </summary>
        private bool _validateFileFolderPath;
        private string _browseFileFilter;
        /// <summary>
        /// String form of the current value; the Value setter never stores null here.
        /// </summary>
        private string _value;

        #endregion

        #region Properties
        [Browsable(false)]
        public bool ValidateFileFolderPath
        {
            get { return _validateFileFolderPath; }
        }

        [Browsable(false)]
        public bool FileFolderEditable
        { 
          get { return _fileFolderEditable; } 
        }

        [Browsable(false)]
        public bool IsFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }

        [Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }

        }

        [Browsable(false)]
        public override object Value
        {
            get { return _value; }
            // Any object is kept as its ToString text, so a FileInfo or DirectoryInfo is held as
            // its path string; null becomes an empty string. Unlike the days row, this setter does
            // not push the value to the property.
            set
            {
                if (value == null)
                {
                    _value = string.Empty;
                }
                else
                {
                    _value = value.ToString();
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Depending on a flag the control accepts Files or Folders.
        /// The default behavior is Folder.
        /// </summary>
        public PropertyGridSaveFileFolderRow(bool isFile,bool editable, bool validatePath, Image browseIcon,string browseFileFilter)
        {
            _fileFolderEditable = editable;
            _validateFileFolderPath = validatePath;
            _browseFileFilter = browseFileFilter;
            // Must be set before InitData, which passes _isFile to the BrowseFileFolderEditControl
            // constructor.
            this.IsFile = isFile;
            InitData(browseIcon);
           
        }

        /// <summary>
        /// Initializes the row
        /// </summary>
        /// <param name="browseIcon">Custom Browse Icon</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private void InitData(Image browseIcon)
        {
            this.EditType = typeof(SaveFileFolderEditingControl);
            this.ValueType = typeof(String);

            //By default PropertyEditorResource.Browse Icon is used
            if (browseIcon != null)
            {
                EditorSign = browseIcon;
            }
            else
            {
                // Used when no custom icon is supplied.
                EditorSign = PropertyEditorResource.Browse;
            }

            BrowseFileFolderEditControl fileEditControl = new BrowseFileFolderEditControl(_isFile);
            // Stored so that EditControl returns this instance, which UpdateValue casts back to
            // BrowseFileFolderEditControl.
            _editControl = fileEditControl;

            //If the control is not editable the user can only browse for a file/folder.
            fileEditControl.Path.ReadOnly = !_fileFolderEditable;
            fileEditControl.BrowseFileFilter = _browseFileFilter;
                // Enter in the path box commits the typed text.
                fileEditControl.Path.KeyPress += new KeyPressEventHandler(Path_KeyPress);

            // A Browse click commits whatever text the Path box holds at that moment.
            fileEditControl.Browse.Click += new EventHandler(Browse_Click);
        }

        void Path_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys.Return is 13, so this matches the carriage-return character.
            if (e.KeyChar == Convert.ToChar(Keys.Return, NumberFormatInfo.InvariantInfo))
            {
                UpdateValue();
            }
        }

        void Browse_Click(object sender, EventArgs e)
        {
            UpdateValue();
        }

        private void UpdateValue()
        {
            // The cast throws if EditControl has been replaced with a control of another type.
            string txtPathValue = ((BrowseFileFolderEditControl)this.EditControl).Path.Text;
            if (IsFile)
            {
                // Empty text gives null, and null is what reaches SetPropertyValue.
                FileInfo val = GetFile(txtPathValue);
                SetPropertyValue(val);
            }
            else
            {
                DirectoryInfo val = GetDirectory(txtPathValue);
                SetPropertyValue(val);
            }
        }

        /// <summary>
        /// Returns null for a null or empty path, and also when the FileInfo constructor throws,
        /// for example on a malformed path.
        /// </summary>
        internal static FileInfo GetFile(string path)
        {
            FileInfo val = null;

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    val = new FileInfo(path);
                }
                catch { }
            }

            return val;
        }

        /// <summary>
        /// Returns null for a null or empty path; constructor exceptions are not caught here and
        /// reach the caller.
        /// </summary>
        internal static DirectoryInfo GetDirectory(string path)
        {
            DirectoryInfo val;

            if (string.IsNullOrEmpty(path))
            {
                val = null;
            }
            else
            {
                val= new DirectoryInfo(path);
            }     

            return val;
        }

        /// <summary>
        /// Returns value unchanged unless validation is on, value is non-null and its text differs
        /// from the current one. For example, with current "C:\a", a new "C:\b" that does not exist
        /// shows the message and "C:\a" is returned. Re-entering "C:\a" skips the disk check.
        /// </summary>
        public object CheckFileFolderExistence(object value)
        {
            if (value != null && _validateFileFolderPath && value.ToString() != _value)
            {
                if (IsFile)
                {
                    // This file branch has no catch, so FileInfo constructor exceptions propagate,
                    // unlike the folder branch below.
                    if (new FileInfo(value.ToString()).Exists == false)
                    {
                        ShowMessage();
                        value = Value;
                    }
                }
                else
                {
                    // A null reference or an unsupported path format is treated the same as a
                    // missing folder.
                    try
                    {
                        if (new DirectoryInfo(value.ToString()).Exists == false)
                        {
                            ShowMessage();
                            value = Value;
                        }
                    }
                    catch (NullReferenceException)
                    {
                        ShowMessage();
                        value = Value;
                    }
                    catch (NotSupportedException)
                    {
                        ShowMessage();
                        value = Value;
                    }
                }
            }
            return value;
        }

        private void ShowMessage()
        {
            // Zero means no special message-box options.
            MessageBoxOptions messageOptions = (MessageBoxOptions)0;
            RightToLeft rtol = this.DataGridView.RightToLeft;
            // Climbs from the grid through its parents while RightToLeft is Inherit, to find the
            // setting in effect.
            for (Control cnr = this.DataGridView; rtol == RightToLeft.Inherit && cnr != null; cnr = cnr.Parent, rtol = cnr.RightToLeft)
            {

            }
            // Right-to-left layouts get a right-aligned message with RTL reading order.
            if (rtol == System.Windows.Forms.RightToLeft.Yes)
            {
                messageOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }

            MessageBox.Show(PropertyEditorResource.MessageBox_Text_InvalidPath, PropertyEditorResource.MessageBox_Title_PropertyEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, messageOptions);
        }

        /// <summary>
        /// In file mode a string becomes a FileInfo through GetFile, and an empty string becomes
        /// null. In folder mode strings pass through unchanged, as do values of other types.
        /// </summary>
        public override void SetPropertyValue(Object value)
        {
            if (value != null && _isFile && (value is string))
                value = GetFile(value.ToString());
            base.SetPropertyValue(value);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Each QUARORIOPropertyEditorDisplayAttribute with a non-null DefaultValue sets the
        /// default, so if there are several the last one wins. The default string becomes a
        /// FileInfo or a DirectoryInfo according to _isFile.
        /// </summary>
        protected override void SetDefaultValue()
        {
            foreach (Attribute attr in this.Descriptor.Attributes)
            {
                QUARORIOPropertyEditorDisplayAttribute editor = attr as QUARORIOPropertyEditorDisplayAttribute;
                if (editor != null)
                {
                    if (editor.DefaultValue != null)
                    {
                        if (_isFile)
                            DefaultValue = new FileInfo(editor.DefaultValue);
                        else
                            DefaultValue = new DirectoryInfo(editor.DefaultValue);
                    }
                }
            }
        }
        #endregion
    }
}
