using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management; // for OS check
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text; // for StringBuilder in CheckCPU()
using System.Windows.Forms;
using System.Xml.Serialization;


using BasicTools.Help;
using CPTools.Controller.LogsProcessing;
using BasicTools.Version;
using QUARORIO;
using QUARORIO.CPTypes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.ControlUtilties;

namespace quarorio.AboutDlg
{
	/// <summary>
	/// Passes itself as the IVersionCheckerInfo to the ModuleVersionChecker it creates. Callers
	/// should set Caption and CpuCapabilities before calling StartModuleCheck: the caption goes
	/// into the version label, and CheckCPU reads the capabilities object without a null check.
	/// </summary>
	public class QUARORIOAboutBoxDlg : System.Windows.Forms.Form, IVersionCheckerInfo
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView m_listView;

		private System.Windows.Forms.Label _ProductVersionLabel;
		/// <summary>
		/// Holds the directory of the executing assembly, including its trailing separator, so a
		/// file name can be appended directly.
		/// </summary>
		private string			_sInstDirPath;

		private System.Windows.Forms.ImageList _imageListSmall;
		private System.Windows.Forms.ImageList _imageListLarge;

		private string	_sCaption;

		private string _sDbVersion		= DEFAULT_VERSION_STR;
		private string _sDbPath			= string.Empty;

		private System.Windows.Forms.Label _InfoLabel;
		private System.Windows.Forms.Label _VersionDateLabel;
		private ModuleVersionChecker				_moduleVersionChecker	= null;
		/// <summary>
		/// Export lists that shadow the rows in the two list views. PrepareSerializationObject
		/// clears them, and FinishSerializationPreparing copies them into
		/// VersionInformation.Instance.
		/// </summary>
		private List<Modul>									_modules				= null;
		private List<Tool>									_tools					= null;

		/// <summary>
		/// Built once in the constructor for the VersionInformation type and reused on every
		/// export.
		/// </summary>
		private XmlSerializer _serializer;
		private Button button_OK;
		private Label _CopyrightLabel;
		private Label _IndJpegGrpLabel;
		private PictureBox _ProductLogoPictureBox;
		private TabControl _AboutTabControl;
		private TabPage _ProductInfoTabPage;
		private TabPage _AcknowledgementsTabPage;
		private Label _TradeMarkLabel;

		private const string COPYRIGHT_FILE = "Copyright Notices and Acknowledgements.htm";
		private const string DEFAULT_VERSION_STR = "0.0.0.0";
		private const char SPACE = ' ';
		/// <summary>
		/// Name of the acknowledgements file, relative to the application startup folder; assigning
		/// AcknFile replaces it and builds the browser.
		/// </summary>
		private string			_acknFile	= COPYRIGHT_FILE;

        private const string EULA_FOLDER = "Eula";
        private const string EULA_FILE_PREFIX = "EULA - v7";
        private string _eulaFolder = EULA_FOLDER;
        /// <summary>
        /// Base name of the EULA file; SetupEulaText adds a language suffix such as "_DE.rtf" or
        /// the "_ALL.rtf" fallback.
        /// </summary>
        private string _eulaFile = EULA_FILE_PREFIX;
        private TabPage _environment;
        private ListView _environmentListView;
        private TabPage _aboutHP;
		private Button btnExport;
		private TableLayoutPanel tlpButtons;
        private TabPage _EulaTabPage;
        private RichTextBox _RichTextEula;

        private WebBrowser _webBrowser;
		private QUARORIO.CPInterop.IInteropCpuCapabilities _cpuCapabilities;
        #region construction

        public QUARORIOAboutBoxDlg()
		{
			InitializeComponent();

			// InitializeListView must run before InitializeEnvironmentListView, because the second
			// one reuses the image lists the first one creates.
			InitializeListView();
			InitializeEnvironmentListView();
            SetupEulaText();

			_sInstDirPath = Assembly.GetExecutingAssembly().Location;
			// Cuts the assembly path after its last separator, so "X\Y\app.exe" becomes "X\Y\".
			// The error message in StartModuleCheck relies on this trailing separator.
			int iInx = _sInstDirPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar.ToString());
			_sInstDirPath = _sInstDirPath.Substring(0, iInx + 1);

			m_listView.BackColor = System.Drawing.Color.White;

			QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);

			_tools  = new List<Tool>();
			_modules  = new List<Modul>();

			_serializer = new XmlSerializer(typeof(VersionInformation));
		}

        /// <summary>
        /// Fills the EULA tab with a language-specific RTF file, falls back to the all-languages
        /// file, and shows a "missing" message if neither file exists.
        /// </summary>
        private void SetupEulaText()
        {
            this.SuspendLayout();
            _EulaTabPage.SuspendLayout();

            // Made writable while the text is replaced, then set back to read-only once loading is
            // finished.
            _RichTextEula.ReadOnly = false;
            _RichTextEula.Text = string.Empty;

            // Builds StartupPath\Eula\EULA - v7. The switch below appends a suffix, so German
            // gives "...\EULA - v7_DE.rtf".
            string eulaFile = Application.StartupPath + System.IO.Path.DirectorySeparatorChar
                + _eulaFolder + System.IO.Path.DirectorySeparatorChar + _eulaFile;

            var languageRegistyValue = LanguageUtil.ReadRegistryLanguage();

            string eulaFileAllLanguages = eulaFile + "_ALL.rtf";

            // A language ID not listed here adds no suffix, so the first existence check tests the
            // bare prefix path before falling back to the _ALL file.
            switch (languageRegistyValue)
            {
                case LanguageUtil.LanguageID.English:
                    eulaFile += "_EN" + ".rtf";
                    break;
                case LanguageUtil.LanguageID.German:
                    eulaFile += "_DE" + ".rtf";
                    break;
                case LanguageUtil.LanguageID.French:
                    eulaFile += "_FR" + ".rtf";
                    break;
                case LanguageUtil.LanguageID.Italian:
                    eulaFile += "_IT" + ".rtf";
                    break;
                case LanguageUtil.LanguageID.Japanese:
                    eulaFile += "_JA" + ".rtf";
                    break;
                case LanguageUtil.LanguageID.Spanish:
                    eulaFile += "_ES" + ".rtf";
                    break;
            }

            _RichTextEula.Dock = DockStyle.Fill;
            _RichTextEula.Location = new System.Drawing.Point(3, 3);
            _RichTextEula.MinimumSize = new System.Drawing.Size(20, 20);
            _RichTextEula.Size = new System.Drawing.Size(548, 473);

            if (File.Exists(eulaFile))
            {
                _RichTextEula.LoadFile(eulaFile);
            }
            else if (File.Exists(eulaFileAllLanguages))
            {
                _RichTextEula.LoadFile(eulaFileAllLanguages);
            }
            else
            {
                _RichTextEula.Text = "File is missing:" + eulaFile;
            }

            _RichTextEula.ReadOnly = true;

            _EulaTabPage.Controls.Add(_RichTextEula);

            _EulaTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates a fresh, locked-down browser control on the Acknowledgements tab, pointed at
        /// StartupPath plus _acknFile. The tab stays empty until AcknFile is assigned.
        /// </summary>
        private void SetupWebBrowser()
		{
			_webBrowser = new WebBrowser();

			this.SuspendLayout();
			_AcknowledgementsTabPage.SuspendLayout();


			_webBrowser.AllowNavigation = false;
			_webBrowser.AllowWebBrowserDrop = false;
			_webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			_webBrowser.IsWebBrowserContextMenuEnabled = false;
			_webBrowser.Location = new System.Drawing.Point(3, 3);
			_webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			_webBrowser.Name = "_WebBrowser";
			_webBrowser.ScriptErrorsSuppressed = true;
			_webBrowser.Size = new System.Drawing.Size(548, 473);
			_webBrowser.Url = new Uri(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + _acknFile, UriKind.Absolute);
			_webBrowser.WebBrowserShortcutsEnabled = false;

			_AcknowledgementsTabPage.Controls.Add(_webBrowser);

			_AcknowledgementsTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region public methods
		/// <summary>
		/// Runs all checks and prepares the export data. Order matters: PrepareSerializationObject
		/// clears the export lists and creates a new Environment before modules and tools are
		/// added, and FinishSerializationPreparing snapshots them last. If module checking throws,
		/// the error is shown in a message box, and the tool checks and snapshot still run.
		/// </summary>
		public void StartModuleCheck(string sVersionInfoXmlFile)
		{
			try
			{
				_moduleVersionChecker = new ModuleVersionChecker(this, _sInstDirPath, sVersionInfoXmlFile);
				string productVersion = GetProductVersion();
				// Raw version first, then wrapped with the caption and "Version" label. CheckSetup
				// must run after this formatting, because it appends its mismatch note to the
				// final text.
				_ProductVersionLabel.Text = productVersion;
				_ProductVersionLabel.Text = string.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, _sCaption, string.Format( Resources.LabelPageCtrl_TreeNode_TitleValuePair, Resources.Version, productVersion));
				CheckSetup();

				_VersionDateLabel.Text = string.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, Resources.VersionInfoDate, _moduleVersionChecker.Date);

				// The product info text is passed as the serial number of the export record.
				PrepareSerializationObject(productVersion,_moduleVersionChecker.Version,_moduleVersionChecker.Date, ProductCopyright, InfoText);
				_moduleVersionChecker.CheckModules();
			}
			catch (Exception exc)
			{
				MessageBox.Show(string.Format(Resources.ErrorReadingFile, _sInstDirPath + sVersionInfoXmlFile) + System.Environment.NewLine + exc.Message);
			}


			StartToolCheck();
			FinishSerializationPreparing();
		}
		#endregion

		#region propertie

		/// <summary>
		/// Must be set before StartModuleCheck, because CheckCPU dereferences it directly.
		/// </summary>
		public QUARORIO.CPInterop.IInteropCpuCapabilities CpuCapabilities
		{
			get { return _cpuCapabilities; }
			set { _cpuCapabilities = value; }
		}
		public string ProductCopyright
		{
			get { return _CopyrightLabel.Text; }
			set { _CopyrightLabel.Text = value; }
		}
		/// <summary>
		/// Write-only. It stores the caption for the version label and export record, and sets the
		/// window title to the formatted "About" pair.
		/// </summary>
		public string Caption
		{
			set
			{
				_sCaption = value;
				Text = string.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, Resources.About, value);
			}
		}

		public string InfoText
		{
			get { return _InfoLabel.Text; }
			set { _InfoLabel.Text = value; }
		}

		/// <summary>
		/// Null hides the logo box; any other image shows it as the box's background image.
		/// </summary>
		public Image ProductIcon
		{
			set
			{
				if (value == null)
				{
					_ProductLogoPictureBox.Visible = false;
					return;
				}

				_ProductLogoPictureBox.Visible = true;
				_ProductLogoPictureBox.BackgroundImage = value;
			}
		}

		public string DbVersion
		{
			get { return _sDbVersion; }
			set	{ _sDbVersion = value;}
		}

		public string DbSource
		{
			get { return _sDbPath; }
			set	{ _sDbPath = value;}
		}

		public string TradeMarkText
		{
			get
			{
				return _TradeMarkLabel.Text;
			}
			set
			{
				_TradeMarkLabel.Text = value;
			}
		}
		/// <summary>
		/// Each assignment calls SetupWebBrowser, which creates and adds a new browser control for
		/// the new file.
		/// </summary>
		public string AcknFile
		{
			get
			{
				return _acknFile;
			}
			set
			{
				_acknFile = value;
				SetupWebBrowser();
			}
		}

		/// <summary>
		/// Effectively write-only, because the getter throws. Any value other than
		/// LCS_OEM_HP_COLORMANAGER removes the _aboutHP tab.
		/// </summary>
		public QUARORIO.CPTypes.ProductInfo.OEMPartners OEMPartner
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				if (value != QUARORIO.CPTypes.ProductInfo.OEMPartners.LCS_OEM_HP_COLORMANAGER)
					_AboutTabControl.TabPages.Remove(_aboutHP);
			}
		}

		#endregion
		/// <summary>
		/// Rows appear in the environment list in this order: OS and processor count, then network
		/// adapters, then CPU SIMD.
		/// </summary>
		private void StartToolCheck()
		{
			CheckOS();
			CheckNetwork();
			CheckCPU();
		}

		/// <summary>
		/// Adds one row per non-loopback interface, marked valid only at 100 Mbit/s or more, or a
		/// single invalid row when no network is available.
		/// </summary>
		private void CheckNetwork()
		{
			string sInfo = string.Empty;
			bool bIsOK = NetworkInterface.GetIsNetworkAvailable();

			if (bIsOK)
			{
				NetworkInterface[] ifaces = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface iface in ifaces)
				{
					if (iface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;

					// Speed is reported in bits per second, so 1,000,000,000 becomes 1000 Mbit
					// (valid) and 10,000,000 becomes 10 Mbit (flagged).
					double dSpeedMBit = (double)iface.Speed / 1000000.0d;
					if (dSpeedMBit >= 100)
						bIsOK = true;
					else
						bIsOK = false;

					AddToolItem(bIsOK, string.Format(Resources.ValueUnitsFormat, Resources.Tool_Network, iface.Name), string.Format(Resources.ValueUnitsFormat, dSpeedMBit.ToString(), Resources.Unit_MBit));
				}
			}
			else
				AddToolItem(bIsOK, Resources.Tool_Network, Resources.Tool_NoNetwork);
		}

		/// <summary>
		/// Lists every SIMD level from the lowest non-None level up to the supported one, and flags
		/// the row if that level is not optimal.
		/// </summary>
		private void CheckCPU()
		{
			QUARORIO.CPInterop.SimdLevel actual  = _cpuCapabilities.SimdSupportLevel;

			StringBuilder sb = new StringBuilder();
			
			// Enum.GetValues returns the values sorted by numeric value, so the list reads from
			// lowest to highest. Skipping levels above actual relies on the enum's numeric order
			// matching capability order.
			foreach (QUARORIO.CPInterop.SimdLevel level in Enum.GetValues(typeof(QUARORIO.CPInterop.SimdLevel)))
			{
				// ignore SimdLevel.None and levels above the supported one
				if (level == QUARORIO.CPInterop.SimdLevel.None || level > actual)
					continue;
				
				// place enum items between, but not before and after
				if (sb.Length > 0)
					sb.Append(", ");
				
				sb.Append(QUARORIO.Tools.Attributes.QUARORIOLabelAttribute.GetLabelForEnumItem(level));
			}

			// A non-optimal level adds a second red row whose text says whether the level is still
			// acceptable or insufficient.
			bool optimal = _cpuCapabilities.IsSimdLevelOptimal(actual);
			AddToolItem(optimal, Resources.About_CPU_SIMD_capabilities, sb.ToString());
			
			if (!optimal)
				AddToolItem(false, Resources.About_CPU_SIMD_capabilities_warning, 
					_cpuCapabilities.IsSimdLevelAcceptable(actual) 
						? Resources.About_CPU_SIMD_capabilities_warning_suboptimal 
						: Resources.About_CPU_SIMD_capabilities_warning_insufficient);
		}

		/// <summary>
		/// Judges the OS by major version 5 plus service pack number, then shows the WMI OS name
		/// and the processor count. Both rows use the same valid flag.
		/// </summary>
		private void CheckOS()
		{
			bool bIsOK = true;
			string sOSVersion = System.Environment.OSVersion.VersionString;
			string servicePack = System.Environment.OSVersion.ServicePack;

			int servicePackVersion = 0;
			if (!string.IsNullOrEmpty(servicePack))
			{
				// "Service Pack 2" splits into three words and the last one parses to 2. An empty
				// string keeps 0, and a non-numeric last word gives -1.
				string[] splitted = servicePack.Split(SPACE);
				if (splitted.Length > 1)
				{
					try
					{
						servicePackVersion = Convert.ToInt32(splitted[splitted.Length - 1]);
					}
					catch (Exception)
					{
						servicePackVersion = -1;
					}
				}
			}

			// A -1 service pack skips the minimum check, so an unparseable pack string never marks
			// the OS invalid.
			if (System.Environment.OSVersion.Version.Major == 5 && servicePackVersion >= 0)
			{
				switch (System.Environment.OSVersion.Version.Minor)
				{
					case 1: // XP
						if (servicePackVersion < 2)
							bIsOK = false;
						break;
					case 2: // 2003
						if (servicePackVersion < 1)
							bIsOK = false;
						break;
				}
			}

			// get more correct operating system
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from win32_OperatingSystem");
			foreach (ManagementObject share in searcher.Get())
			{
				// The WMI name property holds several '|'-separated parts, and only the first one
				// is kept. If several objects are returned, the last one wins.
				sOSVersion = share["name"].ToString().Split('|')[0];  
			}

			// add items to display
			AddToolItem(bIsOK, Resources.Tool_OperatingSystem, string.Format(Resources.ValueUnitsFormat, sOSVersion, servicePack));
			AddToolItem(bIsOK, Resources.Tool_ProcessorCount, System.Environment.ProcessorCount.ToString());
		}

		/// <summary>
		/// Sets up the module list columns and the shared image lists. Index 0 is the OK image and
		/// index 1 is the error image, which is what ImageIndex means in CreateItem and
		/// AddToolItem.
		/// </summary>
		private void InitializeListView()
		{
			ColumnHeader col1 = new ColumnHeader();
			ColumnHeader col2 = new ColumnHeader();
			ColumnHeader col3 = new ColumnHeader();
			ColumnHeader col4 = new ColumnHeader();

			col1.Text = Resources.Module;
			col1.TextAlign = HorizontalAlignment.Left;
			col1.Width = 170;

			col2.Text = Resources.CP_Version;
			col2.TextAlign = HorizontalAlignment.Left;
			col2.Width = 80;

			col4.Text = Resources.DirectoryPath;
			col4.TextAlign = HorizontalAlignment.Left;
			col4.Width = 200;

			col3.Text = Resources.Caption_Information;
			col3.TextAlign = HorizontalAlignment.Left;
			// Gives the info column the leftover width, with 24 pixels kept back; a 600-pixel list
			// gets 600-80-170-200-24 = 126.
			col3.Width = m_listView.Width - col2.Width - col1.Width - col4.Width - 24;

			m_listView.Columns.Add(col1);
			m_listView.Columns.Add(col2);
			// The path column is added before the info column, so the column order (module,
			// version, path, info) matches the sub-item order in CreateItem.
			m_listView.Columns.Add(col4);
			m_listView.Columns.Add(col3);
			
			_imageListSmall = new ImageList();
			_imageListLarge = new ImageList();

			Image imageOK = quarorio.Properties.Resources.state2_finish_32;
			_imageListSmall.Images.Add(imageOK);
			_imageListLarge.Images.Add(imageOK);

			Image imageError = quarorio.Properties.Resources.TIP;
			_imageListSmall.Images.Add(imageError);
			_imageListLarge.Images.Add(imageError);

			m_listView.LargeImageList = _imageListLarge;
			m_listView.SmallImageList = _imageListSmall;
		}

		private void InitializeEnvironmentListView()
		{
			ColumnHeader col1 = new ColumnHeader();
			ColumnHeader col2 = new ColumnHeader();

			col1.Text = Resources.Header_Tool;
			col1.TextAlign = HorizontalAlignment.Left;
			col1.Width = 250;

			col2.Text = Resources.Information;
			col2.TextAlign = HorizontalAlignment.Left;
			// Same leftover rule: a 600-pixel list gives the information column 600-250-24 = 326
			// pixels.
			col2.Width = _environmentListView.Width - col1.Width - 24;
			
			_environmentListView.Columns.Add(col1);
			_environmentListView.Columns.Add(col2);
			
			_environmentListView.LargeImageList = _imageListLarge;
			_environmentListView.SmallImageList = _imageListSmall;
		}

		/// <summary>
		/// Appends an embedded resource image to both image lists, after the two fixed images. A
		/// resource name that is not found adds nothing.
		/// </summary>
		private void LoadImage(string sResName)
		{
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sResName);
			if(stream != null)
			{
				Image img = new Bitmap(stream);
				_imageListSmall.Images.Add(img);
				_imageListLarge.Images.Add(img);
				stream.Dispose();
			}
		}

		/// <summary>
		/// Adds an environment row and its export record together, so the display and the export
		/// stay in step.
		/// </summary>
		private void AddToolItem(bool bIsValid, string tool, string info)
		{
			ListViewItem item = new ListViewItem(tool);
			item.SubItems.Add(info);

			if (bIsValid == false)
			{
				item.ForeColor = Color.Red;
				// The italic font is based on the module list's font, even for rows in the
				// environment list.
				Font fontItalic = new Font(m_listView.Font, FontStyle.Italic);
				item.Font = fontItalic;
				item.ImageIndex = 1;
			}
			else
				item.ImageIndex = 0;
			_environmentListView.Items.Add(item);

			AddExportToolItem(bIsValid, tool, info);
		}

		/// <summary>
		/// Info text comes from the beta and debug flags, through BuildAddInfo.
		/// </summary>
		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, bool bIsBeta, bool bIsDebug)
		{
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, BuildAddInfo(bIsBeta, bIsDebug));
		}

		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, Version expectedVersion)
		{
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, String.Format(Resources.ExpectedVersion, expectedVersion));
		}

		public ListViewItem CreateVersionNotFoundItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath)
		{
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, Resources.NoVersionInfoFound);
		}

		/// <summary>
		/// Only builds the row and does not add it anywhere. Red italic text with image 1 marks an
		/// invalid row, and image 0 marks a valid one.
		/// </summary>
		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
		{
			ListViewItem item = new ListViewItem(defaultName);
			item.SubItems.Add(sFoundVersion);
			item.SubItems.Add(sDirPath);
			item.SubItems.Add(sInfoText);

			if (bIsValid == false)
			{
				item.ForeColor = Color.Red;
				Font fontItalic = new Font(m_listView.Font, FontStyle.Italic);
				item.Font = fontItalic;
				item.ImageIndex = 1;
			}
			else
				item.ImageIndex = 0;
			
			return item;
		}

		/// <summary>
		/// Adds to the display only; no export record is created for this row.
		/// </summary>
		public void AddItem(ListViewItem item)
		{
			m_listView.Items.Add(item);
		}

		/// <summary>
		/// Adds to both the module list and the export list; the DB, file-error and error helpers
		/// below all go through here.
		/// </summary>
		public void AddItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
		{
			ListViewItem item = CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, sInfoText);
			m_listView.Items.Add(item);

			AddExportItem(bIsValid, defaultName, sFoundVersion, sDirPath, sInfoText);
		}

		public void AddDbItem(string defaultName)
		{
			AddItem(true, defaultName, DbVersion, DbSource, String.Empty);
		}

		public void AddDbErrorItem(string defaultName, Version expectedVersion)
		{
			AddItem(false, defaultName, _sDbVersion, _sDbPath, String.Format(Resources.ExpectedVersion,
																			 expectedVersion));
		}

		public void AddFileErrorItem(bool bIsValid, string defaultName, string sFoundVersion, string sModuleDirPath)
		{
			AddItem(false, defaultName, String.Empty, sModuleDirPath, Resources.FileNotFound);
		}

		/// <summary>
		/// Turns the two known keys into localized text; any other errorInfo is shown unchanged.
		/// </summary>
		public void AddErrorItem(string defaultName, string errorInfo)
		{
			switch (errorInfo)
			{
				case "ManifestNotFound":
					errorInfo = Resources.ManifestNotFound;
					break;
				case "ClsidManifestMismatch":
					errorInfo = Resources.ClsidManifestMismatch;
					break;
			}

			AddItem(false,
					defaultName,
					String.Empty,
					String.Empty,
					errorInfo);
		}

		/// <summary>
		/// Both flags give the beta text, a space, then the debug text. Beta alone keeps a trailing
		/// space, and neither flag gives an empty string.
		/// </summary>
		private static string BuildAddInfo(bool bIsBeta, bool bIsDebug)
		{
			string sInfoText = string.Empty;
			if (bIsBeta)
				sInfoText = Resources.Beta + SPACE;

			if (bIsDebug)
				sInfoText += Resources.Debug;

			return sInfoText;
		}

		private void AddExportToolItem(bool bIsValid, string tool, string info)
		{
			Tool it = new Tool();
			it.IsValid = bIsValid;
			it.Name = tool;
			it.Information = info;

			_tools.Add(it);
		}

		private void AddExportItem(bool bIsValid, string name, string sFoundVersion, string sDirPath, string sInfoText)
		{
			Modul modul    = new Modul();
			modul.IsValid  = bIsValid;
			modul.Name     = name;
			modul.Version  = sFoundVersion;
			modul.DirectoryPath = sDirPath;
			modul.Information   = sInfoText;

			_modules.Add(modul);
		}

		/// <summary>
		/// Appends the baseline version through a format resource only when it is not blank or
		/// whitespace.
		/// </summary>
		public string GetProductVersion()
		{
			var versionReader = new VersionReader();
			string productVersion = versionReader.ProductVersionStr;

			string baseLineVersion = versionReader.BaseLineVersionStr;
			if (!string.IsNullOrWhiteSpace(baseLineVersion))
			{
				productVersion = string.Format(Resources.About_ExportDlg_WithBaseLineVersion, productVersion, baseLineVersion);
			}

			return productVersion;
		}

		/// <summary>
		/// When the installed setup version does not match the executable, the version label gets a
		/// mismatch sentence and turns red italic.
		/// </summary>
		void CheckSetup()
		{
			if (!_moduleVersionChecker.MatchesExecutableVersion())
			{
				_ProductVersionLabel.Text = string.Format(Resources.LineSplitSentenceFormat, _ProductVersionLabel.Text, Resources.SetupVerAppVerMismatch);
				_ProductVersionLabel.ForeColor = Color.Red;
				_ProductVersionLabel.Font = new Font(_ProductVersionLabel.Font, FontStyle.Italic);
			}
		}

		/// <summary>
		/// Resets the shared VersionInformation.Instance. Rows added before this call stay visible
		/// on screen but are dropped from the export.
		/// </summary>
		private void PrepareSerializationObject(string execVer, string setupVer, string date, string copyright, string serialNum)
		{
			_modules.Clear();
			_tools.Clear();

			VersionInformation.Instance.ProductName = _sCaption;

			VersionInformationProductVersion 	productVersion = new VersionInformationProductVersion();
			productVersion.ExecVersion = execVer;
			productVersion.SetupVersion = setupVer;
			productVersion.VersionDate = date;
			VersionInformation.Instance.ProductVersion = productVersion;

			VersionInformation.Instance.ProductCopyright = copyright;
			VersionInformation.Instance.SerialNumber = serialNum;
			VersionInformation.Instance.Environment = new VersionInformationEnvironment();
		}

		/// <summary>
		/// Copies the lists into arrays, so rows added after this call do not reach the export.
		/// </summary>
		private void FinishSerializationPreparing()
		{
			VersionInformation.Instance.Modules = _modules.ToArray();
			VersionInformation.Instance.Environment.Tools = _tools.ToArray();
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// Saves VersionInformation.Instance as XML to a file the user picks, starting on the
		/// desktop.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = Properties.Resources.About_ExportDlg_Filter;
			saveFileDialog.Title = Properties.Resources.About_ExportDlg_Caption;
			saveFileDialog.OverwritePrompt = true;

			saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;

			// Proposes a name with a 14-digit timestamp (yyyyMMddHHmmss), so repeated exports get
			// different file names.
			saveFileDialog.FileName = "VersionInformation_" + DateTime.Now.ToString("yyyyMMddHHmmss");
			
			//save file dialog
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// FileMode.Create replaces an existing file; OverwritePrompt has already asked
					// the user before this point.
					using (FileStream xmlFile = new FileStream(saveFileDialog.FileName, FileMode.Create))
					{
						_serializer.Serialize(xmlFile, VersionInformation.Instance);
					}
				}
				catch (Exception exc)
				{
					// Failures from creating the file or serializing are shown as a message
					// instead of leaving the dialog.
					MessageBox.Show(string.Format(Properties.Resources.About_ErrorSavingReport, exc.Message));
				}
			}
		}

		/// <summary>
		/// F1 opens the help window and returns true, so the key is not handled any further; all
		/// other keys follow normal processing.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.OpenHelpWindow(null);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);

		}
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOAboutBoxDlg));
			this.m_listView = new System.Windows.Forms.ListView();
			this._ProductVersionLabel = new System.Windows.Forms.Label();
			this._InfoLabel = new System.Windows.Forms.Label();
			this._VersionDateLabel = new System.Windows.Forms.Label();
			this.button_OK = new System.Windows.Forms.Button();
			this._CopyrightLabel = new System.Windows.Forms.Label();
			this._IndJpegGrpLabel = new System.Windows.Forms.Label();
			this._ProductLogoPictureBox = new System.Windows.Forms.PictureBox();
			this._AboutTabControl = new System.Windows.Forms.TabControl();
			this._aboutHP = new System.Windows.Forms.TabPage();
			this._ProductInfoTabPage = new System.Windows.Forms.TabPage();
			this._TradeMarkLabel = new System.Windows.Forms.Label();
			this._AcknowledgementsTabPage = new System.Windows.Forms.TabPage();
            this._environment = new System.Windows.Forms.TabPage();
			this._environmentListView = new System.Windows.Forms.ListView();
			this.btnExport = new System.Windows.Forms.Button();
			this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this._EulaTabPage = new System.Windows.Forms.TabPage();
            this._RichTextEula = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this._ProductLogoPictureBox)).BeginInit();
			this._AboutTabControl.SuspendLayout();
			this._ProductInfoTabPage.SuspendLayout();
			this._environment.SuspendLayout();
			this.tlpButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_listView
			// 
			resources.ApplyResources(this.m_listView, "m_listView");
			this.m_listView.MultiSelect = false;
			this.m_listView.Name = "m_listView";
			this.m_listView.ShowGroups = false;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.View = System.Windows.Forms.View.Details;
			// 
			// _ProductVersionLabel
			// 
			resources.ApplyResources(this._ProductVersionLabel, "_ProductVersionLabel");
			this._ProductVersionLabel.Name = "_ProductVersionLabel";
			// 
			// _InfoLabel
			// 
			resources.ApplyResources(this._InfoLabel, "_InfoLabel");
			this._InfoLabel.Name = "_InfoLabel";
			// 
			// _VersionDateLabel
			// 
			resources.ApplyResources(this._VersionDateLabel, "_VersionDateLabel");
			this._VersionDateLabel.Name = "_VersionDateLabel";
			// 
			// button_OK
			// 
			resources.ApplyResources(this.button_OK, "button_OK");
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_OK.Name = "button_OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// _CopyrightLabel
			// 
			resources.ApplyResources(this._CopyrightLabel, "_CopyrightLabel");
			this._CopyrightLabel.Name = "_CopyrightLabel";
			// 
			// _IndJpegGrpLabel
			// 
			resources.ApplyResources(this._IndJpegGrpLabel, "_IndJpegGrpLabel");
			this._IndJpegGrpLabel.Name = "_IndJpegGrpLabel";
			this._IndJpegGrpLabel.UseCompatibleTextRendering = true;
			// 
			// _ProductLogoPictureBox
			// 
			resources.ApplyResources(this._ProductLogoPictureBox, "_ProductLogoPictureBox");
			this._ProductLogoPictureBox.Name = "_ProductLogoPictureBox";
			this._ProductLogoPictureBox.TabStop = false;
			// 
			// _AboutTabControl
			// 
			resources.ApplyResources(this._AboutTabControl, "_AboutTabControl");
			this._AboutTabControl.Controls.Add(this._aboutHP);
			this._AboutTabControl.Controls.Add(this._ProductInfoTabPage);
			this._AboutTabControl.Controls.Add(this._AcknowledgementsTabPage);
            this._AboutTabControl.Controls.Add(this._EulaTabPage);
            this._AboutTabControl.Controls.Add(this._environment);
			this._AboutTabControl.Name = "_AboutTabControl";
			this._AboutTabControl.SelectedIndex = 0;
			// 
			// _aboutHP
			// 
			this._aboutHP.BackgroundImage = global::quarorio.Properties.Resources.Color_Manager_About;
			resources.ApplyResources(this._aboutHP, "_aboutHP");
			this._aboutHP.Name = "_aboutHP";
			this._aboutHP.UseVisualStyleBackColor = true;
			// 
			// _ProductInfoTabPage
			// 
			this._ProductInfoTabPage.Controls.Add(this._TradeMarkLabel);
			this._ProductInfoTabPage.Controls.Add(this._ProductLogoPictureBox);
			this._ProductInfoTabPage.Controls.Add(this._ProductVersionLabel);
			this._ProductInfoTabPage.Controls.Add(this._CopyrightLabel);
			this._ProductInfoTabPage.Controls.Add(this._InfoLabel);
			this._ProductInfoTabPage.Controls.Add(this._VersionDateLabel);
			this._ProductInfoTabPage.Controls.Add(this.m_listView);
			resources.ApplyResources(this._ProductInfoTabPage, "_ProductInfoTabPage");
			this._ProductInfoTabPage.Name = "_ProductInfoTabPage";
			this._ProductInfoTabPage.UseVisualStyleBackColor = true;
			// 
			// _TradeMarkLabel
			// 
			resources.ApplyResources(this._TradeMarkLabel, "_TradeMarkLabel");
			this._TradeMarkLabel.Name = "_TradeMarkLabel";
			this._TradeMarkLabel.UseCompatibleTextRendering = true;
			// 
			// _AcknowledgementsTabPage
			// 
			resources.ApplyResources(this._AcknowledgementsTabPage, "_AcknowledgementsTabPage");
			this._AcknowledgementsTabPage.Name = "_AcknowledgementsTabPage";
			this._AcknowledgementsTabPage.UseVisualStyleBackColor = true;
			// 
			// _environment
			// 
			this._environment.Controls.Add(this._environmentListView);
			resources.ApplyResources(this._environment, "_environment");
			this._environment.Name = "_environment";
			this._environment.UseVisualStyleBackColor = true;
			// 
			// _environmentListView
			// 
			resources.ApplyResources(this._environmentListView, "_environmentListView");
			this._environmentListView.MultiSelect = false;
			this._environmentListView.Name = "_environmentListView";
			this._environmentListView.ShowGroups = false;
			this._environmentListView.UseCompatibleStateImageBehavior = false;
			this._environmentListView.View = System.Windows.Forms.View.Details;
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// tlpButtons
			// 
			resources.ApplyResources(this.tlpButtons, "tlpButtons");
			this.tlpButtons.Controls.Add(this.btnExport, 0, 0);
			this.tlpButtons.Controls.Add(this.button_OK, 1, 0);
			this.tlpButtons.Name = "tlpButtons";
            // 
            // _EulaTabPage
            // 
            resources.ApplyResources(this._EulaTabPage, "_EulaTabPage");
            this._EulaTabPage.Name = "_EulaTabPage";
            this._EulaTabPage.UseVisualStyleBackColor = true;
            // 
            // QUARORIOAboutBoxDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tlpButtons);
            this.Controls.Add(this._AboutTabControl);
            this.Controls.Add(this._IndJpegGrpLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QUARORIOAboutBoxDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this._ProductLogoPictureBox)).EndInit();
            this._AboutTabControl.ResumeLayout(false);
            this._ProductInfoTabPage.ResumeLayout(false);
            this._environment.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            this.tlpButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Windows Form Designer generated code
    }
}
