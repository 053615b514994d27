/*
 * Subclasses a native child window and turns two of its notifications into .NET events. When a
 * message whose lParam carries an OFNOTIFY arrives with one of two codes, it asks the window's
 * parent for a path of up to 256 characters. It then raises FileNameChanged or FolderNameChanged
 * with that path.
 */
using BasicTools;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls
{
  internal class BaseDialogNative : NativeWindow, IDisposable
  {
    public delegate void PathChangedHandler(BaseDialogNative sender, string filePath);

    private IntPtr mHandle;

    public BaseDialogNative(IntPtr handle)
    {
      mHandle = handle;
      AssignHandle(handle);
    }

    public event PathChangedHandler FileNameChanged;
    public event PathChangedHandler FolderNameChanged;

    public void Dispose()
    {
      ReleaseHandle();
    }

    protected override void WndProc(ref Message m)
    {
      QUARORIO.Win32.OFNOTIFY x;
      switch (m.Msg)
      {
        case 0x4E:
          {
            x = (QUARORIO.Win32.OFNOTIFY) Marshal.PtrToStructure(m.LParam, typeof (QUARORIO.Win32.OFNOTIFY));
            if (x.hdr.code == 0xFFFFFDA6U)
            {
              StringBuilder sb = new StringBuilder(256);

              // The request goes to the parent of the subclassed window, not to the window itself,
              // and the buffer capacity is passed as the size limit.
              NativeOSCalls.SendMessage(NativeOSCalls.GetParent(mHandle), 0x465, 256, sb);
              if (FileNameChanged != null)
              {
                FileNameChanged.Invoke(this, sb.ToString());
              }
            }
            else if (x.hdr.code == 0xFFFFFDA5U)
            {
              StringBuilder sb = new StringBuilder(256);

              NativeOSCalls.SendMessage(NativeOSCalls.GetParent(mHandle), 0x466, 256, sb);
              if (FolderNameChanged != null)
              {
                FolderNameChanged.Invoke(this, sb.ToString());
              }
            }
            break;
          }
      }

      // Every message still reaches the default procedure, after any event has been raised.
      base.WndProc(ref m);
    }
  }
}
