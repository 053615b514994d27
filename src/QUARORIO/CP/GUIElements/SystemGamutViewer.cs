using System;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// System page with the connection to the external Gamut Viewer program: the path of its
    /// executable, which the settings object stores as soon as it is changed.
    /// </summary>
    public class SystemGamutViewer : SystemPageBase
    {
        private string _shownApplicationPath = string.Empty;

        protected override QUARORIOPropertyPage GetPropertyObject()
        {
            _shownApplicationPath = _cpSystem.GamutViewerSettings.GamutViewerApplicationPath;
            return new QUARORIOPropertyPage(new object[] { _cpSystem.GamutViewerSettings }, (Type)null, (string[])null, false, (string[])null, (string[])null);
        }

        /// <summary>
        /// The page is built again when the stored path differs from the one shown.
        /// </summary>
        protected override bool UpdateProperties()
        {
            return !string.Equals(_shownApplicationPath, _cpSystem.GamutViewerSettings.GamutViewerApplicationPath, StringComparison.Ordinal);
        }

        public override SystemTabPageType SystemTabPageType
        {
            get { return SystemTabPageType.GamutViewer; }
        }
    }
}
