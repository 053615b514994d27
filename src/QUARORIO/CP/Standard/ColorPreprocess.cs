/*
 * Holds the color-conversion settings for one color space and links instances into a singly linked
 * chain identified by string keys. The two-argument constructor attaches a new item behind a given
 * previous item, and the copy constructor rebuilds the whole chain from a source onward.
 * GetItemForKey walks the chain from the item it is called on until a key matches.
 * GetColorSpaceDisplayStr maps the four known keys to localized names. Instances serialize to XML
 * under the root ConvertImage, and the chain link is excluded from that.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.CP.Standard
{
    [Serializable, XmlRoot("ConvertImage")]
    public sealed class ColorPreprocess : SyncItemBase, IColorPreprocess
    {
        #region Constants

        /// <summary>
        /// Keys recognized by GetColorSpaceDisplayStr; matching is exact and case-sensitive, so a
        /// key of "CMYK" gets no display name.
        /// </summary>
        private const string CMYK_STR = "cmyk";
        private const string RGB_STR = "rgb";
        private const string GRAY_STR = "gray";
        private const string LAB_STR = "lab";

        #endregion

        // fields ....................................................................

        #region fields

        private string _inputProfileMX = string.Empty;
        private string _inputProfileICC = string.Empty;
        private EmbeddedICCProfile _useEmbedded;
        private string _outputProfileICC = string.Empty;
        private ProfileType _profileType;
        private ICCRenderingIntent _renderingIntent = ICCRenderingIntent.icAbsoluteColorimetric;
        private bool _inUse = false;

        private string _key = string.Empty;
        /// <summary>
        /// Next item in the chain, with null marking the end; nextItem carries XmlIgnore, so the
        /// chain is never written to XML.
        /// </summary>
        private IColorPreprocess _nextColorPreprocess = null;

        #endregion

        /// <summary>
        /// XmlSerializer needs this constructor; the item starts with an empty key and no
        /// successor.
        /// </summary>
        public ColorPreprocess() { }

        /// <summary>
        /// Only prevItem.nextItem is set and this item's successor stays null, so any item that
        /// prevItem already pointed to is dropped from the chain rather than moved behind this one.
        /// A null prevItem starts a new chain.
        /// </summary>
        public ColorPreprocess(string key, IColorPreprocess prevItem)
        {
            this._key = key;
            if (prevItem != null)
                prevItem.nextItem = this;
        }

        /// <summary>
        /// After copying the settings and key, this recurses through source.nextItem so the copy
        /// gets its own new items. For A→B→C it builds A'→B'→C', and the recursion depth equals the
        /// chain length.
        /// </summary>
        public ColorPreprocess(IColorPreprocess source)
        {
            _profileType = source.TypeOfProfile;
            _inputProfileMX = source.InputProfileMX;
            _inputProfileICC = source.InputProfileICC;
            _useEmbedded = source.UseEmbedded;
            _outputProfileICC = source.OutputProfileICC;
            _renderingIntent = source.RenderingIntent;
            _inUse = source.InUse;
            _key = source.Key;

            if (source.nextItem != null)
            {
                _nextColorPreprocess = new ColorPreprocess(source.nextItem);
            }
        }

        public EmbeddedICCProfile UseEmbedded
        {
            get
            {
                return _useEmbedded;
            }
            set
            {
                _useEmbedded = value;
            }
        }

        public ProfileType TypeOfProfile
        {
            get
            {
                return _profileType;
            }

            set
            {
                _profileType = value;
            }
        }

        public string InputProfileMX
        {
            get { return _inputProfileMX; }
            set { _inputProfileMX = value; }
        }

        public string InputProfileICC
        {
            get { return _inputProfileICC; }
            set { _inputProfileICC = value; }
        }

        /// <summary>
        /// Derived only from UseEmbedded: true for every value other than DefinedProfile; to change
        /// it, set UseEmbedded.
        /// </summary>
        public bool UseEmbeddedICC
        {
            get { return _useEmbedded != EmbeddedICCProfile.DefinedProfile; }
            set { }
        }

        public string OutputProfileICC
        {
            get
            {
                return _outputProfileICC;
            }

            set
            {
                // Outpur profile can not be an .mxn profile
                if (Path.GetExtension(value) == ".mxn")
                    return;

                // The extension comparison is exact, so a name ending in ".MXN" is accepted. A
                // rejected value keeps the previous profile and reports nothing. A null value
                // passes the check and is stored.
                _outputProfileICC = value;
            }
        }

        public ICCRenderingIntent RenderingIntent
        {
            get
            {
                return _renderingIntent;
            }
            set
            {
                _renderingIntent = value;
            }
        }

        public bool InUse
        {
            get
            {
                return _inUse;
            }

            set
            {
                _inUse = value;
            }
        }

        #region IChainableColorprocessItem

        [XmlIgnore]
        public IColorPreprocess nextItem
        {
            get
            {
                return _nextColorPreprocess;
            }
            set
            {
                _nextColorPreprocess = value;
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Checks this item first and then recurses into the rest of the chain, returning the first
        /// exact key match in listMember, or null when none matches. Success is returned whether or
        /// not a match was found. An exception at this level is traced, clears listMember and
        /// becomes an error result.
        /// </summary>
        public IQuarorioResult GetItemForKey(string key, out IColorPreprocess listMember)
        {
            listMember = null;

            try
            {
                if (_key == key)
                {
                    listMember = this;
                }
                else if (_nextColorPreprocess != null)
                {
                    _nextColorPreprocess.GetItemForKey(key, out listMember);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                Trace.Write(ex.ToString());

                listMember = null;

                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Returns an empty string for any key other than the four constants; _key must be non-null
        /// because Equals is called on it.
        /// </summary>
        public string GetColorSpaceDisplayStr()
        {
            string displayName = string.Empty;

            if (_key.Equals(CMYK_STR))
            {
                displayName = Resources.Cmyk;
            }
            else if (_key.Equals(RGB_STR))
            {
                displayName = Resources.Rgb;
            }
            else if (_key.Equals(GRAY_STR))
            {
                displayName = Resources.Gray;
            }
            else if (_key.Equals(LAB_STR))
            {
                displayName = Resources.Lab;
            }

            return displayName;
        }
    }
}
