/*
 * Exposes five cloud storage values as plain properties, each marked for display. Alongside them
 * sit string constants: a display name, an id, and one InfoDetailsKey name per property; the class
 * itself uses only the display name, in its attributes.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    /// <summary>
    /// Holds cloud storage credentials for the settings display. Unlike GalvaFenSettings, its setters
    /// notify nothing, so changes stay in this object until a caller reads them.
    /// </summary>
    public class CPAmazonS3Settings
    {
        /// <summary>
        /// Used as both category and group name in every attribute below, so all five properties
        /// carry the same category and group.
        /// </summary>
        public const string AmazonS3Settings = "Amazon S3 Settings";
        public const string AmazonS3SettingsId = "AmazonS3Settings";
        /// <summary>
        /// Each key equals its property's name; AccessKeyInfoDetailsKey, for example, is
        /// "AccessKey", though that property is labelled "Key".
        /// </summary>
        public const string UserInfoDetailsKey = "User";
        public const string AccessKeyInfoDetailsKey = "AccessKey";
        public const string SecretKeyInfoDetailsKey = "SecretKey";
        public const string BucketInfoDetailsKey = "Bucket";
        public const string RegionInfoDetailsKey = "Region";


        /// <summary>
        /// Fields start null, not string.Empty as in GalvaFenSettings, so a reader must allow null
        /// values.
        /// </summary>
        private string _user;
        [QUARORIOEnumGroup(new string[] { AmazonS3Settings })]
        [QUARORIODisplay("User", AmazonS3Settings, "Sets the User.", DisplayNameSearchValue = "CPAmazonS3Settings_User", CategoryNameSearchValue = "CPAmazonS3Settings_Category", DisplayDescriptionSearchValue = "CPAmazonS3Settings_User_description", Priority = (ushort)4, ResourceType = typeof(Resources))]
        public string User { get { return _user; } set { _user = value; } }

        private string _accessKey;
        /// <summary>
        /// Priority 1; in priority order the properties run Secret Key 0, Key 1, Bucket 2, Region
        /// 3, User 4.
        /// </summary>
        [QUARORIOEnumGroup(new string[] { AmazonS3Settings })]
        [QUARORIODisplay("Key", AmazonS3Settings, "Sets the Key.", DisplayNameSearchValue = "CPAmazonS3Settings_Key", CategoryNameSearchValue = "CPAmazonS3Settings_Category", DisplayDescriptionSearchValue = "CPAmazonS3Settings_Key_description", Priority = (ushort)1, ResourceType = typeof(Resources))]
        public string AccessKey { get { return _accessKey; } set { _accessKey = value; } }

        private string _secretKey;
        /// <summary>
        /// The only property here with MaskPassword set.
        /// </summary>
        [QUARORIOEnumGroup(new string[] { AmazonS3Settings })]
        [QUARORIODisplay("Secret Key", AmazonS3Settings, "Sets the Secret Key.", DisplayNameSearchValue = "CPAmazonS3Settings_SecretKey", CategoryNameSearchValue = "CPAmazonS3Settings_Category", DisplayDescriptionSearchValue = "CPAmazonS3Settings_SecretKey_description", MaskPassword = true, Priority = (ushort)0, ResourceType = typeof(Resources))]
        public string SecretKey { get { return _secretKey; } set { _secretKey = value; } }

        private string _bucket;
        [QUARORIOEnumGroup(new string[] { AmazonS3Settings })]
        [QUARORIODisplay("Bucket", AmazonS3Settings, "Sets the Bucket.", DisplayNameSearchValue = "CPAmazonS3Settings_Bucket", CategoryNameSearchValue = "CPAmazonS3Settings_Category", DisplayDescriptionSearchValue = "CPAmazonS3Settings_Bucket_description", Priority = (ushort)2, ResourceType = typeof(Resources))]
        public string Bucket { get { return _bucket; } set { _bucket = value; } }

        private string _region;
        [QUARORIOEnumGroup(new string[] { AmazonS3Settings })]
        [QUARORIODisplay("Region", AmazonS3Settings, "Sets the Region.", DisplayNameSearchValue = "CPAmazonS3Settings_Region", CategoryNameSearchValue = "CPAmazonS3Settings_Category", DisplayDescriptionSearchValue = "CPAmazonS3Settings_Region_description", Priority = (ushort)3, ResourceType = typeof(Resources))]
        public string Region { get { return _region; } set { _region = value; } }
    }
}
