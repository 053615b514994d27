/*
 * Describes one drag-and-drop mode: the dragged item's type and object, current and default
 * effects, sender and receiver controls, and a test matching two modes.
 */
using System;
using System.Windows.Forms;

namespace BasicTools.DragDrop
{
  public interface IDragDropData
  {
	Type DragItemType {get;}
	Object DragItemObject {get; set;}
	DragDropEffects CurrentEffect { get; set; }
	DragDropEffects DefaultEffect { get;  }
	Control Sender { get; set; }
	Control Receiver { get; set; }
	DragEventArgs DragDropEventArgs { get; set; }
	bool	IsDragDropMatch (IDragDropData dragDropData);
  }
}
