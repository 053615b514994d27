/*
 * Builds and fills a four-tab about dialog: product and module versions, an acknowledgements page,
 * a EULA page and an environment page listing OS, processor, network and CPU SIMD checks. The
 * constructor creates the list-view columns and the shared image lists, loads the EULA for the
 * registry language and records the install directory. The caller then sets properties such as
 * Caption, CpuCapabilities, DbVersion and DbSource before calling StartModuleCheck. That call
 * hands the form to ModuleVersionChecker as its IVersionCheckerInfo, builds the version labels and
 * then fills the environment tab. The CreateItem, AddItem and Add*Item members add rows to the
 * module list, and each of them marks invalid rows in red italics with image index 1.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;
using System.Reflection;
using System.IO.Ports;
using BasicTools.Version;
using System.Xml.XPath;
using System.Text;
using System.Net.NetworkInformation;
using System.Management;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Dialogs.QUARORIOAboutBoxDlg
{
	public partial class QUARORIOAboutBoxDlg : System.Windows.Forms.Form, IVersionCheckerInfo
	{
		#region definitions
		/// <summary>
		/// File name that SetupWebBrowser appends to Application.StartupPath; it is the starting
		/// value of _acknFile until AcknFile is assigned.
		/// </summary>
		const string COPYRIGHT_FILE="Copyright Notices and Acknowledgements.htm"; //Name of the acknoledge file to be displayed in QUARORIOAboutBoxDlg
		const string DEFAULT_VERSION_STR="0.0.0.0"; //Default version
        /// <summary>
        /// Splits the service pack string in CheckOS and follows the beta label in BuildAddInfo.
        /// </summary>
        const char SPACE=' ';
        const string EULA_FOLDER="Eula";
        const string EULA_FILE_PREFIX="EULA - v7";
		#endregion
		//private members
		System.Windows.Forms.ListView m_listView;
        /// <summary>
        /// Filled in StartModuleCheck with the caption and the product version; CheckSetup may then
        /// add a mismatch line and turn it red italic.
        /// </summary>
        private  System.Windows.Forms.Label _ProductVersionLabel;

		/// <summary>
		/// Directory of the executing assembly, ending in a separator; it is passed to
		/// ModuleVersionChecker and used in the read-error message.
		/// </summary>
		private string _sInstDirPath;
        private string _sDbVersion="0.0.0.0";
        private string _sDbPath=string.Empty;

		/// <summary>
		/// Index 0 holds the finished-state icon for valid rows and index 1 the TIP icon for
		/// invalid rows; both list views share these lists, so CreateItem and AddToolItem depend on
		/// that order.
		/// </summary>
		private System.Windows.Forms.ImageList _imageListSmall;
		private System.Windows.Forms.ImageList _imageListLarge;
		private System.Windows.Forms.Label _InfoLabel;
		private System.Windows.Forms.Label _VersionDateLabel;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Label _CopyrightLabel;
		private System.Windows.Forms.Label _IndJpegGrpLabel;
		private System.Windows.Forms.PictureBox _ProductLogoPictureBox;
		private System.Windows.Forms.TabControl _AboutTabControl;
		private System.Windows.Forms.TabPage _ProductInfoTabPage;
		#region ack page
		private System.Windows.Forms.WebBrowser _webBrowser;
		private System.Windows.Forms.TabPage _AcknowledgementsTabPage;
		private System.Windows.Forms.Label _TradeMarkLabel;
		#endregion
        private System.Windows.Forms.TabPage _environment;
        private System.Windows.Forms.ListView _environmentListView;
		/// <summary>
		/// Read only by SetupWebBrowser, which runs from the AcknFile setter, so the
		/// acknowledgements tab has no browser until AcknFile is assigned.
		/// </summary>
		private string _acknFile=COPYRIGHT_FILE;
		/// <summary>
		/// Stored by the Caption setter and used as the prefix of the product version label, so
		/// Caption must be set before StartModuleCheck for it to appear there.
		/// </summary>
		private string _sCaption;
        /// <summary>
        /// Folder under Application.StartupPath and file-name stem that SetupEulaText uses to build
        /// the EULA path.
        /// </summary>
        private string _eulaFolder="Eula";
        private string _eulaFile="EULA - v7";
        #region eula page
        private System.Windows.Forms.TabPage _EulaTabPage;
        private System.Windows.Forms.RichTextBox _RichTextEula;
        #endregion
		/// <summary>
		/// Created in StartModuleCheck; CheckSetup and the version date label read it, so it is
		/// null before that call.
		/// </summary>
		private ModuleVersionChecker _moduleVersionChecker;
		/// <summary>
		/// CheckCPU reads SimdSupportLevel from this directly during StartModuleCheck, so it has to
		/// be assigned before that call.
		/// </summary>
		private QUARORIO.CPInterop.IInteropCpuCapabilities _cpuCapabilities;

		private System.ComponentModel.IContainer components;


		#region constructors
		/// <summary>
		/// The order matters: InitializeComponent creates the controls, and InitializeListView
		/// creates the image lists that InitializeEnvironmentListView then attaches to the
		/// environment list.
		/// </summary>
		public QUARORIOAboutBoxDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            InitializeListView();
            InitializeEnvironmentListView();
            SetupEulaText();

			// Retrieve the path of the current instance
			_sInstDirPath=Assembly.GetExecutingAssembly().Location;
			// Cuts the path after its last separator and keeps that separator, e.g. "C:\App\x.dll"
			// has its last '\' at index 6, so Substring(0,7) gives "C:\App\".
			int index=_sInstDirPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar.ToString());
			_sInstDirPath=_sInstDirPath.Substring(0,index+1);	
				
			//Set the background color of the inner list view 
			m_listView.BackColor=Color.White;
			QATools.Namer.ApplyTo(this);			
		}
		#endregion
        #region Eula Page
        /// <summary>
        /// Chooses the EULA file from the registry language, falls back to the _ALL file and shows
        /// a message if neither exists; the text box is read-only again afterwards.
        /// </summary>
        private void SetupEulaText()
        {
            this.SuspendLayout();
            _EulaTabPage.SuspendLayout();

            // LoadFile and Text need a writable box here; ReadOnly is set back to true at the end.
            _RichTextEula.ReadOnly = false;
            _RichTextEula.Text = string.Empty;
            // Example: StartupPath "C:\App" gives "C:\App\Eula\EULA - v7", which becomes
            // "C:\App\Eula\EULA - v7_DE.rtf" for German.
            string fileName = Application.StartupPath + System.IO.Path.DirectorySeparatorChar + _eulaFolder + System.IO.Path.DirectorySeparatorChar + _eulaFile;
            QUARORIO.CPTypes.LanguageUtil.LanguageID languageID = QUARORIO.CPTypes.LanguageUtil.ReadRegistryLanguage();
            string fileNameAll = fileName + "_ALL.rtf";
            switch (languageID)
            {
                case LanguageUtil.LanguageID.English:
                    fileName = fileName + "_EN.rtf";
                    break;
                case LanguageUtil.LanguageID.German:
                    fileName = fileName + "_DE.rtf";
                    break;
                case LanguageUtil.LanguageID.French:
                    fileName = fileName + "_FR.rtf";
                    break;
                case LanguageUtil.LanguageID.Italian:
                    fileName = fileName + "_IT.rtf";
                    break;
                case LanguageUtil.LanguageID.Japanese:
                    fileName = fileName + "_JA.rtf";
                    break;
                case LanguageUtil.LanguageID.Spanish:
                    fileName = fileName + "_ES.rtf";
                    break;
                // Any other language leaves fileName as the bare stem, so the first Exists check
                // tests the stem and then the _ALL.rtf file is tried.
                default:
                    break;
            }
            _RichTextEula.Dock = System.Windows.Forms.DockStyle.Fill;
            _RichTextEula.Location = new System.Drawing.Point(3, 3);
            _RichTextEula.MinimumSize = new System.Drawing.Size(20, 20);
            _RichTextEula.Size = new System.Drawing.Size(548, 473);
            if (System.IO.File.Exists(fileName))
            {
                _RichTextEula.LoadFile(fileName);
            }
            else if (System.IO.File.Exists(fileNameAll))
            {
                _RichTextEula.LoadFile(fileNameAll);
            }
            else
            {
                // The message names the language-specific path, or the bare stem for an unlisted
                // language, not the _ALL file.
                _RichTextEula.Text = "File is missing:" + fileName;
            }
            _RichTextEula.ReadOnly = true;
            _EulaTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
		/// <summary>
		/// Creates a browser for the acknowledgements tab and disables navigation, drag and drop,
		/// the context menu and shortcuts, so the page stays fixed; the Url is built from
		/// StartupPath and the current _acknFile.
		/// </summary>
		private void SetupWebBrowser()
		{
			_webBrowser=new System.Windows.Forms.WebBrowser(); 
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
			// UriKind.Absolute needs a rooted path, and StartupPath supplies one.
			_webBrowser.Url = new System.Uri(Application.StartupPath+System.IO.Path.DirectorySeparatorChar+_acknFile, System.UriKind.Absolute);			
			_webBrowser.WebBrowserShortcutsEnabled = false;			
			_AcknowledgementsTabPage.Controls.Add(_webBrowser);			
			_AcknowledgementsTabPage.ResumeLayout(false);			
			this.ResumeLayout(false);
		}
		#region public API

		/// <summary>
		/// Starts with checking the components
		/// </summary>
		/// <param name="sVersionInfoXmlFile">The file containing the version info</param>
		public void StartModuleCheck( string sVersionInfoXmlFile )
		{
			// Any exception in these steps skips the remaining ones and shows an error, but
			// StartToolCheck still runs afterwards.
			try
			{
				_moduleVersionChecker=new ModuleVersionChecker(this,_sInstDirPath,sVersionInfoXmlFile);
                // The label first gets the bare version and is then overwritten with a nested
                // pair: the caption paired with ("Version" paired with the version string).
                string exeVersion = GetProductVersion();
                _ProductVersionLabel.Text = exeVersion;
                _ProductVersionLabel.Text = string.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair, _sCaption,
                    string.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair, QUARORIO.Localized.Resources.Properties.Resources.Version, exeVersion));
                
                // Must follow the label text above, because CheckSetup appends its mismatch note
                // to that text.
                CheckSetup();
				_VersionDateLabel.Text=string.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair, QUARORIO.Localized.Resources.Properties.Resources.VersionInfoDate,_moduleVersionChecker.Date);
				_moduleVersionChecker.CheckModules();
			}
			catch (Exception ex)
			{
				// The message names the install directory joined with the XML file name, followed
				// by the exception text.
				MessageBox.Show(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrorReadingFile, (_sInstDirPath + sVersionInfoXmlFile))+Environment.NewLine + ex.Message);
			}	
			
			//Tools
			StartToolCheck();
		}

		/// <summary>
		/// Add a CPU model to easily check for all CPUs supporting at least a basic SSE version
		/// </summary>
		public QUARORIO.CPInterop.IInteropCpuCapabilities CpuCapabilities
		{
			get { return _cpuCapabilities; }
			set { _cpuCapabilities = value; }
		}
		/// <summary>
		/// The product copyright will be written 
		/// </summary>
		public string ProductCopyright
		{
			get
			{
				return this._CopyrightLabel.Text;
			}
			set
			{
				this._CopyrightLabel.Text= value;
			}
		}
		/// <summary>
		/// The caption of this dialog
		/// e.g. About QUARORIO OpenProof
		/// </summary>		
		public string Caption
		{
			set
			{
				_sCaption=value;
				this.Text = string.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair, QUARORIO.Localized.Resources.Properties.Resources.About, value);
			}
		}
		/// <summary>
		/// Displays the information about the Product
		/// e.g The QUARORIOAboutBoxDlg module checks If all Graphic Art Communication Professional 
		/// module are available, and it compares the required version of the 
		/// english build with the version of the corresponding installed module.
		/// If all modules / features meets the required version AND are NOT modified on runtime
		///  (does NOT mean the language), 
		/// the module /feature is stamped with the english build version.
		/// All OTHER modules / features are stamped with an earlier build version
		///  (this can be modules / features in a different language). 
		/// The AboutBox can be used for instance in the OpenTP to check in which build version of 
		/// GC Professional an OpenTP customer participate.
		/// </summary>
		public string InfoText 
		{
			set
			{
				_InfoLabel.Text=value;
			}
		}

		/// <summary>
		/// Using this icon for displaying the Product icon.
		/// </summary>
		/// <value>The icon to display.</value>
		public System.Drawing.Image ProductIcon
		{
			set
			{
				if (value == null)
				{
					this._ProductLogoPictureBox.Visible = false;
				}
				else
				{
					this._ProductLogoPictureBox.Visible = true;
					this._ProductLogoPictureBox.BackgroundImage = value;
				}
			}
		}


		/// <summary>
		/// get/set the database version
		/// </summary>
		public string DbVersion
		{
			get { return _sDbVersion; }
			set { _sDbVersion = value; }
		}


		/// <summary>
		/// set the database source
		/// </summary>
		public string DbSource
		{
			get { return _sDbPath; }
			set { _sDbPath = value; }
		}
		/// <summary>
		/// set/get the trademark text
		/// </summary>
		public string TradeMarkText
		{
			get{return _TradeMarkLabel.Text;}
			set
			{
				_TradeMarkLabel.Text=value;
			}
		}
		#region acknledgments
		/// <summary>
		/// set/get the acknowledge fil for the opentp engine
		/// </summary>
		public string AcknFile
		{
			get{return _acknFile;}
			set {_acknFile=value;
				SetupWebBrowser();
				}
		}
		#endregion
		#endregion
		#region Tools
		/// <summary>
		/// Appends rows to the environment tab in this order: OS, processor count, one row per
		/// network adapter, then the CPU SIMD rows.
		/// </summary>
		private void StartToolCheck()
		{
			CheckOS();

			//Network
			CheckNetwork();
			//CPU capabilities
			CheckCPU();
		}
		private void CheckNetwork()
		{
			// If no network is available, a single red row saying there is no network is added
			// instead of per-adapter rows.
			bool bstatus=NetworkInterface.GetIsNetworkAvailable();			
			//get the network infos if the network is available
			if(bstatus)
			{
				
				foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				{
					//ignore loopback
					if(n.NetworkInterfaceType!=NetworkInterfaceType.Loopback)
					{
						// NetworkInterface.Speed is in bits per second, so dividing by 1,000,000
						// gives Mbit/s: 1,000,000,000 gives 1000 (valid) and 10,000,000 gives 10
						// (red row).
						double speed=(double)n.Speed/(1000000);
						//Testlanes require at least 100MB
						if(speed>=100)
							bstatus=true;
						else
							bstatus=false;
						// Each adapter row shows the adapter name and its speed followed by the
						// Mbit unit.
						AddToolItem(bstatus,string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueUnitsFormat,QUARORIO.Localized.Resources.Properties.Resources.Tool_Network,n.Name),string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueUnitsFormat,speed.ToString(),QUARORIO.Localized.Resources.Properties.Resources.Unit_MBit));
					}
				}
			}
			else
			{				
				AddToolItem(bstatus,QUARORIO.Localized.Resources.Properties.Resources.Tool_Network,QUARORIO.Localized.Resources.Properties.Resources.Tool_NoNetwork);
			}
		}

        /// <summary>
        /// Lists every SimdLevel value except None that does not exceed the supported level by enum
        /// order, joined with ", ", then adds a red warning row when that level is not optimal.
        /// </summary>
        private void CheckCPU()
        {
            SimdLevel supportedLevel = _cpuCapabilities.SimdSupportLevel;
            StringBuilder buildString = new StringBuilder();
            foreach (SimdLevel simdLevel in Enum.GetValues(typeof(SimdLevel)))
            {
                // The comparison uses enum order, so if the supported level is the third non-None
                // value, the first three labels are listed.
                if(simdLevel != SimdLevel.None && simdLevel <= supportedLevel)
                {
                    if(buildString.Length > 0)
                        buildString.Append(", ");
                    buildString.Append(QUARORIOLabelAttribute.GetLabelForEnumItem(simdLevel));
                }
            }
            // The SIMD row is red when the level is not optimal; the warning row below then says
            // whether the level is merely suboptimal or insufficient.
            bool isOptimal = _cpuCapabilities.IsSimdLevelOptimal(supportedLevel);
            AddToolItem(isOptimal , QUARORIO.Localized.Resources.Properties.Resources.About_CPU_SIMD_capabilities, buildString.ToString());
            if (!isOptimal)
            {
                bool isAcceptable = _cpuCapabilities.IsSimdLevelAcceptable(supportedLevel);
                AddToolItem(false, QUARORIO.Localized.Resources.Properties.Resources.About_CPU_SIMD_capabilities_warning,
                    isAcceptable ? QUARORIO.Localized.Resources.Properties.Resources.About_CPU_SIMD_capabilities_warning_suboptimal : QUARORIO.Localized.Resources.Properties.Resources.About_CPU_SIMD_capabilities_warning_insufficient);
            }
        }

		/// <summary>
		/// Checks if the os version and the service pack version are at least XP Sp2
		/// </summary>
		private void CheckOS()
		{
			// Starts true, and only the major-version-5 checks below can clear it.
			bool valid=true;
			string name=Environment.OSVersion.VersionString;
			string servicepack=Environment.OSVersion.ServicePack;
            int servicePackLevel = 0;   //default servicepack level
                                       
			//try to convert the version
			string [] versionInfo;
            // Example: "Service Pack 2" splits into three words, and the last word parses to 2; an
            // empty string or a single word keeps the level at 0.
            if (!string.IsNullOrEmpty(servicepack))
            {
                versionInfo = servicepack.Split(SPACE);
                if (versionInfo.Length > 1)
                {
                    try
                    {
                        //Convert the servicepack info e.g. 
                        servicePackLevel = Convert.ToInt32(versionInfo[versionInfo.Length - 1]);
                    }
                    catch (Exception)
                    {
                        // -1 marks an unparseable level, and the check below then skips this OS,
                        // so valid stays true.
                        servicePackLevel = -1;
                    }
                }
            }
            // Only major version 5 is checked: minor 1 (XP) needs level 2 or higher and minor 2
            // needs level 1 or higher; every other version stays valid.
            if (Environment.OSVersion.Version.Major == 5 && servicePackLevel >= 0)
            {
                if (Environment.OSVersion.Version.Minor == 1)//XP
                    if (servicePackLevel < 2)//Valid if service pack level>=2
                        valid = false;
                if (Environment.OSVersion.Version.Minor == 2)
                    if (servicePackLevel < 1)//Valid if service pack level>=1
                        valid = false;
            }
            
            #region FIXED OS INFO
            try
            {
                // The WMI name field is cut at its first '|', and if several objects are returned
                // the last one wins.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from win32_OperatingSystem");
                foreach (ManagementObject co in searcher.Get())
                {
                    name= co["name"].ToString().Split('|')[0];
                    
                }
            }
            catch (NotImplementedException)
            {
                // Without WMI (Mono) the name from Environment.OSVersion is kept.
            }
            #endregion

			// The OS row and the processor-count row share the same valid flag, so an OS failure
			// also turns the processor row red.
			AddToolItem(valid,QUARORIO.Localized.Resources.Properties.Resources.Tool_OperatingSystem,string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueUnitsFormat,name,servicepack));
			AddToolItem(valid,QUARORIO.Localized.Resources.Properties.Resources.Tool_ProcessorCount,Environment.ProcessorCount.ToString());
		}
		#endregion
		/// <summary>
		/// Adds the columns in the order module, version, directory path, information, matching the
		/// subitem order in CreateItem, and creates the image lists shared with the environment
		/// view.
		/// </summary>
		private void InitializeListView()
		{
			// Add columns to the ListView
			System.Windows.Forms.ColumnHeader footer1 = new System.Windows.Forms.ColumnHeader();
			System.Windows.Forms.ColumnHeader footer2 = new System.Windows.Forms.ColumnHeader();
			System.Windows.Forms.ColumnHeader footer3 = new System.Windows.Forms.ColumnHeader();
			System.Windows.Forms.ColumnHeader footer4 = new System.Windows.Forms.ColumnHeader();
			footer1.Text = QUARORIO.Localized.Resources.Properties.Resources.Module;
			footer1.TextAlign=System.Windows.Forms.HorizontalAlignment.Left;
			footer1.Width=170;
			footer2.Text = QUARORIO.Localized.Resources.Properties.Resources.CP_Version;
			footer2.TextAlign=System.Windows.Forms.HorizontalAlignment.Left;
			footer2.Width=80;
			footer4.Text = QUARORIO.Localized.Resources.Properties.Resources.DirectoryPath;
			footer4.TextAlign=System.Windows.Forms.HorizontalAlignment.Left;
			footer4.Width=200;
			footer3.Text = QUARORIO.Localized.Resources.Properties.Resources.Caption_Information;
			footer3.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			// The information column fills the remaining width, e.g. a 600 px list gives
			// 600-80-170-200-24 = 126.
			footer3.Width=m_listView.Width-footer2.Width-footer1.Width- footer4.Width - 24;
			this.m_listView.Columns.Add(footer1);
			this.m_listView.Columns.Add(footer2);
			this.m_listView.Columns.Add(footer4);
			this.m_listView.Columns.Add(footer3);
			
			// Created here, so InitializeEnvironmentListView must run after this method to find
			// them.
			_imageListSmall=new System.Windows.Forms.ImageList();
			_imageListLarge=new System.Windows.Forms.ImageList();
			
			// Define Icons
			System.Drawing.Image tipIcon=QUARORIO.CPTools.Controls.Properties.Resources.state2_finish_32;
			_imageListSmall.Images.Add(tipIcon);
			_imageListLarge.Images.Add(tipIcon);
			
			tipIcon=QUARORIO.CPTools.Controls.Properties.Resources.TIP;
			_imageListSmall.Images.Add(tipIcon);
			_imageListLarge.Images.Add(tipIcon);		
			this.m_listView.LargeImageList= _imageListLarge;
			this.m_listView.SmallImageList= _imageListSmall;	
		}

        /// <summary>
        /// The information column takes the rest of the width, e.g. a 500 px list gives 500-250-24
        /// = 226.
        /// </summary>
        private void InitializeEnvironmentListView()
        {
            // Add columns to the ListView
            System.Windows.Forms.ColumnHeader footer1 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader footer2 = new System.Windows.Forms.ColumnHeader();
            footer1.Text = QUARORIO.Localized.Resources.Properties.Resources.Header_Tool;
            footer1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            footer1.Width = 250;
            footer2.Text = QUARORIO.Localized.Resources.Properties.Resources.Information;
            footer2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            footer2.Width = _environmentListView.Width - footer1.Width - 24;
            this._environmentListView.Columns.Add(footer1);
            this._environmentListView.Columns.Add(footer2);
            
            this._environmentListView.LargeImageList = _imageListLarge;
            this._environmentListView.SmallImageList = _imageListSmall;
        }


		/// <summary>
		/// Adds a manifest-resource image at the next index of both image lists; a missing resource
		/// adds nothing.
		/// </summary>
		private void LoadImage(string sResName)
		{
			System.IO.Stream stream =Assembly.GetExecutingAssembly().GetManifestResourceStream(sResName);
			if(stream!=null)//resource available
			{
				Image image=new Bitmap(stream);
				_imageListSmall.Images.Add(image);
				_imageListLarge.Images.Add(image);
				stream.Dispose();
			}
		}
		/// <summary>
		/// Adds a two-column row to the environment tab; a false flag makes it red italic with icon
		/// 1, and true gives icon 0.
		/// </summary>
		private void AddToolItem(bool bIsValid,String tool,string info)
		{
			ListViewItem item=new ListViewItem(tool);
			item.SubItems.Add(info);
			//check the status
			if(!bIsValid)
			{
				item.ForeColor=Color.Red;
				// The italic font is derived from the module list's font, not from the environment
				// list's font.
				Font font=new Font(this.m_listView.Font,FontStyle.Italic);
				item.Font=font;
				item.ImageIndex=1;
			}
			else
				item.ImageIndex=0;
			this._environmentListView.Items.Add(item);
		}

		/// <summary>
		/// Adds a new Item to the ListView
		/// </summary>
		/// <param name="bIsValid">Is this Item valid</param>
		/// <param name="defaultName">The default name of the item</param>
		/// <param name="sFoundVersion">Version of the Item</param>
		/// <param name="sDirPath">The path to the item</param>
		/// <param name="bIsBeta">Is thi sa beta version?</param>
		/// <param name="bIsDebug">Is this a debug version?</param>
		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, 
							bool bIsBeta, bool bIsDebug)
		{
			// The information column shows the beta/debug text built by BuildAddInfo.
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, BuildAddInfo(bIsBeta, bIsDebug));
		}

		/// <summary>
		/// Adds a new Item with EXPECTED VERSION to the ListView
		/// </summary>
		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, System.Version expectedVersion)
		{
			// The information column shows the expected version in the localized format.
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, string.Format(QUARORIO.Localized.Resources.Properties.Resources.ExpectedVersion  ,expectedVersion));
		}

		/// <summary>
		/// Adds a new Item with a NoVersionInfoFound to the ListView
		/// </summary>
		/// <param name="bIsValid">Is this Item valid</param>
		/// <param name="defaultName">The default name of the item</param>
		/// <param name="sFoundVersion">Version of the Item</param>
		/// <param name="sDirPath">The path to the item</param>
		public ListViewItem CreateVersionNotFoundItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath)
		{
			return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, QUARORIO.Localized.Resources.Properties.Resources.NoVersionInfoFound);
		}


		/// <summary>
		/// Adds a new Item the list view
		/// </summary>
		/// <param name="bIsValid">Is this Item valid?</param>
		/// <param name="defaultName">The default name of the item</param>
		/// <param name="sFoundVersion">Version of the Item</param>
		/// <param name="sDirPath">The path to the item</param>
		/// <param name="sInfoText">Sat some information?</param>
		public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
		{
			// The subitems follow the column order set in InitializeListView: name, found version,
			// path, information.
			ListViewItem item = new ListViewItem(defaultName);
			item.SubItems.Add(sFoundVersion);
			item.SubItems.Add(sDirPath);
            item.SubItems.Add( sInfoText);			
			if(!bIsValid)
			{
				item.ForeColor=Color.Red;
				Font font=new Font(this.m_listView.Font,FontStyle.Italic);
				item.Font=font;
				item.ImageIndex=1;
			}
			else
				item.ImageIndex=0;

            return item;
		}

		/// <summary>
		/// Adds a prebuilt row, e.g. one returned by a CreateItem overload, to the module list.
		/// </summary>
		public void AddItem(ListViewItem item)
		{
			m_listView.Items.Add(item);
		}


        /// <summary>
        /// Adds a new Item the list view
        /// </summary>
        /// <param name="bIsValid">Is this Item valid?</param>
        /// <param name="defaultName">The default name of the item</param>
        /// <param name="sFoundVersion">Version of the Item</param>
        /// <param name="sDirPath">The path to the item</param>
        /// <param name="sInfoText">Sat some information?</param>
        public void AddItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
        {
            ListViewItem item = CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, sInfoText);

            m_listView.Items.Add(item);
        }

		/// <summary>
		/// Add a database item to the io
		/// the database item will contains the db version and the db source 
		/// set before
		/// </summary>
		public void AddDbItem(string defaultName)
		{
			AddItem(true, defaultName,
				this.DbVersion,this.DbSource,string.Empty);
		}
		
		public void AddDbErrorItem(string defaultName, System.Version expectedVersion)
		{
			AddItem(false, defaultName,
				this._sDbVersion,this._sDbPath,
				string.Format(QUARORIO.Localized.Resources.Properties.Resources.ExpectedVersion, expectedVersion));
		}

		public void AddFileErrorItem(bool bIsValid, string defaultName, string sFoundVersion, string sModuleDirPath)
		{
			// The row is always red, with an empty version column and "file not found" as its
			// information.
			AddItem(false, defaultName, string.Empty, sModuleDirPath, QUARORIO.Localized.Resources.Properties.Resources.FileNotFound);
		}


		/// <summary>
		/// Add an error item with an error info
		/// </summary>
		public void AddErrorItem(string defaultName, string errorInfo)
		{
			// The two known keys are replaced by localized text; any other string is shown as
			// given.
			switch (errorInfo)
			{
				case "ManifestNotFound":
					errorInfo = QUARORIO.Localized.Resources.Properties.Resources.ManifestNotFound;
					break;
				case "ClsidManifestMismatch":
					errorInfo = QUARORIO.Localized.Resources.Properties.Resources.ClsidManifestMismatch;
					break;
			}
			AddItem(false, defaultName, string.Empty, string.Empty, errorInfo);
		}


		/// <summary>
		/// Both flags give the localized Beta, a space and Debug; beta alone leaves a trailing
		/// space; neither flag gives an empty string.
		/// </summary>
		private string BuildAddInfo(bool bIsBeta,bool bIsDebug)
		{
			string info = string.Empty;
			if(bIsBeta)
				info = QUARORIO.Localized.Resources.Properties.Resources.Beta + SPACE;
			if(bIsDebug)
				info += QUARORIO.Localized.Resources.Properties.Resources.Debug;
			return info;
		}

		/// <summary>
		/// Checks if the version differs and
		/// changes the info according
		/// </summary>
		public string GetProductVersion()
		{
			// If the baseline version is not blank, it is combined with the product version
			// through the localized format.
			var versionReader = new VersionReader();
			string productVersion = versionReader.ProductVersionStr;

			string baseLineVersion = versionReader.BaseLineVersionStr;
			if (!string.IsNullOrWhiteSpace(baseLineVersion))
			{
				productVersion = string.Format(QUARORIO.Localized.Resources.Properties.Resources.About_ExportDlg_WithBaseLineVersion, productVersion, baseLineVersion);
			}

			return productVersion;
		}

		private void CheckSetup()
		{
			// On a mismatch, a second line is added to the version label and the label turns red
			// italic.
			if(!_moduleVersionChecker.MatchesExecutableVersion())
			{
				this._ProductVersionLabel.Text = string.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, _ProductVersionLabel.Text,
					QUARORIO.Localized.Resources.Properties.Resources.SetupVerAppVerMismatch);
				this._ProductVersionLabel.ForeColor = Color.Red;
				_ProductVersionLabel.Font=new Font(_ProductVersionLabel.Font,FontStyle.Italic);
			}
		}
		#region onClickEventHandler
		private void button_OK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion
		//hotkeys
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 opens the help window and returns true, so the key is not processed further.
			if (keyData == Keys.F1)
			{
				global::BasicTools.Help.QuarorioRipHelp.Instance.OpenHelpWindow(null);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components are disposed, and only for an explicit dispose.
			if(disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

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
			this._ProductInfoTabPage = new System.Windows.Forms.TabPage();			
			this._TradeMarkLabel = new System.Windows.Forms.Label();
			this._AcknowledgementsTabPage = new System.Windows.Forms.TabPage();
            this._EulaTabPage = new System.Windows.Forms.TabPage();
            this._RichTextEula = new System.Windows.Forms.RichTextBox();
            this._environment = new System.Windows.Forms.TabPage();
            this._environmentListView = new System.Windows.Forms.ListView();
			((System.ComponentModel.ISupportInitialize)(this._ProductLogoPictureBox)).BeginInit();
			this._AboutTabControl.SuspendLayout();
			this._ProductInfoTabPage.SuspendLayout();
			this._EulaTabPage.SuspendLayout();
            this._environment.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.m_listView, "m_listView");
			this.m_listView.HideSelection = false;
			this.m_listView.MultiSelect = false;
			this.m_listView.Name = "m_listView";
			this.m_listView.ShowGroups = false;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.View = System.Windows.Forms.View.Details;
            resources.ApplyResources(this._ProductVersionLabel, "_ProductVersionLabel");
            this._ProductVersionLabel.Name = "_ProductVersionLabel";
            resources.ApplyResources(this._InfoLabel, "_InfoLabel");
            this._InfoLabel.Name = "_InfoLabel";
            resources.ApplyResources(this._VersionDateLabel, "_VersionDateLabel");
            this._VersionDateLabel.Name = "_VersionDateLabel";
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            resources.ApplyResources(this._CopyrightLabel, "_CopyrightLabel");
            this._CopyrightLabel.Name = "_CopyrightLabel";
            resources.ApplyResources(this._IndJpegGrpLabel, "_IndJpegGrpLabel");
            this._IndJpegGrpLabel.Name = "_IndJpegGrpLabel";
            this._IndJpegGrpLabel.UseCompatibleTextRendering = true;
            resources.ApplyResources(this._ProductLogoPictureBox, "_ProductLogoPictureBox");
            this._ProductLogoPictureBox.Name = "_ProductLogoPictureBox";
            this._ProductLogoPictureBox.TabStop = false;
            resources.ApplyResources(this._AboutTabControl, "_AboutTabControl");
            this._AboutTabControl.Controls.Add(this._ProductInfoTabPage);
            this._AboutTabControl.Controls.Add(this._AcknowledgementsTabPage);
            this._AboutTabControl.Controls.Add(this._EulaTabPage);
            this._AboutTabControl.Controls.Add(this._environment);
            this._AboutTabControl.Name = "_AboutTabControl";
            this._AboutTabControl.SelectedIndex = 0;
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
            resources.ApplyResources(this._TradeMarkLabel, "_TradeMarkLabel");
            this._TradeMarkLabel.Name = "_TradeMarkLabel";
            this._TradeMarkLabel.UseCompatibleTextRendering = true;
            resources.ApplyResources(this._AcknowledgementsTabPage, "_AcknowledgementsTabPage");
            this._AcknowledgementsTabPage.Name = "_AcknowledgementsTabPage";
            this._AcknowledgementsTabPage.UseVisualStyleBackColor = true;
            this._EulaTabPage.Controls.Add(this._RichTextEula);
            resources.ApplyResources(this._EulaTabPage, "_EulaTabPage");
            this._EulaTabPage.Name = "_EulaTabPage";
            this._EulaTabPage.UseVisualStyleBackColor = true;
            resources.ApplyResources(this._RichTextEula, "_RichTextEula");
            this._RichTextEula.Name = "_RichTextEula";
            this._environment.Controls.Add(this._environmentListView);
            resources.ApplyResources(this._environment, "_environment");
            this._environment.Name = "_environment";
            this._environment.UseVisualStyleBackColor = true;
            resources.ApplyResources(this._environmentListView, "_environmentListView");
            this._environmentListView.HideSelection = false;
            this._environmentListView.MultiSelect = false;
            this._environmentListView.Name = "_environmentListView";
            this._environmentListView.ShowGroups = false;
            this._environmentListView.UseCompatibleStateImageBehavior = false;
            this._environmentListView.View = System.Windows.Forms.View.Details;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.button_OK;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this._AboutTabControl);
			this.Controls.Add(this._IndJpegGrpLabel);
			this.Controls.Add(this.button_OK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QUARORIOAboutBoxDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this._ProductLogoPictureBox)).EndInit();
			this._AboutTabControl.ResumeLayout(false);			
			this._ProductInfoTabPage.ResumeLayout(false);			
			this._EulaTabPage.ResumeLayout(false);
            this._environment.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
