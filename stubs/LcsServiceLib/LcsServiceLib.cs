// Stand-in for the licence service (the LCS COM server "Interop.LcsServiceLibNET4" and its
// licence id table "LicDataTypes") that the program asks for dongle licences, printer licences,
// the serial number and the OEM partner. The licence service is not present here: this
// stand-in ALWAYS REFUSES. Every licence and printer licence is reported as not available, no
// printer licence can be taken, used or released, there is no serial number (0), no OEM partner
// (0), no global clicks or timer, no licence id for any name and no encryption.
using System;

namespace LicDataTypes
{
    /// <summary>
    /// Licence ids the program asks for by name. The numbers are the stand-in's own: the
    /// service refuses every id alike.
    /// </summary>
    public enum LIC : uint
    {
        LIC_EMTOOL = 3000,
        LIC_EMBASEONEJOB = 3001,
    }
}

namespace Interop.LcsServiceLibNET4
{
    /// <summary>
    /// Licence model of the dongle.
    /// </summary>
    public enum LicModelType
    {
        LicModelType_Retail,
        LicModelType_NFR_WHITE,
        LicModelType_NFR_BLACK,
        LicModelType_NFR_STANDARD,
        LicModelType_BETA,
        LicModelType_EDU,
    }

    /// <summary>
    /// The licence service.
    /// </summary>
    public interface Service
    {
        void Encrypt(string message, out string encrypted);
        void GetProductUpdate(string productType, out string productUrl);
        void RegisterProduct(string productType, string version);
        void UnregisterProduct(string productType);
        void GetLicenseID(string name, out uint id);
        void ReleasePrinterLicenses();
        void UpdatePrinterManager();
        void ForceUpdate();
        void IsLicenseAvailableEx(uint licenseId, uint flags, out int available);
        void GetOemInformation(out uint oemId, out string oemName);
        void GetGlobalId(out uint globalId);
    }

    /// <summary>
    /// The licence service with global counters and printer licences.
    /// </summary>
    public interface IServiceEx2 : Service
    {
        void GetGlobalClicks(out uint clicks);
        void GetGlobalTimer(out uint timer);
        void GetLicenseModel(out LicModelType model);
        void CheckPrinterLicenseEx(uint licenseId, out int available);
        void TakePrinterLicenseId(uint licenseId, Guid printer, out int taken);
        void ReleasePrinterLicenseId(uint licenseId, Guid printer, out int released);
        void CheckPrinterLicenseId(Guid printer, out int available);
        void UsePrinterLicenseId(Guid printer, out int used);
    }

    /// <summary>
    /// The stand-in service: it refuses everything.
    /// </summary>
    public class ServiceClass : IServiceEx2
    {
        public void Encrypt(string message, out string encrypted)
        {
            encrypted = string.Empty;
        }

        public void GetProductUpdate(string productType, out string productUrl)
        {
            productUrl = string.Empty;
        }

        public void RegisterProduct(string productType, string version)
        {
        }

        public void UnregisterProduct(string productType)
        {
        }

        public void GetLicenseID(string name, out uint id)
        {
            // no licence has a name here
            id = uint.MaxValue;
        }

        public void ReleasePrinterLicenses()
        {
        }

        public void UpdatePrinterManager()
        {
        }

        public void ForceUpdate()
        {
        }

        public void IsLicenseAvailableEx(uint licenseId, uint flags, out int available)
        {
            available = 0;
        }

        public void GetOemInformation(out uint oemId, out string oemName)
        {
            oemId = 0;
            oemName = string.Empty;
        }

        public void GetGlobalId(out uint globalId)
        {
            globalId = 0;
        }

        public void GetGlobalClicks(out uint clicks)
        {
            clicks = 0;
        }

        public void GetGlobalTimer(out uint timer)
        {
            timer = 0;
        }

        public void GetLicenseModel(out LicModelType model)
        {
            model = LicModelType.LicModelType_Retail;
        }

        public void CheckPrinterLicenseEx(uint licenseId, out int available)
        {
            available = 0;
        }

        public void TakePrinterLicenseId(uint licenseId, Guid printer, out int taken)
        {
            taken = 0;
        }

        public void ReleasePrinterLicenseId(uint licenseId, Guid printer, out int released)
        {
            released = 0;
        }

        public void CheckPrinterLicenseId(Guid printer, out int available)
        {
            available = 0;
        }

        public void UsePrinterLicenseId(Guid printer, out int used)
        {
            used = 0;
        }
    }
}
