using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTools.Diagnostics
{
  ///<summary>
  /// select trace to write
  ///</summary>
  [Serializable]
  [ComVisible(false)]
  public enum PreviewImageTraceType
  {
    ///<summary>
    /// tarce normal preview image
    ///</summary>
    TraceAsImage,
    ///<summary>
    /// trace image tree as xml 
    ///</summary>
    TraceImageTreeXml,
    ///<summary>
    /// trace softproof monitor binary image as xml
    ///</summary>
    TraceSoftproofXml
  }
}
