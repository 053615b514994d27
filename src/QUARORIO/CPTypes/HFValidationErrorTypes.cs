/*
 * Validation errors for hotfolder setup: more than one workflow, differing printers, or a path
 * already in use, each localized under a resource key equal to its name.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  public enum HFValidationErrorTypes
  {
    [QUARORIOLabel("Have more than one workflow", SearchValue = "HF_OneWf" , ResourceType = typeof(Resources))]
    HF_OneWf,

    [QUARORIOLabel("Have different printers", SearchValue = "HF_DiffPrinters", ResourceType = typeof(Resources))]
    HF_DiffPrinters,

    [QUARORIOLabel("Hotfolder path is already used", SearchValue = "HF_PathAlreadyInUse", ResourceType = typeof(Resources))]
    HF_PathAlreadyInUse
  }
}
