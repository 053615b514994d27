/*
 * Lists the progress phases an action response can report; each member carries a label attribute
 * with a default text, the resources type and the key used to look up localized text.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// An extension of ProgressManaged.PredefinedPhases
  /// </summary>
  public enum CpResponsePhases
  {
    /// <summary>
    /// Members take implicit values from 0 (Initialising) to 13 (RotatingImage), so reordering or
    /// inserting a member changes the number of every later member.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Initialising", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Initialising")]
    Initialising,
    /// <summary>
    /// The SearchValue keys are resource names, so renaming a member leaves its key as it is;
    /// changing a key needs a matching resource entry.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOLabel("PrepairingRip", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_PrepairingRip")]
    PrepairingRip,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("PrepairingToPrint", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_PrepairingToPrint")]
    PrepairingToPrint,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Pending", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Pending")]
    Pending,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Printing", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Printing")]
    Printing,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Transmitting", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Transmitting")]
    Transmitting,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("WaitingForDevice", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_WaitingForDevice")]
    WaitingForDevice,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Drying", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Drying")]
    Drying,         
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Measuring", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_Measuring")]
    Measuring,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("PrintingLabels", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_PrintingLabels")]
    PrintingLabels,
    /// <summary>
    /// Paused has the default text WaitingForUserInteraction and looks up the PrintingPaused key,
    /// so its member name, default text and key all differ.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOLabel("WaitingForUserInteraction", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_PrintingPaused")]
    Paused,
    /// <summary>
    /// Hold and Done use bare keys without the JobList_StatusEx_ prefix that the other members
    /// share.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Hold", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "Hold")]
    Hold,
    [QUARORIO.Tools.Attributes.QUARORIOLabel("Done", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "Done")]
    Done,
    /// <summary>
    /// RotatingImage is last with value 13; adding new phases after it keeps all existing values
    /// unchanged.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOLabel("RotatingImage", ResourceType = typeof(QUARORIO.PrnShared.Properties.Resources), SearchValue = "JobList_StatusEx_RotatingImage")]
    RotatingImage
  }
}
