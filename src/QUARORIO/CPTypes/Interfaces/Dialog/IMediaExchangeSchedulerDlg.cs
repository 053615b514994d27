/*
 * Declares the dialog for scheduling a media exchange. Callers set its selectable time range, logo
 * and icon, show it modally, and read or set the exchange type and postpone time.
 */
using QUARORIO.CPTypes.Enums;
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    /// <summary>
    /// Interface for the dialog displayed when doing Media Exchange
    /// </summary>
    public interface IMediaExchangeSchedulerDlg
    {
        DialogResult ShowDialog();
        MediaExchangeType MediaExchangeType { get; set; }
        Int32 PostponeExchangeTime { get; set; }
        Int32 MaximumSelectableTime { set; }
        Int32 MinimumSelectableTime { set; }
        global::System.Drawing.Bitmap Logo { set; }
        global::System.Drawing.Icon Icon { set; }
    }
}
