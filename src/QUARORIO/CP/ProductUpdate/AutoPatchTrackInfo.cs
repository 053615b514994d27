/*
 * Holds one notifier record: which notifier ran and why, the installed version string, the target
 * update data and the user's response, as a settable object for Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using QUARORIO.CPTypes.ProductInfo;


namespace QUARORIO.CP.ProductUpdate
{
    public class AutoPatchTrackInfo
    {
        #region Constructors
        public AutoPatchTrackInfo() { }

        /// <summary>
        /// IsMoreInfoLinkClicked and NotifierUserAction are not set here, so they stay false and
        /// the enum default until assigned.
        /// </summary>
        public AutoPatchTrackInfo(NotifierType notifierType, NotifierCause notifierCause, string currentProductVersion, ProductUpdateData targetProductVersion)
        {
            NotifierType = notifierType;
            CurrentProductVersion = currentProductVersion;
            TargetProductVersion = targetProductVersion;
            NotifierCause = notifierCause;
        } 
        #endregion

        /// <summary>
        /// Written to JSON as the member name rather than its number, like NotifierCause and
        /// NotifierUserAction.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public NotifierType NotifierType { get; set; }
        public string CurrentProductVersion { get; set; }
        public ProductUpdateData TargetProductVersion { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public NotifierCause NotifierCause { get; set; }
        public bool IsMoreInfoLinkClicked { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public NotifierUserAction NotifierUserAction { get; set; }
    }
}
