using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  /// <summary>
  /// The Guid fixes this enum's COM identity. Values are implicit, Minimum=0 through Maximum=4, so
  /// inserting a member renumbers every member after it.
  /// </summary>
  [global::System.Runtime.InteropServices.Guid("29BAE97F-6BEC-4dfa-B7BA-596D93025013")]
  public enum ImagePreviewQuality
  {
    /// <summary>
    /// Gets Minimum quality image preview
    /// </summary> 
    [QUARORIOLabel ("Minimum", SearchValue = "Minimum", ResourceType = typeof(Properties.Resources))]
    Minimum,    
    /// <summary>
    /// Gets Low quality image preview
    /// </summary> 
    [QUARORIOLabel ("Low", SearchValue = "Low", ResourceType = typeof(Properties.Resources))]
    Low,
    /// <summary>
    /// Gets Medium quality image preview
    /// </summary>
    [QUARORIOLabel ("Medium", SearchValue = "Medium", ResourceType = typeof(Properties.Resources))]
    Medium,
    /// <summary>
    /// Gets High quality image preview
    /// </summary>
    [QUARORIOLabel ("High", SearchValue = "High", ResourceType = typeof(Properties.Resources))]
    High,
    /// <summary>
    /// Gets Maximum quality image preview
    /// </summary>
    [QUARORIOLabel ("Maximum", SearchValue = "Maximum", ResourceType = typeof(Properties.Resources))]
    Maximum
  }                                                                                                     
}
