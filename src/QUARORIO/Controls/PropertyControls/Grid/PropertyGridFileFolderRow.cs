/*
 * Models a property grid row holding a file or folder path, chosen by IsFile at construction. The
 * row owns a browse edit control whose text box and button drive updates. Pressing Enter in the
 * path box or clicking Browse turns the box text into a FileInfo or DirectoryInfo and sends it to
 * the base row's SetPropertyValue. String values reaching SetPropertyValue are converted the same
 * way, and an empty path becomes null. CheckFileFolderExistence lets a caller reject a path that
 * does not exist: it warns the user and returns the current value instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Represents the File and Folder row used by the property grid control.
    /// </summary>
   public class PropertyGridFileFolderRow : PropertyGridRow
    {        
        #region Fields (8)
        
        private bool _isFile;
        private BaseEditControl _editControl;
        /// <summary>
        /// Set only by the constructor. InitData makes the path box read-only when this is false.
        /// </summary>
        private bool _fileFolderEditable;
        private bool _validateFileFolderPath;
        private string _browseFileFilter;
        private string _value;

        #endregion

        #region Properties (8)

        /// <summary>
        /// Indicates whether the file and folder path should be validated.
        /// </summary>
        [Browsable(false)]
        public bool ValidateFileFolderPath {get { return _validateFileFolderPath; }}

        /// <summary>
        /// Indicates whether the file and folder text can be edited or not.
        /// </summary>
        [Browsable(false)]
        public bool FileFolderEditable {get { return _fileFolderEditable;}}
        /// <summary>
        /// Indicates whether is a file path or folder path.
        /// </summary>
        [Browsable(false)]
        public bool IsFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }

        /// <summary>
        /// Gets the row edit control.
        /// </summary>
        [Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }
        }

        /// <summary>
        /// Gets or sets the row value.
        /// </summary>
        [Browsable(false)]
        public override object Value
        {
            get { return _value; }
            set
            {
                // Null becomes an empty string, so Value is never null. A FileInfo or
                // DirectoryInfo is stored as its ToString text.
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

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGridFileFolderRow"/> using the 
        /// specifed parameters.
        /// </summary>
        /// <param name="isFile">Indicates it is a file.</param>
        /// <param name="editable">Indicates if the row is editable.</param>
        /// <param name="validatePath">Indicates it the selected path has be asserted.</param>
        /// <param name="browseIcon">Icon displayed for the brose button.</param>
        /// <param name="browseFileFilter">Filter for the file type, only used when IsFile is true.</param>
        public PropertyGridFileFolderRow(bool isFile, bool editable, bool validatePath, Image browseIcon, string browseFileFilter)
        {
            // These fields must be assigned before InitData, which reads them to configure the
            // edit control.
            _fileFolderEditable = editable;
            _validateFileFolderPath = validatePath;
            _browseFileFilter = browseFileFilter;
            IsFile = isFile;
            InitData(browseIcon);
        }
        #endregion

        #region Methods (6)

        private void InitData(Image browseIcon)
        {
            EditType = typeof(FileFolderEditingControl);
            ValueType = typeof(string);
            if (browseIcon != null)
            {
                EditorSign = browseIcon;
            }
            else
            {
                EditorSign = PropertyEditorResource.Browse;
            }

            // The control is created once per row. The handlers below tie its path box and its
            // button to UpdateValue.
            BrowseFileFolderEditControl control = new BrowseFileFolderEditControl(_isFile);
            _editControl = control;            
            control.Path.ReadOnly = !_fileFolderEditable;
            control.BrowseFileFilter = _browseFileFilter;
            control.Path.KeyPress += Path_KeyPress;
            control.Browse.Click += Browse_Click;
        }

        private void Path_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys.Return has the value 13, so this matches the carriage-return character that the
            // Enter key produces.
            if (e.KeyChar == Convert.ToChar(Keys.Return, System.Globalization.NumberFormatInfo.InvariantInfo))
            {
                UpdateValue();
            }
        }

        private void Browse_Click(object sender, System.EventArgs e)
        {
            // Reads whatever text the path box holds at the moment of the click.
            UpdateValue();
        }

        private void UpdateValue()
        {
            // An empty box yields null, which is passed on as the property value.
            string path = ((BrowseFileFolderEditControl)EditControl).Path.Text;
            if (_isFile)
            {
                FileInfo file = GetFile(path);
                SetPropertyValue(file);
            }
            else
            {
                DirectoryInfo  directory = GetDirectory(path);
                SetPropertyValue(directory);
            }                       
        }

        internal static FileInfo GetFile(string path)
        {
            FileInfo file;
            // Null and empty paths give null instead of a FileInfo, because the FileInfo
            // constructor rejects them.
            if (string.IsNullOrEmpty(path))
            {
                file = null;
            }
            else
            {
                file = new FileInfo(path);
            }
            return file;
        }

         internal static DirectoryInfo GetDirectory(string path)
        {
            DirectoryInfo directory;
            // Same rule as GetFile: a null or empty path gives null.
            if (string.IsNullOrEmpty(path))
            {
                directory = null;
            }
            else
            {
                directory = new DirectoryInfo(path);
            }
            return directory;
        }

        public object CheckFileFolderExistence(object value)
        {
            if (value != null)
            {
                // Checks only when validation is on and the value differs from the stored string;
                // null and unchanged values come back untouched. Example: the stored path is a.txt
                // and the incoming b.txt does not exist, so the warning is shown and a.txt is
                // returned.
                if (_validateFileFolderPath && value.ToString() != _value)
                {
                    if (IsFile)
                    {
                        try
                        {
                            FileInfo fileInfo = new FileInfo(value.ToString());
                            if (!fileInfo.Exists)
                            {
                                ShowMessage();
                                value = Value;
                            }
                        }
                        catch
                        {
                            // Any exception while building or probing the path, such as one from
                            // an invalid path string, is treated like a missing path.
                            ShowMessage();
                            value = Value;
                        }
                    }
                    else
                    {
                        try
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(value.ToString());
                            if (!dirInfo.Exists)
                            {
                                ShowMessage();
                                value = Value;
                            }
                        }
                        catch
                        {
                            ShowMessage();
                            value = Value;
                        }
                    }
                }
            }
            return value;
        }

        private void ShowMessage()
        {
            // Starts with no options; right-to-left options are added below.
            MessageBoxOptions options = 0;
            RightToLeft rightToLeft = DataGridView.RightToLeft;
            // Walks up the parent chain while the setting is Inherit and stops at the first
            // control with an explicit value.
            for (Control control = DataGridView; rightToLeft == RightToLeft.Inherit && control != null; control = control.Parent, rightToLeft = control.RightToLeft)
            {
            }
            if (rightToLeft == RightToLeft.Yes)
            {
                // Right-to-left layouts get right-aligned text with right-to-left reading in the
                // message box.
                options = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            MessageBox.Show(PropertyEditorResource.MessageBox_Text_InvalidPath, PropertyEditorResource.MessageBox_Title_PropertyEditor, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, options);
        }

        public override void SetPropertyValue(object value)
        {
            // Only strings are converted, and an empty string becomes null through GetFile or
            // GetDirectory. FileInfo, DirectoryInfo and other objects reach the base row
            // unchanged.
            if (value != null)
            {
                if (_isFile)
                {
                    if (value is string)
                    {
                        value = GetFile(value.ToString());
                    }
                }
                else
                {
                    if (value is string)
                    {
                        value = GetDirectory(value.ToString());
                    }
                }
            }
            base.SetPropertyValue(value);
        }

        protected override void SetDefaultValue()
        {
            // Every display attribute with a non-null default overwrites DefaultValue, so the last
            // one found wins. With none, DefaultValue keeps its previous value.
            foreach (Attribute attribue in Descriptor.Attributes)
            {
                QUARORIOPropertyEditorDisplayAttribute displayAttr = attribue as QUARORIOPropertyEditorDisplayAttribute;
                if (displayAttr != null)
                {
                    if (displayAttr.DefaultValue != null)
                    {
                        if (_isFile)
                        {
                            DefaultValue = new FileInfo(displayAttr.DefaultValue);
                        }
                        else
                        {
                            DefaultValue = new DirectoryInfo(displayAttr.DefaultValue);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
