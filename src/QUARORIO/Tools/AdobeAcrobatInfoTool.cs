using System;

namespace QUARORIO.Tools
{
    /// <summary>
    /// ToolTable which provides informations about the Acrobat Version
    /// </summary>
    public class AdobeAcrobatInfoTool
    {

        #region helper methodes
            
        /// <summary>
        /// Fixed COM class ID in braced registry form, returned as text.
        /// </summary>
        public static string GetPDFPreviewActiveX()
        {
            return "{CA8A9780-280D-11CF-A24D-444553540000}";
        }
        #endregion
    }
}
