/*
 * Hosts a Windows Forms control inside a native file dialog by subclassing the dialog window and
 * steering its size, layout and some messages. The first paint or the message labelled Shown runs
 * InitControls once. It sizes the dialog from the persisted client size or a default, and
 * enumerates the child windows to record their handles. It hooks the inner #32770 window through
 * BaseDialogNative so that file and folder changes reach SaveFileDialogEx, and it reparents that
 * control at the edge chosen by StartLocation. Afterwards WndProc keeps the control stretched
 * along that edge, enforces a minimum size, saves the client size on closing and routes help
 * requests.
 */
using BasicTools;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.Win32;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls
{
  internal class OpenDialogNative : NativeWindow, IDisposable
  {

    #region Private Consts

    private const QUARORIO.Win32.SetWindowPosFlags UFLAGSSIZE = SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOMOVE;
    /// <summary>
    /// Includes SWP_NOMOVE, so SetWindowPos calls with these flags apply only the width and height
    /// and ignore the 0, 0 position arguments.
    /// </summary>
    private const QUARORIO.Win32.SetWindowPosFlags UFLAGSSIZEEX = SetWindowPosFlags.SWP_ASYNCWINDOWPOS | SetWindowPosFlags.SWP_DEFERERASE | SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOMOVE;
    private const QUARORIO.Win32.SetWindowPosFlags UFLAGSMOVE = SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOSIZE;
    private const QUARORIO.Win32.SetWindowPosFlags UFLAGSHIDE = SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_HIDEWINDOW | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE;
    /// <summary>
    /// Carries both SWP_NOMOVE and SWP_NOSIZE, so a call with these flags changes only the z-order
    /// and the zero size arguments are ignored.
    /// </summary>
    private const QUARORIO.Win32.SetWindowPosFlags UFLAGSZORDER = SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE;
    private const string HASH_32770_STR = "#32770";
    private const string COMBO_BOX_EX32_STR = "comboboxex32";
    /// <summary>
    /// Minimum tracking size of the dialog alone; WndProc adds the hosted control's minimum width
    /// or height on top of it, depending on StartLocation.
    /// </summary>
    private const int OPEN_FILE_DIALOG_MIN_X = 575;
    private const int OPEN_FILE_DIALOG_MIN_Y = 410;

    /// <summary>
    /// Hit-test codes compared with the wParam of non-client mouse messages to decide which clicks
    /// are swallowed.
    /// </summary>
    private const int HTCAPTION = 2;
    private const int HTSYSMENU = 3;
    private const int HTLEFT = 10;
    private const int HTRIGHT = 11;
    private const int HTTOP = 12;
    private const int HTTOPLEFT = 13;
    private const int HTTOPRIGHT = 14;
    private const int HTBOTTOM = 15;
    private const int HTBOTTOMLEFT = 16;
    private const int HTBOTTOMRIGHT = 17;
    private const int HTCLOSE = 20;

    #endregion

    #region Private Variables

    private Size mOriginalSize;
    private IntPtr mOpenDialogHandle;
    // the listview
    private IntPtr mListViewPtr;
    private QUARORIO.Win32.WINDOWINFO mListViewInfo;
    private BaseDialogNative mBaseDialogNative;
    // combo folders
    private IntPtr mComboFolders;
    private QUARORIO.Win32.WINDOWINFO mComboFoldersInfo;
    // group of folder buttons
    private IntPtr mGroupButtons;
    private QUARORIO.Win32.WINDOWINFO mGroupButtonsInfo;

    // combo filename
    private IntPtr mComboFileName;
    private QUARORIO.Win32.WINDOWINFO mComboFileNameInfo;
    // combo extensions
    private IntPtr mComboExtensions;
    private QUARORIO.Win32.WINDOWINFO mComboExtensionsInfo;
    // open mButton
    private IntPtr mOpenButton;
    private QUARORIO.Win32.WINDOWINFO mOpenButtonInfo;

    // cancel mButton
    private IntPtr mCancelButton;
    private QUARORIO.Win32.WINDOWINFO mCancelButtonInfo;

    // help mButton
    private IntPtr mHelpButton;
    private QUARORIO.Win32.WINDOWINFO mHelpButtonInfo;

    // Control
    private SaveFileDialogEx mSourceControl;
    // Left Toolbar
    private IntPtr mToolBarFolders;
    private QUARORIO.Win32.WINDOWINFO mToolBarFoldersInfo;

    // label filename
    private IntPtr mLabelFileName;
    private QUARORIO.Win32.WINDOWINFO mLabelFileNameInfo;

    // label file type
    private IntPtr mLabelFileType;
    private QUARORIO.Win32.WINDOWINFO mLabelFileTypeInfo;
    // checkbox read only
    private IntPtr mChkReadOnly;
    private QUARORIO.Win32.WINDOWINFO mChkReadOnlyInfo;
    /// <summary>
    /// mIsClosing turns off the WINDOWPOS enlargement once closing has begun; mInitializated is set
    /// at the start of InitControls and keeps it from running a second time.
    /// </summary>
    private bool mIsClosing = false;
    private bool mInitializated = false;

    private Rectangle mOpenDialogWindowRect;
    private Rectangle mOpenDialogClientRect;
    /// <summary>
    /// Set after the first sizing pass in InitControls; when it is already set, InitControls uses a
    /// fixed 500 by 400 size instead of the persisted values.
    /// </summary>
    private bool mLoaded;

    private ExportJobDialogPersistence _exportJobDialogPersistence;

    #endregion

    #region Constructors & Destructors

    /// <summary>
    /// Subclasses the dialog at once, but child handles are not collected and the control is not
    /// attached until InitControls runs from the first paint or Shown message.
    /// </summary>
    public OpenDialogNative(IntPtr handle, SaveFileDialogEx sourceControl)
    {

      mOpenDialogHandle = handle;
      mSourceControl = sourceControl;
      AssignHandle(mOpenDialogHandle);

    }

    /// <summary>
    /// Forwards the path read by BaseDialogNative to the hosted control; nothing happens when no
    /// control was given.
    /// </summary>
    private void BaseDialogNative_FileNameChanged(BaseDialogNative sender, string filePath)
    {
      if (mSourceControl != null)
      {
        mSourceControl.OnFileNameChanged(filePath);
      }
    }

    private void BaseDialogNative_FolderNameChanged(BaseDialogNative sender, string folderName)
    {
      if (mSourceControl != null)
      {
        mSourceControl.OnFolderNameChanged(folderName);
      }

    }

    /// <summary>
    /// Releases this window's subclass first, then unhooks and disposes the inner BaseDialogNative,
    /// if enumeration created one.
    /// </summary>
    public void Dispose()
    {

      ReleaseHandle();
      if (mBaseDialogNative != null)
      {
        mBaseDialogNative.FileNameChanged -= new BaseDialogNative.PathChangedHandler(BaseDialogNative_FileNameChanged);
        mBaseDialogNative.FolderNameChanged -= new BaseDialogNative.PathChangedHandler(BaseDialogNative_FolderNameChanged);
        mBaseDialogNative.Dispose();
      }

    }

    #endregion

    #region Private Functions

    private void PopulateWindowsHandlers()
    {

      // The lParam of 0 is not used by the callback, which writes its results into instance fields
      // instead.
      NativeOSCalls.EnumChildWindows(mOpenDialogHandle, OpenFileDialogEnumWindowCallBack, 0);

    }

    /// <summary>
    /// Called for each child window and returns true on every path, so enumeration continues
    /// through all of them. Each recognised control ID stores its handle and WINDOWINFO in the
    /// matching field.
    /// </summary>
    private bool OpenFileDialogEnumWindowCallBack(IntPtr hwnd, int lParam)
    {

      StringBuilder className = new StringBuilder(256);
      NativeOSCalls.GetClassName(hwnd, className, className.Capacity);
      int dlgCtrlID = NativeOSCalls.GetDlgCtrlID(hwnd);

      QUARORIO.Win32.WINDOWINFO wi;
      NativeOSCalls.GetWindowInfo(hwnd, out wi);


      // The #32770 child gets its own subclass so its notifications become FileNameChanged and
      // FolderNameChanged; it is not checked against the control IDs below.
      if (className.ToString().StartsWith(HASH_32770_STR))
      {
        mBaseDialogNative = new BaseDialogNative(hwnd);
        mBaseDialogNative.FileNameChanged += new BaseDialogNative.PathChangedHandler(BaseDialogNative_FileNameChanged);
        mBaseDialogNative.FolderNameChanged += new BaseDialogNative.PathChangedHandler(BaseDialogNative_FolderNameChanged);

        return true;
      }


      switch ((ControlsID)dlgCtrlID)
      {
        case ControlsID.DefaultView:
          mListViewPtr = hwnd;
          NativeOSCalls.GetWindowInfo(hwnd, out mListViewInfo);
          // send the default view mode to the listview
          if ((int)mSourceControl.DefaultViewMode != 28712)
          {
            NativeOSCalls.SendMessage(mListViewPtr, 0x111, (int)mSourceControl.DefaultViewMode, 0);
          }
          break;

        case ControlsID.ComboFolder:
          mComboFolders = hwnd;
          mComboFoldersInfo = wi;
          break;

        case ControlsID.ComboFileType:
          mComboExtensions = hwnd;
          mComboExtensionsInfo = wi;
          break;

        case ControlsID.ComboFileName:
          {
            // Only a window whose class is comboboxex32, compared case-insensitively, is taken, so
            // another window with this control ID leaves mComboFileName unchanged.
            if (className.ToString().ToLower() == COMBO_BOX_EX32_STR)
            {
              mComboFileName = hwnd;
              mComboFileNameInfo = wi;
            }
            break;
          }
        case ControlsID.GroupFolder:
          mGroupButtons = hwnd;
          mGroupButtonsInfo = wi;
          break;

        case ControlsID.LeftToolBar:
          mToolBarFolders = hwnd;
          mToolBarFoldersInfo = wi;
          break;

        case ControlsID.ButtonOpen:
          mOpenButton = hwnd;
          mOpenButtonInfo = wi;
          // The open button's caption is replaced with the localised open-file text.
          NativeOSCalls.SetWindowText(hwnd, QUARORIO.Localized.Resources.Properties.Resources.Dialogs_OpenFile_Caption);
          break;

        case ControlsID.ButtonCancel:
          mCancelButton = hwnd;
          mCancelButtonInfo = wi;
          break;

        case ControlsID.ButtonHelp:
          mHelpButton = hwnd;
          mHelpButtonInfo = wi;
          break;

        case ControlsID.CheckBoxReadOnly:
          mChkReadOnly = hwnd;
          mChkReadOnlyInfo = wi;
          break;

        case ControlsID.LabelFileName:
          mLabelFileName = hwnd;
          mLabelFileNameInfo = wi;
          break;

        case ControlsID.LabelFileType:
          mLabelFileType = hwnd;
          mLabelFileTypeInfo = wi;
          break;

      }

      return true;
    }

    private void InitControls()
    {

      // Set before any SetWindowPos call, so messages raised by the resizing below, such as paint
      // or WINDOWPOS, neither re-enter InitControls nor enlarge the dialog again.
      mInitializated = true;
      if (!mLoaded)
      {
        try
        {
          int newWidth = 0, newHeight = 0;

          _exportJobDialogPersistence = ExportJobDialogPersistence.Instance;          

          if (_exportJobDialogPersistence != null)
          {
            QUARORIO.CP.ExportJobDialogPersistenceData wPersistenceData = _exportJobDialogPersistence.RestoreWindowSizeFromAppConfig();

            if (wPersistenceData != null)
            {
              var wWindowsExportDialogPersistenceData = wPersistenceData.GetJobDialogPersistenceData;

              if (wWindowsExportDialogPersistenceData != null)
              {
                // A missing or non-numeric value leaves 0, which sends the code to the default
                // size below.
                int.TryParse(wWindowsExportDialogPersistenceData["WindowWidth"], out newWidth);
                int.TryParse(wWindowsExportDialogPersistenceData["WindowHeight"], out newHeight);
              }
            }
          }

          if (newWidth > 0 && newHeight > 0)
          {
            // The stored values are a client size. The frame around the client area is added so
            // the window gets that client size.
            Rectangle wFrameWindowRect = new Rectangle();
            Rectangle wFrameClientRect = new Rectangle();
            NativeOSCalls.GetWindowRect(mOpenDialogHandle, ref wFrameWindowRect);
            NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wFrameClientRect);
            // Example: if the window is 16 wider and 39 taller than its client area, a stored 900
            // by 600 becomes 916 by 639.
            newWidth += wFrameWindowRect.Width - wFrameClientRect.Width;
            newHeight += wFrameWindowRect.Height - wFrameClientRect.Height;
            // Size first, then z-order; the two flag sets make each call touch only one of these.
            NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr) 1, 0, 0, newWidth, newHeight, UFLAGSSIZEEX);
            NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr) (-1), 0, 0, 0, 0, UFLAGSZORDER);
          }
          else
          {
            // Default size when nothing usable was stored.
            NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr) 1, 0, 0, 768, 400, UFLAGSSIZEEX);
            NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr) (-1), 0, 0, 0, 0, UFLAGSZORDER);
          }
         
        }
        catch (Exception ex)
        {
          // A failure while reading or applying the stored size is logged, and the dialog keeps
          // whatever size it has; the client size is still reported below.
          Logging.LogException(ex);
        }

        // get the client rect
        Rectangle clientRect = new Rectangle();

        // The hosted control is told the client size that resulted from the resizing before it is
        // positioned.
        NativeOSCalls.GetClientRect(mOpenDialogHandle, ref clientRect);
        Size newSize = new Size(clientRect.Width, clientRect.Height);
        mSourceControl.OnResized(newSize);
        mLoaded = true;
      }
      else
      {

        NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr)1, 0, 0, 500, 400, UFLAGSSIZEEX);
        NativeOSCalls.SetWindowPos(mOpenDialogHandle, (IntPtr)(-1), 0, 0, 0, 0, UFLAGSZORDER);

      }

      // These cached rectangles decide where the control is placed. Example: a client width of 900
      // and a control width of 250 put a right-docked control at x 650; StartLocation values not
      // listed below leave Location unchanged.
      NativeOSCalls.GetClientRect(mOpenDialogHandle, ref mOpenDialogClientRect);
      NativeOSCalls.GetWindowRect(mOpenDialogHandle, ref mOpenDialogWindowRect);

      // Enumeration runs after the resizing, so the WINDOWINFO stored for each control reflects
      // the new layout.
      PopulateWindowsHandlers();

      // Set the location of the source control depending on the StartLocation option
      switch (mSourceControl.StartLocation)
      {
        case AddonWindowLocation.Right:
          {
            mSourceControl.Location = new Point(mOpenDialogClientRect.Width - mSourceControl.Width, 0);
            break;
          }
        case AddonWindowLocation.Bottom:
          {
            mSourceControl.Location = new Point(0, mOpenDialogClientRect.Height - mSourceControl.Height);
            break;
          }

        case AddonWindowLocation.None:
          mSourceControl.Location = new Point(0, 0);
          break;
      }

      // Making the dialog the control's parent keeps the control inside its client area, so the
      // Location set above is relative to the dialog.
      NativeOSCalls.SetParent(mSourceControl.Handle, mOpenDialogHandle);
      NativeOSCalls.SetWindowPos(mSourceControl.Handle, (IntPtr)1, 0, 0, 0, 0, UFLAGSZORDER);

    }

    #endregion

    protected override void WndProc(ref Message m)
    {
      // Cleared for messages that are fully handled here, so the default procedure never sees
      // them.
      bool useBaseClass = true;
      switch (m.Msg)
      {
        case 0x24:
          {
            // lParam is read as MINMAXINFO and written back with a larger minimum track size.
            // Example: a right-docked control with a minimum width of 200 gives at least 775 by
            // 410.
            QUARORIO.Win32.MINMAXINFO mmi = (QUARORIO.Win32.MINMAXINFO)Marshal.PtrToStructure(m.LParam,
                                                              typeof(QUARORIO.Win32.MINMAXINFO));
            switch (mSourceControl.StartLocation)
            {
              case AddonWindowLocation.Right:
                mmi.ptMinTrackSize.x = OPEN_FILE_DIALOG_MIN_X + mSourceControl.MinimumSize.Width;
                mmi.ptMinTrackSize.y = OPEN_FILE_DIALOG_MIN_Y;
                break;

              case AddonWindowLocation.Bottom:
                mmi.ptMinTrackSize.x = OPEN_FILE_DIALOG_MIN_X;
                mmi.ptMinTrackSize.y = OPEN_FILE_DIALOG_MIN_Y + mSourceControl.MinimumSize.Height;
                break;

              case AddonWindowLocation.None:
                mmi.ptMinTrackSize.x = OPEN_FILE_DIALOG_MIN_X;
                mmi.ptMinTrackSize.y = OPEN_FILE_DIALOG_MIN_Y;
                break;
            }

            Marshal.StructureToPtr(mmi, m.LParam, true);
            // Answered here with 0 and not forwarded to the default procedure.
            m.Result = new IntPtr(0);
            useBaseClass = false;
          }
          break;

        case 0x0018: //Shown
          {
            // Together with WM_PAINT, this starts InitControls once, whichever of the two messages
            // comes first.
            if (!mInitializated)
            {
              InitControls();
            }

            break;
          }

        case 0x0214: /* WM_SIZING */
          {
            // Keeps the control stretched along the edge it sits on. A right-docked control
            // follows the client height, a bottom-docked one follows the client width, and with
            // None it takes the whole client size. SetWindowPos is called only when the size
            // actually differs.
            switch (mSourceControl.StartLocation)
            {
              case AddonWindowLocation.Right:
                Rectangle wClientRect = new Rectangle();

                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRect);

                if (wClientRect.Height != mSourceControl.Height)
                {
                  NativeOSCalls.SetWindowPos(
                    mSourceControl.Handle,
                    new IntPtr(1),
                    0,
                    0,
                    mSourceControl.Width,
                    wClientRect.Height,
                    UFLAGSSIZEEX);
                }

                break;
              case AddonWindowLocation.Bottom:
                Rectangle wClientRectBottom = new Rectangle();

                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRectBottom);

                if (wClientRectBottom.Width != mSourceControl.Width)
                {
                  NativeOSCalls.SetWindowPos(
                    mSourceControl.Handle,
                    new IntPtr(1),
                    0,
                    0,
                    wClientRectBottom.Width,
                    mSourceControl.Height,
                    UFLAGSSIZEEX);
                }

                break;
              case AddonWindowLocation.None:
                Rectangle wClientRectNone = new Rectangle();

                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRectNone);

                if (wClientRectNone.Width != mSourceControl.Width || wClientRectNone.Height != mSourceControl.Height)
                {
                  NativeOSCalls.SetWindowPos(
                    mSourceControl.Handle,
                    new IntPtr(1),
                    0,
                    0,
                    wClientRectNone.Width,
                    wClientRectNone.Height,
                    UFLAGSSIZEEX);
                }
                break;
            }

            break;
          }

        case 0x0046:
          // Only before InitControls and while not closing: the first size change grows the dialog
          // by the control's width or height to make room for it.
          if (!mIsClosing && !mInitializated)
          {
            QUARORIO.Win32.WINDOWPOS wp = (QUARORIO.Win32.WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(QUARORIO.Win32.WINDOWPOS));
            if (mSourceControl.StartLocation == AddonWindowLocation.Right)
            {
              // Skipped when flags are 0 or include bit 0x1. Example: a cx of 600 with a control
              // 250 wide becomes 850, written back into lParam before the default procedure runs.
              if ((wp.flags != 0) && (((int)wp.flags & 0x1) != 0x1))
              {
                mOriginalSize = new Size(wp.cx, wp.cy);
                wp.cx = wp.cx + mSourceControl.Width;
                Marshal.StructureToPtr(wp, m.LParam, true);
                Rectangle wClientRect = new Rectangle();

                //The Height has to be set for the first time, and to draw the Title correctly
                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRect);

                mSourceControl.Height = wClientRect.Height;
              }
            }
            if (mSourceControl.StartLocation == AddonWindowLocation.Bottom)
            {
              if ((wp.flags != 0) && (((int)wp.flags & 0x1) != 0x1))
              {
                mOriginalSize = new Size(wp.cx, wp.cy);
                wp.cy = wp.cy + mSourceControl.Height;
                Marshal.StructureToPtr(wp, m.LParam, true);
                Rectangle wClientRectBottom = new Rectangle();

                // The width has to be set for the first time, and to draw the Title correctly
                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRectBottom);

                mSourceControl.Width = wClientRectBottom.Width;
              }
            }
          }
          break;

        case 0x282:
          {
            // With wParam 1 the dialog is treated as closing. The hosted control is told, and the
            // current client size is saved under the same keys that InitControls reads back.
            if (m.WParam == new IntPtr(1))
            {
              mIsClosing = true;
              mSourceControl.OnClosingDialog();

              try
              {
                QUARORIO.CP.ExportJobDialogPersistenceData wPersistanceData = new ExportJobDialogPersistenceData();

                Rectangle wClientRect = new Rectangle();

                NativeOSCalls.GetClientRect(mOpenDialogHandle, ref wClientRect);

                int dialogWidth = wClientRect.Width;
                int dialogHeight = wClientRect.Height;

                wPersistanceData.AddJobExportDialoPersistenceData("WindowWidth", dialogWidth.ToString());
                wPersistanceData.AddJobExportDialoPersistenceData("WindowHeight", dialogHeight.ToString());

                _exportJobDialogPersistence = ExportJobDialogPersistence.Instance;

                if (_exportJobDialogPersistence != null)
                {
                  _exportJobDialogPersistence.StoreJobExportDialogPersistenceDataToConfigurationFile(wPersistanceData);
                }
              }
              catch (Exception ex)
              {
                // Storage errors are logged, and the message still goes to the default procedure.
                Logging.LogException(ex);
              }
            }
            break;
          }
        case 0x05: /* WM_SIZE */
          {
            // Every resize reports the new client size to the control, and the message is still
            // forwarded.
            if (mSourceControl != null)
            {
              Rectangle clientRect = new Rectangle();
              NativeOSCalls.GetClientRect(mOpenDialogHandle, ref clientRect);
              Size newSize = new Size(clientRect.Width, clientRect.Height);
              mSourceControl.OnResized(newSize);

            }
            break;
          }

        case 0x00A3: /* WM_NCLBUTTONDBLCLK */
          {
            // Double-clicks on the caption, the system menu icon or any border or corner are
            // swallowed, so the default handling of those double-clicks does not run.
            if (m.WParam == (IntPtr)HTSYSMENU ||
                m.WParam == (IntPtr)HTCAPTION ||
                m.WParam == (IntPtr)HTRIGHT ||
                m.WParam == (IntPtr)HTLEFT ||
                m.WParam == (IntPtr)HTBOTTOM ||
                m.WParam == (IntPtr)HTTOP ||
                m.WParam == (IntPtr)HTBOTTOMLEFT ||
                m.WParam == (IntPtr)HTBOTTOMRIGHT ||
                m.WParam == (IntPtr)HTTOPLEFT ||
                m.WParam == (IntPtr)HTTOPRIGHT)
            {
              useBaseClass = false;
            }
            break;
          }
        case 0x00A1:
          // A press on the system menu icon is swallowed.
          if (m.WParam == (IntPtr)HTSYSMENU)
          {
            useBaseClass = false;
          }
          break;
        case 0x00A4:
          // These presses on the system menu icon, caption or close box are swallowed.
          if (m.WParam == (IntPtr)HTSYSMENU ||
            m.WParam == (IntPtr)HTCAPTION ||
            m.WParam == (IntPtr)HTCLOSE)
            useBaseClass = false;
          break;

        case 0x112:
          {
            // Only this system command is handled; all others pass through.
            if (m.WParam == (IntPtr)0xF180)
            {
              // Help
              QuarorioRipHelp.Instance.ShowContextHelp(mSourceControl, mSourceControl.ContextHelpId);
              useBaseClass = false;
            }

            break;
          }
        case 0x0053:
          {
            // WM_HELP
            QuarorioRipHelp.Instance.ShowContextHelp(mSourceControl, mSourceControl.ContextHelpId);
            useBaseClass = false;
            break;
          }
        case 0x0F: /* WM_PAINT */
          {
            // Paint is also an entry point for the one-time InitControls.
            if (!mInitializated)
            {
              InitControls();
            }
            break;
          }
      }

      // Message 0x0006 is never forwarded, whatever useBaseClass says; all other messages go to
      // the default procedure unless a case cleared the flag.
      if (m.Msg != 0x0006)
      {
        if (useBaseClass)
        { 
            base.WndProc(ref m);
        }
      }

    }

  }
}
