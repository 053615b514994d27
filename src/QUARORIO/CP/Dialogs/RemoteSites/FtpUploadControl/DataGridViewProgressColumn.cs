using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.RemoteSites.FtpUploadControl
{
    /// <summary>
    /// Column of progress bar cells (DataGridViewProgressCell).
    /// </summary>
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            CellTemplate = new DataGridViewProgressCell();
        }
    }
}
