using System;
using System.Resources;
using System.Runtime.InteropServices;

using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  /// <summary>
  /// COM-visible with a fixed Guid and implicit values, Waiting=0 through HeldWaitngForConfig=21.
  /// Inserting or reordering shifts every later number, so add new members at the end.
  /// </summary>
  [Guid("BADFA6BF-FAED-4109-B5A8-F623493DB07B")]
  [ComVisible(true)]
  public enum PrintStatus
  {
    [QUARORIOLabel("Waiting", SearchValue = "Waiting", ResourceType = typeof(Resources))]
    Waiting,

    [QUARORIOLabel("Ready", SearchValue ="Ready", ResourceType = typeof(Resources))]
    Ready,

    [QUARORIOLabel("Held", SearchValue = "Held", ResourceType = typeof(Resources))]
    Held,

    [QUARORIOLabel("Processing", SearchValue = "Processing", ResourceType = typeof(Resources))]
    Processing,

    /// <summary>
    /// The SearchValue is Error2, not Error.
    /// </summary>
    [QUARORIOLabel("Error", SearchValue = "Error2", ResourceType = typeof(Resources))]
    Error,

    [QUARORIOLabel("Canceled", SearchValue = "Canceled", ResourceType = typeof(Resources))]
    Canceled,

    [QUARORIOLabel("Waiting To Finish", SearchValue = "WaitForFinish", ResourceType = typeof(Resources))]
    WaitForFinish,

    [QUARORIOLabel("Finished", SearchValue = "Finished", ResourceType = typeof(Resources))]
    Finished,

    [QUARORIOLabel("Preprocessing", SearchValue = "Preprocessing", ResourceType = typeof(Resources))]
    Preprocessing,

    [QUARORIOLabel("Waiting For User Action", SearchValue = "WaitForUserAction", ResourceType = typeof(Resources))]
    WaitForUserAction,

    [QUARORIOLabel("In Rip", SearchValue = "InRip", ResourceType = typeof(Resources))]
    InRip,

    /// <summary>
    /// Member Init uses the key "Initialising" and the label "Initializing".
    /// </summary>
    [QUARORIOLabel("Initializing", SearchValue = "Initialising", ResourceType = typeof(Resources))]
    Init,
    
    [QUARORIOLabel("Nesting", SearchValue = "Nesting", ResourceType = typeof(Resources))]
    Nesting,

    [QUARORIOLabel("Drying", SearchValue = "Drying", ResourceType = typeof(Resources))]
    Drying,
        
    [QUARORIOLabel("Measuring", SearchValue = "Measuring", ResourceType = typeof(Resources))]
    Measuring,

    [QUARORIOLabel("Preparing To Measure", SearchValue = "PrepareMeasuring", ResourceType = typeof(Resources))]
    PrepareMeasuring,
    
    /// <summary>
    /// Shows the same "Finished" label as Finished (7). Only the member name and key tell InHistory
    /// (16) apart.
    /// </summary>
    [QUARORIOLabel("Finished", SearchValue = "InHistory", ResourceType = typeof(Resources))]
    InHistory, 
    
    [QUARORIOLabel("Nesting Canceled", SearchValue = "NestingCanceled", ResourceType = typeof(Resources))]
    NestingCanceled,

    [QUARORIOLabel("Nesting Printed", SearchValue = "NestingPrinted", ResourceType = typeof(Resources))]
    NestingPrinted,

    [QUARORIOLabel("Nesting Deleted", SearchValue = "NestingDeleted", ResourceType = typeof(Resources))]
    NestingDeleted,

    [QUARORIOLabel("Finished, Images Deleted", SearchValue = "InHistoryImagesDeleted", ResourceType = typeof(Resources))]
    InHistoryImagesDeleted,

    [QUARORIOLabel("Waiting for Manual Configuration", SearchValue = "HeldWaitngForConfig", ResourceType = typeof(Resources))]
    HeldWaitngForConfig
  }
}
