using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.QuarorioResult
{
    [Guid("8D40D306-BC7D-43da-9FE7-2594FA53BFDD")]
    public enum QuarorioResultType : int
    {
        /// <summary>
        /// Zero is UnknownError, so an unassigned field reads as an error, never as Success.
        /// </summary>
        UnknownError = 0,
        Success = 1,
        UnspecTrace = 2,
        UnspecWarning = 3,
        Exception = 4,
        SucceededWithWarning = 5,
        JobElementNotAllowedToAddAsChildError = 6,
        DefaultSettingsNotPresent = 7,
        FrameLayoutError = 8,
        Custom = 9,
        InvalidLicense = 10,
        JobDataCorrupted = 11,
        SerializationError = 12,
        DeserializationError = 13,
        InvalidArgument = 14,
        InvalidObjectState = 15,
        FrameVerticalTranslationNotAllowedWarning = 16,
        /// <summary>
        /// Values are explicit; append new types after NotFound (17).
        /// </summary>
        NotFound = 17
    }
}
