/*
 * Email provider choice, None as 0 or Microsoft as 1, each with a localized label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum EmailProviders
  {
    [QUARORIOLabel("None", SearchValue = "None", ResourceType = typeof(Properties.Resources))]
    None,

    [QUARORIOLabel("Microsoft", SearchValue = "Microsoft", ResourceType = typeof(Properties.Resources))]
    Microsoft
  }
}
