/*
 * Declares product and licensing contracts. A base type holds a serial number and an Encrypt
 * method. A product info contract adds two-step initialization, license queries, printer license
 * reservation, branding text and images and a license update event, and a main variant adds a
 * begin/end first check pair.
 */
using System;
using System.Drawing;
using CPTools.ProductInfo.Enums;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.ProductInfo
{
    using Image = global::System.Drawing.Image;
    public interface IDongleSecurity
    {
        string SerialNumber { get; }

        string Encrypt(string message);
    }

    /// <summary>
    /// IDongleSecurity is listed again although IProductInfo already extends it, and the repeat
    /// adds no members.
    /// </summary>
    public interface IMainProductInfo : IProductInfo, IDongleSecurity
    {
        bool BeginFirstCheck();

        bool EndFirstCheck();
    }

    public interface IProductInfo : IDongleSecurity
    {
        /// <summary>
        /// BeginInit and EndInit form a two-step start, and only EndInit returns a flag.
        /// </summary>
        void BeginInit(bool lightVersion);
        bool EndInit();

        void ReleasePrinterLicense();

        bool IsTokenConnected();

        void ShowLicUpdateDlg(IntPtr winHandle, bool directCall, bool shouldShowUi);
        void ForceUpdate();
        void CleanUp();

        String ProductCaption { get; }
        Icon ProductIcon { get; }
     
        /// <summary>
        /// TryIsLicenseAvailable returns nothing, while the IsLicenseAvailable overloads return a
        /// flag for a Licenses value or a raw uint id.
        /// </summary>
        void TryIsLicenseAvailable(Licenses licID);
        bool IsLicenseAvailable(Licenses licID);
        bool IsLicenseAvailable(uint licID);

        UInt32 GlobalClicks { get; }
        UInt32 GlobalTimer { get; }
        UInt32 UintSerNumber { get; }
        bool IsPrinterLicenseAvailable(UInt32 licID);

        Image ProductSplash { get; }
        Image ProductLogo { get; }
        String ProductCopyright { get; }

        Licenses HasFileOutLicense();

        Image GetProductSplash(int productID);
        Image GetProductLogo(int productID);
        string GetProductCopyrightString(int productID);

        String CompanyWebAddress { get; }
        String CompanyWebLogo { get; }
        String CompanyName { get; }
        String CompanyShortName { get; }
        String ProductTradeMark { get; }

        Image LogoBadge { get; }

        String OEMAcknowledgement { get; }

        OEMPartners OEMPartner { get; }

        /// <summary>
        /// These methods work per printer Guid. Reserving and freeing a cookie both take a license
        /// id together with a Guid.
        /// </summary>
        bool CheckPrinter(Guid guid);

        bool CheckAndUsePrinter(Guid guid);
        bool ReservePrinterCookie(uint licID, Guid guid);
        bool FreePrinterCookie(uint licID, Guid guid);

        bool IsMxProfileLicenseAvailable(ProfileExtensionType ext, MxProfileType profileType);

        string ConnectorDescription { get; }
        string ConnectServerDescription { get; }
        bool IsRemoteProofOnlyLicenseAvailable();

        bool IsImpositionProoferLicenseAvailable();
       
        /// <summary>
        /// Handlers receive plain EventArgs, so the event carries no update details.
        /// </summary>
        event EventHandler<EventArgs> LicenseUpdate;

        Bitmap GetProductSpecificIcon(ProductSpecificIcons icon);

        void GetDongleInformation(out bool isNFR, out bool isWhiteListed, out bool isBlackListed);
    }

}
