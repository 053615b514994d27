/*
 * Adds file handling to profile data: a file name, a temporary flag, Open, Save and SaveAs. Only
 * SaveAs returns an IQuarorioResult, and CreateNew returns another IProfile.
 */
using System;

using QUARORIO.ColorDomain;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Shared.Measurement
{
    [CLSCompliant(false)]
    public interface IProfile : IProfileData
    {
        #region Properties

        String FileName { get; set; }

        Boolean IsTemporary { get; set; }

        Boolean HasDetails { get; }

        DeviceType MeasurementDeviceType { get; }

        #endregion
        #region Methods

        void Open();

        void Save();

        IQuarorioResult SaveAs(String fName);

        IProfile CreateNew();

        #endregion
    }
}
