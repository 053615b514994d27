using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Grid column of file names that can be chosen with a browse button in the cell
    /// (<see cref="OpenFileCell"/>). The open dialog uses <see cref="OpenFileFilter"/> and starts in
    /// <see cref="DefaultPathForOpenFileDlg"/>.
    /// </summary>
    public class OpenFileColumn : DataGridViewColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFileColumn"/> class.
        /// </summary>
        public OpenFileColumn()
            : base(new OpenFileCell())
        {
        }

        /// <summary>
        /// Gets or sets the filter of the open dialog ("label|pattern" pairs); empty for all files.
        /// </summary>
        [DefaultValue("")]
        public string OpenFileFilter { get; set; }

        /// <summary>
        /// Gets or sets the folder the open dialog starts in when the cell holds no file.
        /// </summary>
        [DefaultValue(null)]
        public string DefaultPathForOpenFileDlg { get; set; }

        /// <summary>
        /// Gets or sets the template of the cells; it must be an <see cref="OpenFileCell"/>.
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                if (value != null && !(value is OpenFileCell))
                    throw new InvalidCastException("The cell template of an OpenFileColumn must be an OpenFileCell.");
                base.CellTemplate = value;
            }
        }

        public override object Clone()
        {
            OpenFileColumn column = (OpenFileColumn)base.Clone();
            column.OpenFileFilter = OpenFileFilter;
            column.DefaultPathForOpenFileDlg = DefaultPathForOpenFileDlg;
            return column;
        }
    }
}
