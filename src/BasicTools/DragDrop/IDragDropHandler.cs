/*
 * Declares a handler that turns Windows Forms controls into drag senders or receivers and maps
 * mouse-button and modifier-key combinations to drop effects, with ready-made data modes for
 * common payloads.
 */
using System;
using System.Windows.Forms;

namespace BasicTools.DragDrop
{
  /// <summary>
  /// Each value is a distinct bit, so one argument can carry a combination, e.g. MouseRight |
  /// KeyCtrl = 0x0002 | 0x0008 = 0x000A.
  /// </summary>
  [Flags]
  public enum EffectModifiers
  {
    MouseLeft			= (0x0001),
    MouseRight		= (0x0002),
    KeyShift			= (0x0004),
    KeyCtrl				= (0x0008), 
    MouseMiddle		= (0x0010),
    KeyAlt				= (0x0020)
  }

  public interface IDragDropHandler
  {
    void MakeReceiver (Control receiver, DragDropHandler.HandleDragDrop receiveHandler, params IDragDropData[] dragDropModes);

    void MakeSender (Control sender, DragDropHandler.GetDragDropData dragDropDataDelegate);
    
    void AddEffectModiffier (EffectModifiers effectModiffier, DragDropEffects effect);

    void RemoveEffectModiffier (EffectModifiers effectModiffier, DragDropEffects effect);

    /// <summary>
    /// The eight ready-made modes pair directory, file, text and XML data with either copy or move.
    /// </summary>
    IDragDropData DirInfoCopy { get; }

    IDragDropData DirInfoMove { get; }

    IDragDropData FileInfoCopy { get; }

    IDragDropData FileInfoMove { get; }
    
    IDragDropData TextCopy { get; }

    IDragDropData TextMove { get; }

    IDragDropData XmlCopy { get; }

    IDragDropData XmlMove { get; }
  }
}
