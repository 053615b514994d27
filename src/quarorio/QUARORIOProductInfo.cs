namespace quarorio
{
    using quarorio.Modules;
    using System;
    using System.Drawing;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Reflection;

    using QUARORIO.CPTypes;
    using QUARORIO.CPInterop;
    using ProductInfo = QUARORIO.CPTypes.ProductInfo;
    using global::BasicTools.Logging;
    using QUARORIO.Localized.Resources;

    internal class QUARORIOProductInfo : IGMGModule
    {
        /// <summary>
        /// Single ampersands are doubled because Windows Forms text treats a lone '&amp;' as a
        /// mnemonic marker and shows '&amp;&amp;' as one literal ampersand.
        /// </summary>
        private const string AMPERSAND = "&";
        private const string DOUBLE_AMPERSAND = "&&";
        /// <summary>
        /// Matches ProductInfo_InstanceMethod so that it can run through BeginInvoke and EndInvoke;
        /// p receives the product type and s the global id.
        /// </summary>
        private delegate bool ProductInfoDelegate(out int p, out uint s);
        private ProductInfoDelegate _productInfoDelegate;
        /// <summary>
        /// Null until LoadAsync is first called; IsLoading, IsLoaded and WaitUntilLoaded all depend
        /// on it.
        /// </summary>
        private IAsyncResult _IAsyncResult = null;
        private Exception _Exception = null;
        private int _productID;
        /// <summary>
        /// Holds the global id read from the licence service, which is the number that SerialNumber
        /// formats.
        /// </summary>
        private uint _s = 0;
        private uint _oemID = 0;

        // Copyright string
        const string COPYRIGHT_STR = "Copyright {0}. {1}. All rights reserved";
        const string COPYRIGHT_FILE = "Copyright Notices and Acknowledgements.htm";

        // Company names
        const string COMPANY_NAME = "QUARORIO GmbH && Co. KG";
        const string COMPANY_NAME_SHORT = "QUARORIO";
        const string COMPANY_NAME_BRILANIX = "DRAVONOR Graphic Solutions Corporation";
        const string COMPANY_NAME_BRILANIX_SHORT = "BRILANIX";
        const string COMPANY_NAME_HP = "Velvito-Calmelix, Inc";
        const string COMPANY_NAME_HP_SHORT = "IXVEVO";

        // Product names
        const string COLORPROOF_APP_STR = "QUARORIO ColorProof 5";
        const string COLORPROOF_APP_UNKNOWN = "ColorProof 5";
        const string DOTPROOF_APP_STR = "QUARORIO DotProof 5";
        const string FLEXOPROOF_APP_STR = "QUARORIO FlexoProof 5";
        const string PRIMOJET_APP_STR = "TALVOTO Primojet";
        const string HP_APP_STR = "IXVEVO SmartStream Color Manager Proof Module";

        /// <summary>
        /// Shared by every instance; it is null when the COM object could not be created, and
        /// IsValid reports that case.
        /// </summary>
        static global::Interop.LcsServiceLibNET4.Service _lcsService;
        QUARORIO.CPInterop.IInteropCpuCapabilities _cpuCapabilities = null;

        /// <summary>
        /// A failure to create the COM object is swallowed so that the type still initializes.
        /// Later licence calls on the null reference throw a NullReferenceException, which surfaces
        /// from EndInvoke in WaitUntilLoaded.
        /// </summary>
        static QUARORIOProductInfo()
        {
            // should not fail unless LCS is not installed
            try
            {
                _lcsService = new global::Interop.LcsServiceLibNET4.ServiceClass();
            }
            catch
            {
                _lcsService = null;
            }
        }

        #region IGMGModule Members

        public string ServiceName
        {
            get { return Properties.Resources.INFOLIBSERVICENAME; }
        }

        public int ProductID
        {
            get
            {
                return _productID;
            }
        }

        public static bool IsValid
        {
            get
            {
                return _lcsService != null;
            }
        }

        /// <summary>
        /// Converts the stored uint through int to the enum, so an id with no matching member still
        /// yields a value; that value simply matches none of the named cases.
        /// </summary>
        public ProductInfo.OEMPartners OEMPartner
        {
            get { return (ProductInfo.OEMPartners)(int)this._oemID; }
        }

        public Icon ProductIcon
        {
            get
            {
                return GetProductIcon();
            }
        }

        public string ProductCaption
        {
            get
            {
                return GetProductCaption();
            }
        }

        public string ProductCopyright
        {
            get
            {
                return GetCopyrightString();
            }
        }

        public string OEMAcknoledgement
        {
            get
            {
                return COPYRIGHT_FILE;
            }
        }

        public string SerialNumber
        {
            get
            {
                return GetSerialNumberString();
            }
        }

        public string CompanyName
        {
            get
            {
                return GetCompanyNameString();
            }
        }

        /// <summary>
        /// Fills the localized trademark template with the short company name as argument 0 and the
        /// full name as argument 1, both chosen by OEM partner.
        /// </summary>
        public string ProductTradeMark
        {
            get { return String.Format(QUARORIO.Localized.Resources.Properties.Resources.Trademark_Statement, CompanyShortName, CompanyName); }
        }

        public string CompanyShortName
        {
            get
            {
                return GetCompanyShortNameString();
            }
        }

        public IInteropCpuCapabilities CpuCapabilities
        {
            get
            {
                // Created on first access and reused by this instance afterwards.
                if (this._cpuCapabilities == null)
                {
                    this._cpuCapabilities = new CpuCapabilities();
                }

                return this._cpuCapabilities;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by LoadAsync. It reads the global id first and then
        /// the OEM and licence information. It also writes both results straight into the fields,
        /// so ProductID and SerialNumber are correct as soon as it finishes, before any EndInvoke.
        /// </summary>
        protected bool ProductInfo_InstanceMethod(out int p, out uint s)
        {
            bool isLicensed = false;

            try
            {
                s = GetProductID();
                p = GetProductInformation();
                _productID = p;
                _s = s;
            }
            catch (Exception excep)
            {
                throw excep;
            }

            return isLicensed;
        }

        private uint GetProductID()
        {
            uint serId;
            ((global::Interop.LcsServiceLibNET4.IServiceEx2)_lcsService).GetGlobalId(out serId);

            return serId;
        }

        /// <summary>
        /// GetOemInformation fills _oemID before the licence lookup. This order matters because the
        /// overload below switches on OEMPartner, which is derived from that field.
        /// </summary>
        private int GetProductInformation()
        {
            string oemName = string.Empty;

            ((global::Interop.LcsServiceLibNET4.IServiceEx2)_lcsService).GetOemInformation(out this._oemID, out oemName);


            return GetProductInformation(GetLicensedProduct());
        }

        /// <summary>
        /// OEM_ICSProofingSystem gives 1 whatever the licence, LCS_OEM_QUARORIO and OEM_IPG go
        /// through the licence table, and any other partner gives 0. Licences missing from the
        /// inner switch, such as CP_NotLicensed, CP_Proofer or CP_Light_NoMA_PS, also leave 0.
        /// </summary>
        private int GetProductInformation(ProductInfo.Licenses licencedProduct)
        {
            int pType = 0;
            switch (this.OEMPartner)
            {
                case ProductInfo.OEMPartners.OEM_ICSProofingSystem:
                    pType = 1;
                    break;

                case ProductInfo.OEMPartners.LCS_OEM_QUARORIO:
                case ProductInfo.OEMPartners.OEM_IPG:
                    switch (licencedProduct)
                    {
                        case ProductInfo.Licenses.CP_Light_NoMA_Max:
                        case ProductInfo.Licenses.CP_Light_NoMA:
                        case ProductInfo.Licenses.CP_Prepress_Multi:
                        case ProductInfo.Licenses.CP_Light_NoMA_Max_PS:
                        case ProductInfo.Licenses.CP_Light_NoMA_PS_Flex:
                            pType = 2;
                            break;
                        case ProductInfo.Licenses.CP_Light:
                        case ProductInfo.Licenses.CP_Color:
                        case ProductInfo.Licenses.CP_Prepress:
                            pType = 3;
                            break;

                        case ProductInfo.Licenses.CP_Basic:
                            pType = 4;
                            break;

                        case ProductInfo.Licenses.CP_Prepress_Small:
                        case ProductInfo.Licenses.CP_Light_Small:
                        case ProductInfo.Licenses.CP_Light_PS_Small:
                        case ProductInfo.Licenses.CP_Light_PS:
                        case ProductInfo.Licenses.CP_Light_PS_Max:
                        case ProductInfo.Licenses.CP_Light_Max:
                            pType = 5;
                            break;
                        case ProductInfo.Licenses.CP_FlexoProof: // Flexo
                            pType = 9;
                            break;
                    }

                    // For OEM_IPG the licence result is overwritten with 8 when CP_Proofer_Multi
                    // is licensed and 6 otherwise, so the inner switch decides the type only for
                    // LCS_OEM_QUARORIO.
                    if (ProductInfo.OEMPartners.OEM_IPG == this.OEMPartner)
                    {
                        bool hpPrecisionLicense = CheckLicense(ProductInfo.Licenses.CP_Proofer_Multi);

                        if (hpPrecisionLicense)
                        {
                            pType = 8;  // Product icon = DOT
                        }
                        else
                        {
                            pType = 6;
                        }
                    }
                    break;

            }

            return pType;
        }

        // look for a valid licence in a particular order and returns it
        // returns CP_NotLicensed if no license is valid
        private ProductInfo.Licenses GetLicensedProduct()
        {
            // Array order is priority order, and the first entry the service confirms wins; for
            // example, if CP_Light and CP_Basic are both valid, CP_Light is returned because it
            // comes earlier.
            ProductInfo.Licenses[] licensesOrderByPriority = { ProductInfo.Licenses.CP_FlexoProof, //Flexo
                                                             ProductInfo.Licenses.CP_Prepress_Multi,
                                                            
                                                             ProductInfo.Licenses.CP_Light_NoMA,
                                                             ProductInfo.Licenses.CP_Light_NoMA_Max,


                                                             ProductInfo.Licenses.CP_Light_NoMA_PS_Flex, 
                                                             ProductInfo.Licenses.CP_Light_NoMA_PS,
                                                             ProductInfo.Licenses.CP_Light_NoMA_Max_PS,

                                                             ProductInfo.Licenses.CP_Light,
                                                             ProductInfo.Licenses.CP_Prepress, 
                                                             ProductInfo.Licenses.CP_Color,
                                                             ProductInfo.Licenses.CP_Basic, 
                                                             ProductInfo.Licenses.CP_Light_Max,
                                                             ProductInfo.Licenses.CP_Light_PS,
                                                             ProductInfo.Licenses.CP_Light_PS_Max,  
                                                             ProductInfo.Licenses.CP_Prepress_Small,
                                                             ProductInfo.Licenses.CP_Light_Small,
                                                             ProductInfo.Licenses.CP_Light_PS_Small, 
                                                             ProductInfo.Licenses.CP_Proofer, 
                                                             ProductInfo.Licenses.CP_Light_NoMA_Small, 
                                                         };

            // FindIndex stops at the first match, so the service is queried entry by entry only
            // until one passes, or for every entry when none does; -1 means nothing is licensed.
            int i = Array.FindIndex(licensesOrderByPriority, lic => (CheckLicense(lic)));

            if (i >= 0)
            {
                return licensesOrderByPriority[i];
            }

            return ProductInfo.Licenses.CP_NotLicensed;
        }

        // returns true if has a valid license for specified product
        private bool CheckLicense(ProductInfo.Licenses lic)
        {
            // The licence enum value is passed as its uint code, and any nonzero result counts as
            // available.
            int licIsValid;

            ((global::Interop.LcsServiceLibNET4.IServiceEx2)_lcsService).IsLicenseAvailableEx((uint)lic, 0, out licIsValid);

            return licIsValid != 0;
        }

        public bool IsLoading
        {
            // True only between LoadAsync and the end of the worker; false before LoadAsync is
            // ever called.
            get { return _IAsyncResult != null && !_IAsyncResult.IsCompleted; }
        }

        public bool IsLoaded
        {
            get
            {
                if (_Exception != null) throw _Exception;
                // Becomes true once the worker ends, whether or not it threw; a thrown exception
                // comes out only through WaitUntilLoaded.
                return _IAsyncResult != null && _IAsyncResult.IsCompleted;
            }
        }

        public void WaitUntilLoaded()
        {

            // Calling this before LoadAsync throws rather than returning at once.
            if (_IAsyncResult == null) throw new Exception("LoadAsync not called");

            if (!_IAsyncResult.IsCompleted)
            {
                _IAsyncResult.AsyncWaitHandle.WaitOne();
            }

            // EndInvoke writes the out values again and rethrows any exception the worker raised,
            // such as a licence service failure. Call it only once per LoadAsync, because a second
            // EndInvoke on the same result throws.
            _productInfoDelegate.EndInvoke(out _productID, out _s, _IAsyncResult);
        }

        public Exception Exception
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void LoadAsync()
        {
            // Each call starts a new worker and replaces the previous result handle. The out
            // arguments here are not written at this point; they are filled later by EndInvoke and
            // by the worker's own field writes.
            _productInfoDelegate = new ProductInfoDelegate(ProductInfo_InstanceMethod);
            _IAsyncResult = _productInfoDelegate.BeginInvoke(out _productID, out _s, null, null);
        }
        #endregion

        /// <summary>
        /// Gets product icon
        /// </summary>
        private Icon GetProductIcon()
        {
            Icon icon = null;
            // Types 2, 3, 6, 7 and 8 use embedded icons. Any other value, including 0 before
            // loading, first tries an icon file under the Product folder of the application base
            // directory. If that file cannot be loaded, it falls back to the embedded icon.
            switch (_productID)
            {
                case 2:
                    icon = Properties.Resources.FlexoProofIcon;
                    break;
                case 3:
                    icon = Properties.Resources.DotProofIcon;
                    break;

                case 6:
                case 8:
                    icon = Properties.Resources.DOT;
                    break;

                case 7:
                    icon = Properties.Resources.ColorProofIcon;
                    break;

                default:
                    try
                    {
                        icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + @"Product\ColorProof.ico");
                    }
                    catch (Exception)
                    {
                        icon = Properties.Resources.ColorProofIcon;
                    }
                    break;
            }
            return icon;
        }

        /// <summary>
        /// gets the product name string
        /// </summary>
        private string GetProductCaption()
        {
            string productName = string.Empty;

            // Uses the same cases as the icon. Any other type, including 0 before loading, gets
            // COLORPROOF_APP_UNKNOWN.
            switch (_productID)
            {
                case 2:
                    productName = FLEXOPROOF_APP_STR;
                    break;

                case 3:
                    productName = DOTPROOF_APP_STR;
                    break;

                case 6:
                case 8:
                    productName = PRIMOJET_APP_STR;
                    break;

                case 7:
                    productName = HP_APP_STR;
                    break;

                default:
                    try
                    {
                        productName = COLORPROOF_APP_UNKNOWN;
                    }
                    catch (Exception)
                    {
                        productName = COLORPROOF_APP_STR;
                    }
                    break;
            }

            return productName;
        }

        private string GetSerialNumberString()
        {
            StringBuilder numStrAdj = new StringBuilder(_s.ToString());
            // Left-pads the decimal id with zeros to ten digits, the width of the largest uint; a
            // ten-digit id gets no padding because the count is zero or less.
            var countUntilMaxLicenseNumberLenght = 10 - numStrAdj.Length;

            for (var counter = 0; counter < countUntilMaxLicenseNumberLenght; counter++)
            {
                numStrAdj.Insert(0, "0");
            }

            // Each insert shifts the later positions, so indices 1, 5 and 9 put a dot after the
            // first digit and then after each further group of three. Id 1234567 becomes
            // 0001234567, then 0.001234567, 0.001.234567 and finally 0.001.234.567.
            numStrAdj.Insert(1, ".");
            numStrAdj.Insert(5, ".");
            numStrAdj.Insert(9, ".");

            //at any outcome, the formatted license number has the following format: 0.000.000.000
            return numStrAdj.ToString();
        }

        /// <summary>
        /// get the copyright message
        /// </summary>
        private string GetCopyrightString()
        {
            string copyrightMessage = string.Empty;

            object[] asa = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if ((asa != null) && (0 < asa.Length))
            {
                if (asa[0] is AssemblyCopyrightAttribute)
                {
                    AssemblyCopyrightAttribute aca = (AssemblyCopyrightAttribute)asa[0];
                    copyrightMessage = aca.Copyright;

                    // For these two partners the assembly text is replaced by the template, filled
                    // with the partner's company name and the first hyphenated digit range in the
                    // original text. Both digit runs may be empty, so a bare '-' also matches, and
                    // with no hyphen at all the range is empty.
                    if ((_oemID == (uint)ProductInfo.OEMPartners.OEM_IPG) || (_oemID == (uint)ProductInfo.OEMPartners.OEM_HP))
                    {
                        const string pattern = @"[0-9]*-[0-9]*";
                        RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace;
                        Regex r = new Regex(pattern, options);
                        Match m = r.Match(copyrightMessage);
                        string foundValue = string.Empty;

                        if (m.Success)
                        {
                            foundValue = m.Value;
                        }
                        copyrightMessage = String.Format(COPYRIGHT_STR, this.CompanyName, foundValue);
                    }

                    copyrightMessage = copyrightMessage.Replace(AMPERSAND, DOUBLE_AMPERSAND); //concat deactivate ampersand remove
                }
            }

            return copyrightMessage;
        }

        private string GetCompanyNameString()
        {
            // Any partner other than OEM_IPG and OEM_HP, including the default before loading,
            // gets the first company name.
            string copyrightMessage = COMPANY_NAME;

            if (this.OEMPartner == ProductInfo.OEMPartners.OEM_IPG)
            {
                copyrightMessage = COMPANY_NAME_BRILANIX;
            }
            else if (this.OEMPartner == ProductInfo.OEMPartners.OEM_HP)
            {
                copyrightMessage = COMPANY_NAME_HP;
            }

            return copyrightMessage;
        }

        private string GetCompanyShortNameString()
        {
            // Uses the same partner selection as GetCompanyNameString but returns the short form
            // of each name.
            string copyrightMessage = COMPANY_NAME_SHORT;

            if (this.OEMPartner == ProductInfo.OEMPartners.OEM_IPG)
            {
                copyrightMessage = COMPANY_NAME_BRILANIX_SHORT;
            }
            else if (this.OEMPartner == ProductInfo.OEMPartners.OEM_HP)
            {
                copyrightMessage = COMPANY_NAME_HP_SHORT;
            }

            return copyrightMessage;
        }
    }
}
