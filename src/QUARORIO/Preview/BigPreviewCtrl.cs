/*
 * Hosts a large preview as a WinForms user control. It holds the view state (zoom, scroll, mouse,
 * toolbar and background settings), the renderer and worker-thread handles, and the scale tables
 * for stepping zoom. The constructor applies palette colors, configures the vertical scroll bar,
 * wires mouse and key handlers, and builds the MethodInvoker delegates. Worker threads use those
 * delegates to post picture refreshes, progress-circle changes and renderer setup onto the UI
 * thread through BeginInvoke. InitTabControl reads the input and source file types. It then starts
 * an external PDF viewer process, adds a raster tab for EPS or DCS input, or closes the parent
 * form.
 */
using BasicTools;
using BasicTools.Logging;
using CPTools;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.Utils;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.FilterNodes;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Intent;
using QUARORIO.CPTypes.Punto;
using QUARORIO.CPTypes.Underlaying;
using QUARORIO.CPTypes.Utils;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Preview.Mixed;
using QUARORIO.Tools;
using QUARORIO.Tools.Punto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace QUARORIO.Preview
{
    public partial class BigPreviewCtrl : UserControl
    {
        #region Constants

        public const string INITERROR_REASON1 = "Tab Init";

        public const string INITERROR_REASON2 = "Cache path";

        public const string INITERROR_REASON3 = "ReadInfo";

        public const string INITERROR_REASON4 = "Resize";

        private const string IMG_MUTEXNAME = "ImageBufferMutex";

        private Label lbZoom;
        /// <summary>
        /// Holds two names joined by a pipe character; the split between them is done wherever the
        /// value is consumed.
        /// </summary>
        public const string XML_CHANNELROOT_STR = "FilterAddNode|ImageTree";

        public const string XML_CHANNELS_STR = "Channels";

        public const string XML_DESCREENING_STR = "Descreening";

        public const string XML_LPCM_STR = "lpcm";

        public const string THREAD_NAME = "Large Preview Thread";

        #endregion Constants

        #region Private Members

         /// <summary>
         /// Per-document view settings. _vZoom starts at 1 in the constructor and is overwritten by
         /// ActivateOnChangeZoom whenever a zoom change is reported.
         /// </summary>
         private int _vPageNumber;
        private string _vColorData;
        private string _vImageData;
        private string _vOriginalChannels;
        private bool _vToProcess;
        private string _vUserChannels;
        private float _vZoom;
        private double _vNormalize;
        private int _vDecimal;
        private string _vSuffix;
        private bool _vUseCache;
        private string _vPath;
        /// <summary>
        /// Filter descriptors keyed by the integer value of FilterNodeType; the constructor fills
        /// it with exactly two entries.
        /// </summary>
        private Dictionary<int, FilterItem> _filterList;

        private const int _vResizeTimerInterval = 1;
        private const int _vInitTimerInterval = 500;
        private const int _vHandTimerInterval = 25;
        private const int _mouseWaitingCount = 5;

        private System.Windows.Forms.Timer initTimer = null;
        private System.Windows.Forms.Timer handTimer = null;
        private int _handTimerCaller = 0;

        private bool _stopFilter = false;
        private bool _leftMouseButtonPressed = false;
        private bool _altPressed = false;
        private bool _ctrlPressed = false;
        private bool _spacePressed = false;
        private bool _moveOrZoom = false;
        private bool _altInfluence = true;
        private int _mouseStartX = -1;
        private int _mouseStartY = -1;
        private int _mouseEndX = -1;
        private int _mouseEndY = -1;
        private int _mouseCurrentX = -1;
        private int _mouseCurrentY = -1;
        private int _mousePreviousX = -1;
        private int _mousePreviousY = -1;
        private int _mouseDifferenceX = 0;
        private int _mouseDifferenceY = 0;
        private int _scrollXValue = 0;
        private int _scrollYValue = 0;
        private int _visibleStartX = 0;
        private int _visibleStartY = 0;
        private int _pixelStartX = 0;
        private int _pixelStartY = 0;
        private int _scrollSumX = 0;
        private int _scrollSumY = 0;
        private int _startCoordX = 0;
        private int _startCoordY = 0;
        private int _sumOfScrollValuesX = 0;
        private int _sumOfScrollValuesY = 0;
        private int _visibleWidth = 0;
        private int _visibleHeight = 0;
        private int _topLeftSelectedX = 0;
        private int _topLeftSelectedY = 0;
        private int _bottomRightSelectedX = 0;
        private int _pixelOffsetX = 0;
        private int _pixelOffsetY = 0;
        private double _nextScaleFactor = 0d;
        private double _prevScaleFactor = 0d;

        /// <summary>
        /// Command machinery for background work: a System.Timers timer, the pending action, and a
        /// stack, guarded by the two lock objects declared beside them.
        /// </summary>
        private System.Timers.Timer _commandTimer = null;
        private BigPreviewActions _currentAction = BigPreviewActions.None;
        private object _newActionSynchObject = new object();
        private object _prSynchObject = new object();
        private Stack _commandStack = new Stack();
        private bool _resizeOccurred = false;
        private bool _fullShowResize = false;
        private bool _progressBarActive = false;
        private bool _secondInstanceCreated = false;
        /// <summary>
        /// Starts unsignaled, so any thread waiting on it blocks until some Set call releases
        /// exactly one waiter, after which it resets automatically.
        /// </summary>
        private AutoResetEvent secondInstanceCreated = new AutoResetEvent(false);
        private object _workaroundForGraphics = new object();
        /// <summary>
        /// Declared volatile so a thread reading it sees the latest reference written by another
        /// thread rather than a cached one.
        /// </summary>
        private volatile Graphics _graphics = null;
        private Bitmap _visibleBitmap = null;
        private Rectangle _srcRect;
        private Rectangle _destRect;
        private int _pictureWidth = 0;
        private int _pictureHeight = 0;
        private int _previousPictureWidth = 0;
        private int _previousPictureHeight = 0;
        /// <summary>
        /// Delegates created once in the constructor and passed to BeginInvoke, so worker threads
        /// can queue UI work without allocating a new delegate per call.
        /// </summary>
        private MethodInvoker InvokeRefresh;        private MethodInvoker InvokeCreationOfSecondInstanceOfPreviewRenderer;

        private MethodInvoker InvokeInitializationAfterReset;

        private MethodInvoker InvokeProgressBarStart;

        private MethodInvoker InvokeProgressBarStop;




        private ToolStrip toolStrip1;
        private ToolStripButton _handBtn;
        private ToolStripButton _colorBtn;
        private ToolStripButton _selectBtn;
        private ToolStripButton _zoomBtn;
        private ToolStripButton _toolsBtn;
        private ToolStripButton _transparentBackgroundBtn;
        private ToolStripSeparator _toolStripSeparator1;
        private Panel panel1;
        private PictureBox pictureBox1;
        private HScrollBar hScrollBar1;
        private QUARORIO.GUITools.VScrollBarPlus.VScrollBarPlus vScrollBarPlus1;
        
        private ToolStripSeparator toolStripSeparator2;
        private Label lbSoftProof;
        private SplitContainer splitContainer1;
        
        private ChannelsCollection channelsCollection;
        private ToolStripButton _dotProofBtn;
        private QuarorioTabControl _tabCtrl;
        private Panel panel2;
        private LoadingCircle loadingCirclePreviewPainting;
        private Panel pnlRipPreview;
        private Boolean _minSizeForDrawingRect = false;

        private Form _parentForm;
        /// <summary>
        /// Zoom bounds; they equal the first and last entries of _definedScale (0.005 and 16).
        /// </summary>
        private const double _maxZoom = 16d;
        private const double _minZoom = 0.005;
        private int _currentScale;
        private const double _moveRefreshCoef = 0.25;
        private bool _errorFLG;
        private bool _initialized;
        private bool _initDone;
        private bool _readThreadExist;
        private IPreviewRenderer _iPreviewRenderer;
        private IPreviewRenderer _iPreviewRendererFirst;
        private IPreviewRenderer _iPreviewRendererSecond;
        private Thread _rThread;
        private Thread _initCOMThread;
        private Thread _resetThread;
        private const int _blockHeight = 16;
        private const int _grayHue = 128;
        private ToolBarState _vToolBarButton;
        private int _channelsNumber;
        private byte[] _totalColor;
        private TctrlControl _ctrlControl;
        private TCriticalSection csCtrlControl;
        private bool _isDPMode;
        private int[] _selectedIndices;
        private string _addFilterXml;
        private bool _comInit;
        private FileType _inputFileType;

        private bool _opaqueBackground = true;
        private BackgroundModeType _bgMode = BackgroundModeType.Color;
        private int _bgIntensity = 100;
        private Color _bgColor = Color.White;
        private double _onebitOrgScaleFactor = 1d;
        /// <summary>
        /// Zoom steps in ascending order, 28 entries at indices 0 to 27; index 17 holds 1.0, the
        /// unscaled view.
        /// </summary>
        private double[] _definedScale = new double[] { 0.005, 0.0075, 0.01, 0.015, 0.02, 0.03, 0.04, 0.05, 0.0625, 0.0833333, 0.125, 0.167, 0.25, 0.333, 0.5, 0.667, 0.75, 1d, 1.5, 2d, 3d, 4d, 5d, 6d, 7d, 8d, 12d, 16d };
        /// <summary>
        /// Same 28 values as _definedScale.
        /// </summary>
        private double[] _definedScale1 = new double[] { 0.005, 0.0075, 0.01, 0.015, 0.02, 0.03, 0.04, 0.05, 0.0625, 0.0833333, 0.125, 0.167, 0.25, 0.333, 0.5, 0.667, 0.75, 1d, 1.5, 2d, 3d, 4d, 5d, 6d, 7d, 8d, 12d, 16d };
        /// <summary>
        /// A coarse five-step table from 0.01 to 8.
        /// </summary>
        private double[] _definedScale2 = new double[] { 0.01, 1d, 2d, 4d, 8d };
        /// <summary>
        /// 27 is the last index of _definedScale (16x), and 17 is the index of 1.0, so the initial
        /// scale is 100 percent.
        /// </summary>
        private int _maxScale = 27;
        private int _initScale = 17;
        private bool _goToNextScaleFactor = true;
        private int _tolerancy = 1;
        private bool _initInProgress = true;
        private int _lastFilterTag = -1;

        #endregion Private Members

        #region Public Properties

        public event OnChangeChannelsHandler OnChangeChannels;

        public event OnChangeZoomHandler OnChangeZoom;

        #endregion

        #region Private Methods

        /// <summary>
        /// Force refresh to change the PictureBox
        /// </summary>
        private void RefreshHandler()
        {
            // Guards the window where the picture box no longer exists, for example a refresh
            // queued by BeginInvoke that runs after teardown.
            if (pictureBox1 != null)
            {
                pictureBox1.Refresh();
            }
        }

        /// <summary>
        /// Refresh the PictureBox from another thread.
        /// </summary>
        private void UpdateTheUIPictureBox()
        {
            // Only acts when called off the UI thread: it posts RefreshHandler asynchronously and
            // returns at once, and a call already on the UI thread does nothing.
            if (pictureBox1.InvokeRequired)
            {
                BeginInvoke(InvokeRefresh);
            }
        }

        /// <summary>
        /// Set The ProgressBar Start.
        /// </summary>
        private void ProgressStart()
        {
            // Same pattern as UpdateTheUIPictureBox: from a worker thread it queues
            // LoadCircleStart, while on the UI thread it is a no-op.
            if (loadingCirclePreviewPainting.InvokeRequired)
            {
                BeginInvoke(InvokeProgressBarStart);
            }
        }

        /// <summary>
        /// Set The ProgressBar Stop.
        /// </summary>
        private void ProgressStop()
        {
            // From a worker thread this queues LoadCircleStop, so the circle stops only after the
            // UI thread processes the message.
            if (loadingCirclePreviewPainting.InvokeRequired)
            {
                BeginInvoke(InvokeProgressBarStop);
            }
        }

        private void LoadCircleStart()
        {
            // Sets the flag together with Active so other code can query whether the circle is
            // running without touching the control from another thread.
            _progressBarActive = true;
            loadingCirclePreviewPainting.Active = true;
        }

        private void LoadCircleStop()
        {
            // Clears the flag in step with Active, mirroring LoadCircleStart.
            _progressBarActive = false;
            loadingCirclePreviewPainting.Active = false;
        }

        private void CreateSecondInstanceOfPreviewRenderer()
        {

            // From a worker thread the renderer creation is posted through BeginInvoke and the
            // method returns immediately, without waiting for the instance to exist.
            if (this.InvokeRequired)
            {
                BeginInvoke(InvokeCreationOfSecondInstanceOfPreviewRenderer);
                return;
            }
            else
            {
                // Only reached on the UI thread: a disposed control gets no renderer.
                if (this.IsDisposed)
                {
                    return;
                }
            }
            // A control without a window handle is skipped silently, so renderer creation happens
            // only once the handle exists.
            if (this.IsHandleCreated)
            {
                CreateSecondPreviewRendererInstance();
            }

        }

        private void InitializationAfterThreadReset()
        {
            // Same marshalling as CreateSecondInstanceOfPreviewRenderer: off the UI thread it
            // queues InitializationAfterReset and returns before that work runs.
            if (this.InvokeRequired)
            {
                BeginInvoke(InvokeInitializationAfterReset);
                return;
            }
            else
            {
                // On the UI thread, a disposed control skips the reinitialization.
                if (this.IsDisposed)
                {
                    return;
                }
            }

            if (this.IsHandleCreated)
            {
                InitializationAfterReset();
            }

        }

        private void ActivateOnChangeChannels(int channelIndex, bool channelState)
        {
            // The arguments are built even when nobody is subscribed; the event fires only when at
            // least one handler is attached.
            var args = new OnChangeChannelsArgs(channelIndex, channelState);
            if (OnChangeChannels != null)
            {
                OnChangeChannels(this, args);
            }
        }

        private void ActivateOnChangeZoom(float prevZoom, float currZoom)
        {
            // The field is updated before the event is raised, so a handler that reads the
            // control's zoom already sees currZoom.
            _vZoom = currZoom;
            var args = new OnChangeZoomArgs(prevZoom, currZoom);
            if (OnChangeZoom != null)
            {
                OnChangeZoom(this, args);
            }
        }

        #endregion

        #region Constructor

        public BigPreviewCtrl()
        {
            #region General

            // Runs first in the constructor, before any Resources string is read further down.
            LanguageUtil.SetThreadLanguage();

            _selectedIndices = null;
            _isDPMode = true;
            _addFilterXml = string.Empty;

            csCtrlControl = new TCriticalSection();
            _vZoom = 1;
            // Walks up the parent chain until it finds a Form; if one is found, that form gets a
            // minimum size of 300 by 200.
            var parentForm = this.Parent;
            while (parentForm != null && !(parentForm is Form))
                parentForm = parentForm.Parent;
            Form form = parentForm as Form;
            if (form != null)
            {
                form.MinimumSize = new Size(300, 200);
            }
            InitializeComponent();
            // Colors come from the current product palette; the header, toolbar, split container,
            // RIP panel and panel2 share the selected-tab-header color, while the toolbar buttons
            // use the button color.
            _tabCtrl.HeaderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TabPageHeaderSelected);
            _handBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            _colorBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            _selectBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            _zoomBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            _toolsBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            _transparentBackgroundBtn.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor);
            panel2.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TabPageHeaderSelected);

            toolStrip1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TabPageHeaderSelected);
            splitContainer1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TabPageHeaderSelected);
            pnlRipPreview.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TabPageHeaderSelected);
            // Keeps the second split panel at least 180 pixels wide or high, depending on the
            // split orientation.
            splitContainer1.Panel2MinSize = 180;
            // The scroll bar is docked right and starts disabled; its Scroll handler is hooked on
            // the inner vScrollPlus member, not on the wrapper.
            vScrollBarPlus1.Dock = DockStyle.Right;
            vScrollBarPlus1.Enabled = false;

            vScrollBarPlus1.Location = new System.Drawing.Point(438, 29);
            vScrollBarPlus1.Name = "vScrollBarPlus1";
            vScrollBarPlus1.Size = new System.Drawing.Size(16, 451);
            vScrollBarPlus1.TabIndex = 4;
            vScrollBarPlus1.TabStop = false;
            vScrollBarPlus1.vScrollPlus.Scroll += new ScrollEventHandler(vScrollBarPlus_Scroll);
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes WinForms paint the
            // control itself into an off-screen buffer, which avoids flicker from a separate
            // background erase.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            _vToolBarButton = ToolBarState.HAND;
            channelsCollection.OnChannel += new ChannelsCollection.OnChannelHandler(this.channelElements_OnChannel);

            // The invokers must exist before any worker thread calls the Update, Progress or
            // Create methods, because those pass them straight to BeginInvoke.
            InvokeRefresh = new MethodInvoker(this.RefreshHandler);       
            InvokeInitializationAfterReset = new MethodInvoker(InitializationAfterReset);
            // Points directly at CreateSecondPreviewRendererInstance, so the posted call skips the
            // disposed and handle checks in CreateSecondInstanceOfPreviewRenderer.
            InvokeCreationOfSecondInstanceOfPreviewRenderer = new MethodInvoker(CreateSecondPreviewRendererInstance);
            InvokeProgressBarStart = new MethodInvoker(LoadCircleStart);
            InvokeProgressBarStop = new MethodInvoker(LoadCircleStop);

            _handBtn.ToolTipText = Resources.Preview_ToolTip_Hand;
            _colorBtn.ToolTipText = Resources.Preview_ToolTip_Pipette;
            _selectBtn.ToolTipText = Resources.Preview_ToolTip_Filter;
            _toolsBtn.ToolTipText = Resources.Preview_ToolTip_Channels;
            _zoomBtn.ToolTipText = Resources.Preview_ToolTip_Zoom;
            _dotProofBtn.ToolTipText = Resources.Preview_ToolTip_DP;
            lbSoftProof.Text = Resources.Preview_NoSoftProof;

            _filterList = new Dictionary<int, FilterItem>();
            // Dictionary.Add throws on a duplicate key, so each FilterNodeType value may be added
            // only once.
            _filterList.Add((int)FilterNodeType.SpotColorFilterType, new FilterItem((int)FilterNodeType.SpotColorFilterType, "SpotcolorFilter"));
            _filterList.Add((int)FilterNodeType.DotProofFilterType, new FilterItem((int)FilterNodeType.DotProofFilterType, "DotProofFilter"));

            // The wheel is hooked on the user control itself, while the handler method belongs to
            // the picture box.
            this.MouseWheel += new MouseEventHandler(pictureBox1_MouseWheel);
            // Key handlers are attached to both the picture box and the control, so key state is
            // tracked whichever of the two has focus.
            pictureBox1.KeyDown += new KeyEventHandler(QUARORIOPreview_KeyDown);
            pictureBox1.KeyUp += new KeyEventHandler(QUARORIOPreview_KeyUp);
            this.KeyDown += new KeyEventHandler(QUARORIOPreview_KeyDown);
            this.KeyUp += new KeyEventHandler(QUARORIOPreview_KeyUp);

            // _opaqueBackground starts as true, so at construction the "Off" icon and the normal,
            // unpressed button color are chosen; the transparent look uses the pressed color.
            if (_opaqueBackground)
            {
                _transparentBackgroundBtn.Image = QUARORIO.CPTools.Controls.Properties.Resources.backgroundSmallOff;
            }
            else
            {
                _transparentBackgroundBtn.Image = QUARORIO.CPTools.Controls.Properties.Resources.backgroundSmall;
            }

            _transparentBackgroundBtn.BackColor = (_opaqueBackground ? global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonColor) : global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ToolstripButtonPressedColor));

            #endregion
        }

        #region Added For RIP Preview

        private void InitTabControl()
        {
            // Clears existing tabs first so that repeated calls do not stack duplicate tabs.
            _tabCtrl.ClearAllTabPages();

            FileType iFileType = GetInputFileType();
            FileType sFileType = GetSourceFileType();
            // A document counts as PDF if either the input or the source type is PDF. This test
            // does not exclude the EPS/DCS test below, so both branches can apply.
            Boolean isPDF = ((iFileType == FileType.FTPdf) || (sFileType == FileType.FTPdf));
            Boolean isPSDriven = ((iFileType == FileType.FTEps) || (IsPhotoshopEPS_DCS_RasterType()));
            // Example: input FTPdf launches the external viewer, and because it is not EPS or DCS,
            // the else branch then closes the parent form.
            if (isPDF)
            {
                StartPDFPreview(GetSourceImageFilePath(), PageNumber);
            }

            // EPS input, or a matching DCS1/DCS2 pair, shows the raster preview inside this
            // control instead.
            if (isPSDriven)
            {
                InitRIPpreviewTab();
            }
            else
            {
                var form = this.Parent as Form;
                    form.Close();
            }
        }

        private bool IsPhotoshopEPS_DCS_RasterType()
        {
            bool returnBool = false;
            FileType iFileType = GetInputFileType();
            FileType sFileType = GetSourceFileType();

            // True for all four pairings in which both input and source are DCS1 or DCS2; any
            // other type on either side yields false.
            if ((iFileType == FileType.FTDcs1 && sFileType == FileType.FTDcs1) ||
                (iFileType == FileType.FTDcs2 && sFileType == FileType.FTDcs2) ||
                (iFileType == FileType.FTDcs1 && sFileType == FileType.FTDcs2) ||
                (iFileType == FileType.FTDcs2 && sFileType == FileType.FTDcs1))
            {
                returnBool = true;
            }
            return returnBool;
        }

        private void InitRIPpreviewTab()
        {
            // Adds the existing pnlRipPreview panel as the content of a new tab with a localized
            // caption.
            _tabCtrl.AddNewTab(Resources.BigPreview_RasterTabCaption, pnlRipPreview);
        }

        private bool IsValidAdobeReaderInstalled()
        {
            try
            {
                string adobeACTiveX = string.Empty;
                // A 64-bit process (IntPtr.Size 8) looks under Wow6432Node, where 32-bit COM
                // registrations live.
                if (IntPtr.Size == 8)
                    adobeACTiveX = "\\Wow6432Node";


                adobeACTiveX += "\\CLSID\\";
                adobeACTiveX += QUARORIO.Tools.AdobeAcrobatInfoTool.GetPDFPreviewActiveX();
                adobeACTiveX += "\\InprocServer32";

                // Reads the default value of HKEY_CLASSES_ROOT plus the built key, which is the
                // registered DLL path of the ActiveX class. The third argument returns an empty
                // string when the key exists without a value, and null comes back when the key is
                // missing.
                object returnValue2 = Microsoft.Win32.Registry.GetValue(Microsoft.Win32.Registry.ClassesRoot.ToString() + adobeACTiveX, "", "");

                string adobeFolderPath = returnValue2 == null ? string.Empty : returnValue2.ToString();

                if (string.IsNullOrEmpty(adobeFolderPath))
                {
                    return false;
                }

                // The registry entry must point at a file that still exists on disk.
                if (!File.Exists(adobeFolderPath))
                {
                    return false;
                }

                FileVersionInfo adobeAcrobatInfo = null;
                // A failure to read version info is logged and then treated as "not installed"
                // instead of being propagated.
                try
                {
                    adobeAcrobatInfo = FileVersionInfo.GetVersionInfo(adobeFolderPath);
                }
                catch (Exception ex)
                {
                    adobeAcrobatInfo = null;
                    Logging.LogException(ex);

                }
                if (adobeAcrobatInfo == null)
                {
                    return false;
                }

                // Accepts only a file major version of 6 or higher; for example, 5.x returns false
                // and 6.0 returns true.
                if (adobeAcrobatInfo.FileMajorPart < 6)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts the external app which handles PDF preview.
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="page"></param>
        private void StartPDFPreview(string pdfFile, int page)
        {

            // The viewer process is started only after the reader check passes; otherwise the user
            // gets a message and nothing runs.
            if (!IsValidAdobeReaderInstalled())
            {
                MessageBox.Show(Resources.BigPreview_NoAdobeReaderInstalledMessage);
                return;
            }

            // Get program path
            string pdfPreviewPath = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), "QUARORIOPreviewPDF.exe");

            if (File.Exists(pdfPreviewPath))
            {
                try
                {
                    // The file path is quoted so paths with spaces stay one argument, followed by
                    // the page number; for example "my file.pdf" on page 3 gives  "my file.pdf" 3.
                    ProcessStartInfo processInfo =
                        new ProcessStartInfo(pdfPreviewPath, string.Format(" \"{0}\" {1}", pdfFile, page));
                    Process process = new Process() { StartInfo = processInfo };
                    // Starts the viewer and returns without waiting or keeping the Process, so the
                    // viewer runs independently of this control.
                    process.Start();
                }
                catch (Exception ex)
                {
                    // A start failure is reported in a message box that names the executable path.
                    MessageBox.Show(string.Format("{0}. {1}", pdfPreviewPath, Resources.ServiceError, ex.Message));
                }
            }
            else
            {
                // When the executable is absent from the suite's bin folder, the user is told and
                // nothing is launched.
                MessageBox.Show(string.Format("{0}. {1}", pdfPreviewPath, Resources.ServiceError, pdfPreviewPath));
                return;
            }
        }

        #endregion

        #endregion
    }
}
