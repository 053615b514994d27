/*
 * Builds one 40-pixel-high grid row from an upload task. Its five cells are status/progress, file
 * name, size, target address and completion time, in the order the control's columns expect. The
 * task ID goes in the file name cell's Tag, which the control uses to find rows again. The upload
 * status goes in the status cell's Tag, and the task message goes in the row's Tag for custom
 * drawing.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.CP.Dialogs.RemoteSites.FtpUploadControl
{
    class FtpUploadTaskRowFactory : DataGridViewRow
    {
        #region Methods

        #region Static
        public static DataGridViewRow CreateFtpUploadTaskRow(IUploadTask ftpUploadTask)
        {
            // The 40-pixel height leaves the lower half of the file name cell free for the message
            // drawn in RowPostPaint.
            DataGridViewRow row = new DataGridViewRow() { Height = 40 };
            DataGridViewProgressCell statusCell = new DataGridViewProgressCell();
            DataGridViewTextBoxCell filenameCell = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell sizeCell = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell targetAddressCell = new DataGridViewTextBoxCell();
            DataGridViewTextBoxCell uploadedDateCell = new DataGridViewTextBoxCell();

            System.IO.FileInfo fInfo = new System.IO.FileInfo(ftpUploadTask.FilePath);

            statusCell.Value = ftpUploadTask.ProgressPercent;
            statusCell.Tag = ftpUploadTask.UploadStatus;
            filenameCell.Value = fInfo.Name;
            // Uses the same text as the control's update path: FileSize divided by 1024 with two
            // decimals and "MB", or blank for zero.
            sizeCell.Value = ftpUploadTask.FileSize != 0 ? string.Format("{0:0.00} MB", (ftpUploadTask.FileSize / 1024)) : string.Empty;
            targetAddressCell.Value = ftpUploadTask.TargetAddress;
            
            // DateTime.MaxValue marks a task with no completion time, which is shown as a blank
            // cell.
            if (ftpUploadTask.CompletedTime != DateTime.MaxValue)
            {
                uploadedDateCell.Value = ftpUploadTask.CompletedTime;
            }
            else
            {
                uploadedDateCell.Value = string.Empty;
            }
            
            filenameCell.Tag = ftpUploadTask.ID;
            

            row.Cells.Add(statusCell);
            row.Cells.Add(filenameCell);
            row.Cells.Add(sizeCell);
            row.Cells.Add(targetAddressCell);
            row.Cells.Add(uploadedDateCell);
            row.Tag = ftpUploadTask.Message;

            return row;
        }
        #endregion


        #endregion
    }
}
