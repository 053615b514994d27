namespace CPTools.Controller.LogsProcessing
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Management;
  using System.Net.NetworkInformation;
  using System.Reflection;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml.Serialization;

  using BasicTools.Version;

  using QUARORIO.CPInterop;
  using QUARORIO.CPTypes.ProductInfo;
  using QUARORIO.Localized.Resources.Properties;


  /// <summary>
  /// Encapsulates a behavior needed to manage About dialog content.
  /// </summary>
  public class QuarorioAssemblyAbout : IQuarorioAssemblyAbout, IVersionCheckerInfo
  {
    #region Members

    /// <summary>
    /// ModuleVersionChecker class instance
    /// </summary>
    private ModuleVersionChecker _moduleVersionChecker;

    private readonly IInteropCpuCapabilities _cpuCapabilities;

    private readonly IProductInfo _productInfo;

    /// <summary>
    /// Where the .exe file has been installed to.
    /// </summary>
    private readonly string _sInstDirPath;

    /// <summary>
    ///  Where the Database is saved
    /// </summary>
    private readonly string _sDbPath = string.Empty;

    /// <summary>
    /// Info text status of the whole product
    /// </summary>
    private readonly string _infoText;

    /// <summary>
    /// list of modules, order should remain unchanged
    /// </summary>
    private readonly List<Modul> _modules;

    /// <summary>
    /// list of tools, order should remain unchanged
    /// </summary>
    private readonly List<Tool> _tools;

    /// <summary>
    /// Instance of Serializer object 
    /// </summary>
    private readonly XmlSerializer _serializer;

    #region Constants

    /// <summary>
    /// Default version string, when nothing is found
    /// </summary>
    private const string DEFAULT_VERSION_STR = "0.0.0.0";

    /// <summary>
    /// Space separator
    /// </summary>
    private const char SPACE = ' ';

    const string ABOUT_XML_STR = "aboutCP05.xml";

    #endregion Constants
    #endregion Members

    #region Constructors

    public QuarorioAssemblyAbout(IInteropCpuCapabilities cpuCapabilities, IProductInfo productInfo)
    {
      _cpuCapabilities = cpuCapabilities;
      _productInfo = productInfo;

      // Location ends in the assembly file name; cutting after the last separator keeps the
      // trailing separator, so the directory path always ends with one (e.g. "C:\App\x.dll"
      // becomes "C:\App\").
      _sInstDirPath = Assembly.GetExecutingAssembly().Location;
      _sInstDirPath = _sInstDirPath.Substring(0, _sInstDirPath.LastIndexOf(Path.DirectorySeparatorChar.ToString()) + 1);

      _infoText = String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, Resources.About_SerialNumber, _productInfo.SerialNumber);

      _tools = new List<Tool>();
      _modules = new List<Modul>();

      _serializer = new XmlSerializer(typeof(VersionInformation));
    }
    #endregion Constructors

    #region Properties

    public string DbVersion
    {
      get
      {
        return DEFAULT_VERSION_STR;
      }
    }

    public string DbSource
    {
      get
      {
        return _sDbPath;
      }
    }

    #endregion Properties

    #region Methods

    public void MakeAboutCheckXml(string path)
    {
      // The XML file name passed here goes to the module checker, while the serialized result is
      // written to the path given by the caller.
      StartModuleCheck(ABOUT_XML_STR);

      // FileMode.Create overwrites an existing file at this path.
      using (FileStream fs = new FileStream(path, FileMode.Create))
      {
        _serializer.Serialize(fs, VersionInformation.Instance);
      }
    }

    void StartModuleCheck(string sVersionInfoXmlFile)
    {
      try
      {
        // The checker receives this instance as its callback target, so items it reports arrive
        // through AddItem and the other Add methods into _modules.
        _moduleVersionChecker = new ModuleVersionChecker(this, _sInstDirPath, sVersionInfoXmlFile);

        // This must run before CheckModules: it clears _modules and _tools, so any item added
        // earlier would be lost.
        PrepareSerializationObject(new VersionReader().ProductVersionStr, _moduleVersionChecker.Version.ToString(), _moduleVersionChecker.Date, _productInfo.ProductCopyright, _infoText);

        // Any exception from the checker is swallowed, so the tool check and the export still run,
        // with whatever modules were added before the failure.
        _moduleVersionChecker.CheckModules();
      }
      catch (Exception)
      {
      }

      // Tools are checked after the try block, so OS, network and CPU entries appear even when the
      // module check failed.
      StartToolCheck();

      FinishSerializationPreparing();
    }

    void FinishSerializationPreparing()
    {
      // Copies the collected lists into the shared VersionInformation instance; MakeAboutCheckXml
      // serializes that instance right after this.
      VersionInformation.Instance.Modules = _modules.ToArray();
      VersionInformation.Instance.Environment.Tools = _tools.ToArray();
    }

    /// <summary>
    /// Tools are things on the host system, that are no modules but which are still needed 
    /// by the product or can make problems
    /// </summary>
    void StartToolCheck()
    {
      CheckOS();
      CheckNetwork();
      CheckCPU();
    }

    /// <summary>
    /// Tests if a valid network connection exists and if, what speed it has.
    /// </summary>
    void CheckNetwork()
    {
      bool exists = NetworkInterface.GetIsNetworkAvailable();
      if (exists)
      {
        // Check Speed
        List<NetworkInterface> networks = new List<NetworkInterface>(NetworkInterface.GetAllNetworkInterfaces());
        foreach (NetworkInterface network in networks)
        {
          if (network.NetworkInterfaceType != NetworkInterfaceType.Loopback)
          {
            // Speed is in bits per second, so dividing by one million gives Mbit/s; 1,000,000,000
            // gives 1000.
            double speed = network.Speed / (1000.0 * 1000.0);
            // Each non-loopback interface is marked valid only at 100 Mbit/s or more; 10 Mbit/s
            // gives an invalid entry.
            if (speed >= 100)
            {
              exists = true;
            }
            else
            {
              exists = false;
            }

            // make tool entry
            AddExportToolItem(exists, string.Format(Resources.ValueUnitsFormat, Resources.Tool_Network, network.Name), String.Format(Resources.ValueUnitsFormat, speed, Resources.Unit_MBit));
          }
        }
      }
      else
      {
        // make tool entry
        AddExportToolItem(exists, Resources.Tool_Network, Resources.Tool_NoNetwork);
      }
    }

    void CheckCPU()
    {
      SimdLevel capabilities = _cpuCapabilities.SimdSupportLevel;

      StringBuilder supportedSimdEnumerationStringBuilder = new StringBuilder();

      foreach (SimdLevel simdLevel in Enum.GetValues(typeof(SimdLevel)))
      {
        // note - order of SimdLevel enum items is important for this check!
        if (simdLevel != SimdLevel.None && simdLevel <= capabilities)
        {
          if (supportedSimdEnumerationStringBuilder.Length > 0)
            supportedSimdEnumerationStringBuilder.Append(@", ");

          supportedSimdEnumerationStringBuilder.Append(QUARORIO.Tools.Attributes.QUARORIOLabelAttribute.GetLabelForEnumItem(simdLevel));
        }
      }

      bool isSimdLevelOptimal = _cpuCapabilities.IsSimdLevelOptimal(capabilities);

      // make tool entry
      AddExportToolItem(isSimdLevelOptimal, Resources.About_CPU_SIMD_capabilities, supportedSimdEnumerationStringBuilder.ToString());

      // A second, always-invalid entry explains whether the level is still acceptable or
      // insufficient.
      if (isSimdLevelOptimal == false)
      {
        // make tool entry
        AddExportToolItem(false,
          Resources.About_CPU_SIMD_capabilities_warning,
          _cpuCapabilities.IsSimdLevelAcceptable(capabilities)
            ? Resources.About_CPU_SIMD_capabilities_warning_suboptimal
            : Resources.About_CPU_SIMD_capabilities_warning_insufficient);
      }
    }

    void CheckOS()
    {
      bool isValid = true;

      string OSDescription = Environment.OSVersion.VersionString;
      string servicePack = Environment.OSVersion.ServicePack;

      // Because Version Nr. in string is incorrect
      int service = 0;

      // The service pack number is taken from the last space-separated word, e.g. "Service Pack 3"
      // gives 3; a last word that is not a number gives -1, which skips the version rule below.
      if (servicePack != null && servicePack != String.Empty)
      {
        string[] split = servicePack.Split(SPACE);
        if (split.Length > 1)
        {
          try
          {
            service = Convert.ToInt32(split[split.Length - 1]);
          }
          catch (Exception)
          {
            service = -1;
          }
        }
      }

      // Only major version 5 is checked: minor 1 needs service pack 2 or later, and minor 2 needs
      // service pack 1 or later.
      if (Environment.OSVersion.Version.Major == 5 &&
         service >= 0)
      {
        switch (Environment.OSVersion.Version.Minor)
        {
          case 1: // click the logo n root node, look for Version String:Example 5.1.2600 Service Pack 3.
            if (service < 2)
            {
              isValid = false;
            }
            break;
          case 2:
            if (service < 1)
            {
              isValid = false;
            }
            break;
        }
      }

      // get specific OS name
      try
      {
        ManagementObjectSearcher searcher = new ManagementObjectSearcher(new WqlObjectQuery("select * from win32_OperatingSystem"));

        // The WMI name has extra parts after '|', and only the text before it is kept; with several
        // results the last one wins.
        foreach (ManagementObject managementObject in searcher.Get())
        {
          OSDescription = managementObject["name"].ToString().Split('|')[0];
        }
      }
      catch (NotImplementedException)
      {
        // Without WMI (Mono) the name from Environment.OSVersion is kept.
      }

      // make tool entry
      AddExportToolItem(isValid, Resources.Tool_OperatingSystem, string.Format(Resources.ValueUnitsFormat, OSDescription, servicePack));
      // make tool entry
      AddExportToolItem(isValid, Resources.Tool_ProcessorCount, Environment.ProcessorCount.ToString());
    }

    /// <summary>
    /// Builds a string that is part of the ListView Name and about dialog version information.
    /// </summary>
    /// <param name="bIsBeta">Info to check if version is beta version.</param>
    /// <param name="bIsDebug">Info to check if version is a debug version.</param>
    /// <returns>String that can be added to list.</returns>
    private string BuildAddInfo(bool bIsBeta, bool bIsDebug)
    {
      string sAddinfo = string.Empty;

      if (bIsBeta)
      {
        // The trailing space separates the beta text from the debug text when both are set.
        sAddinfo = Resources.Beta + @" ";
      }

      if (bIsDebug)
      {
        sAddinfo = sAddinfo + Resources.Debug;
      }

      return sAddinfo;
    }

    private void PrepareSerializationObject(string execVer, string setupVer, string date, string copyright, string serialNum)
    {
      // Clearing here resets the lists of a previous run, because one instance can build the
      // report more than once.
      _modules.Clear();
      _tools.Clear();

      VersionInformation.Instance.ProductName = _productInfo.ProductCaption;

      VersionInformationProductVersion vpv = new VersionInformationProductVersion
      {
        ExecVersion = execVer,
        SetupVersion = setupVer,
        VersionDate = date
      };

      VersionInformation.Instance.ProductVersion = vpv;

      VersionInformation.Instance.ProductCopyright = copyright;
      VersionInformation.Instance.SerialNumber = serialNum;

      // A fresh Environment object is needed before FinishSerializationPreparing sets its Tools.
      VersionInformation.Instance.Environment = new VersionInformationEnvironment();
    }

    /// <summary>
    /// Creates an item for a standard checked module.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sDirPath">Path to the module.</param>
    /// <param name="bIsBeta">True, if module is build with beta status.</param>
    /// <param name="bIsDebug">True, if module is build in debug mode.</param>
    /// <returns>ListView Item to Add to About List.</returns>
    public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, bool bIsBeta, bool bIsDebug)
    {
      return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, BuildAddInfo(bIsBeta, bIsDebug));
    }

    /// <summary>
    /// Creates an item for a module with an expected version, but not found version.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sDirPath">Path to the module.</param>
    /// <param name="expectedVersion">Expected version, if no version information was found.</param>
    /// <returns>ListView Item to Add to About List.</returns>
    public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, Version expectedVersion)
    {
      return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, string.Format(Resources.ExpectedVersion, expectedVersion));
    }

    /// <summary>
    /// Creates an item for a module with an expected version, but not found version.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sDirPath">Path to the module.</param>
    /// <returns>ListView Item to Add to About List.</returns>
    public ListViewItem CreateVersionNotFoundItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath)
    {
      return CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, Resources.NoVersionInfoFound);
    }

    /// <summary>
    /// Creates a custom about item.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sDirPath">Path to the module.</param>
    /// <param name="sInfoText">Custom about information text.</param>
    /// <returns>ListView Item to Add to About List.</returns>
    public ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
    {
      // create item and set content
      ListViewItem newListItem = new ListViewItem(defaultName);

      newListItem.SubItems.Add(sFoundVersion);
      newListItem.SubItems.Add(sDirPath);

      newListItem.SubItems.Add(sInfoText);

      // set Icon for status indication. 
      if (!bIsValid)
      {
        // Image index 1 marks an error and 0 marks all good; AddItem reads validity back from this
        // index.
        newListItem.ImageIndex = 1;   // error
      }
      else
      {
        newListItem.ImageIndex = 0;   // all good
      }

      // return item
      return newListItem;
    }

    /// <summary>
    /// Adds an item that was built by CreateItem() to the exported module list.
    /// </summary>
    /// <param name="item">Item to add to List.</param>
    public void AddItem(ListViewItem item)
    {
      // Assumes the item came from CreateItem, which adds sub items 1 to 3 as version, path and
      // info text.
      AddExportItem(item.ImageIndex == 0 /*isValid*/, item.Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text);
    }

    /// <summary>
    /// Adds custom Item to the exported module list. This method is used for database to set the version to 0.0.0.0
    /// and to use a differnet dbPath direction.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sDirPath">Path to the module.</param>
    /// <param name="sInfoText">Custom about information text.</param>
    public void AddItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText)
    {
      AddItem(CreateItem(bIsValid, defaultName, sFoundVersion, sDirPath, sInfoText));
    }

    /// <summary>
    /// Creates a default item for the Database.
    /// </summary>
    /// <param name="defaultName">Module name.</param>
    public void AddDbItem(string defaultName)
    {
      AddItem(true, defaultName, DEFAULT_VERSION_STR, _sDbPath, string.Empty);
    }

    /// <summary>
    /// Creates an error item for the Database.
    /// </summary>
    /// <param name="defaultName">Module name.</param>
    /// <param name="expectedVersion">Expected version, if no version information was found.</param>
    public void AddDbErrorItem(string defaultName, Version expectedVersion)
    {
      AddItem(false, defaultName, DEFAULT_VERSION_STR, _sDbPath, string.Format(Resources.ExpectedVersion, expectedVersion));
    }

    /// <summary>
    /// Creates a error item for a file that was not found.
    /// </summary>
    /// <param name="bIsValid">True, if module was found and has the correct version.</param>
    /// <param name="defaultName">Module name.</param>
    /// <param name="sFoundVersion">Found module version.</param>
    /// <param name="sModuleDirPath">Path to the module.</param>
    public void AddFileErrorItem(bool bIsValid, string defaultName, string sFoundVersion, string sModuleDirPath)
    {
      AddItem(false, defaultName, string.Empty, sModuleDirPath, Resources.FileNotFound);
    }

    public void AddErrorItem(string defaultName, string errorInfo)
    {
      switch (errorInfo)
      {
        // Known error codes are turned into localized text; any other text is passed through as it
        // is.
        case @"ManifestNotFound":
          errorInfo = Resources.ManifestNotFound;
          break;
        case @"ClsidManifestMismatch":
          errorInfo = Resources.ClsidManifestMismatch;
          break;
      }

      AddItem(false, defaultName, string.Empty, string.Empty, errorInfo);
    }

    void AddExportItem(bool bIsValid, string name, string sFoundVersion, string sDirPath, string sInfoText)
    {
      Modul mod = new Modul
      {
        IsValid = bIsValid,
        Name = name,
        Version = sFoundVersion,
        DirectoryPath = sDirPath,
        Information = sInfoText
      };

      _modules.Add(mod);
    }

    void AddExportToolItem(bool bIsValid, string tool, string info)
    {
      Tool t = new Tool
      {
        IsValid = bIsValid,
        Name = tool,
        Information = info
      };

      _tools.Add(t);
    }
    #endregion Methods
  }
}
