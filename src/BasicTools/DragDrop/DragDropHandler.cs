/*
 * Keeps one registry of controls that start drags and one of controls that accept drops, and
 * routes their mouse and drag events to shared handlers. A left-button press on a sender records a
 * small box around the pointer. When the pointer leaves that box, the sender's delegate supplies
 * the payload and a drag starts that carries it under a private format. On a receiver, each
 * drag-enter, drag-over and drop turns the incoming data into a payload and picks the effect from
 * the held keys. The payload only gets through if one of the receiver's modes matches it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BasicTools.DragDrop
{
  /// <summary>
  /// Drag and drop between the program's controls and from the Explorer. A sender gives the data
  /// to drag when the mouse is dragged off it with the left button; a receiver accepts what matches
  /// one of its modes (type of the payload and effect) and passes it to its handler with sender
  /// and receiver set. Dropped files, folders and text from other programs arrive as
  /// List&lt;FileInfo&gt;, List&lt;DirectoryInfo&gt; and string. The effect is the payload's default
  /// effect unless an effect modifier (keys and buttons held) chooses another.
  /// </summary>
  public class DragDropHandler : IDragDropHandler
  {
    /// <summary>
    /// Called on drop with a payload whose Sender, Receiver, DragDropEventArgs and CurrentEffect
    /// are already set.
    /// </summary>
    public delegate void HandleDragDrop(IDragDropData data);

    /// <summary>
    /// Receives the sender control when a drag starts; returning null starts no drag.
    /// </summary>
    public delegate IDragDropData GetDragDropData(object source);

    /// <summary>
    /// A receiver's handler and accepted modes; an empty array accepts nothing.
    /// </summary>
    private class Receiver
    {
      public HandleDragDrop Handler;
      public IDragDropData[] Modes;
    }

    /// <summary>
    /// The constructor is private, so every control shares these registries through Instance.
    /// </summary>
    private static readonly DragDropHandler _instance = new DragDropHandler();
    /// <summary>
    /// The payload travels under this format name, the interface's full type name, which GetData
    /// looks for first.
    /// </summary>
    private static readonly string DataFormat = typeof(IDragDropData).ToString();

    private readonly Dictionary<Control, Receiver> _receivers = new Dictionary<Control, Receiver>();
    private readonly Dictionary<Control, GetDragDropData> _senders = new Dictionary<Control, GetDragDropData>();
    /// <summary>
    /// Maps an exact held-key combination to the effect it forces; unlisted combinations use the
    /// payload's default effect.
    /// </summary>
    private readonly Dictionary<EffectModifiers, DragDropEffects> _effectModifiers = new Dictionary<EffectModifiers, DragDropEffects>();
    /// <summary>
    /// Shared by all senders: the area around the last left-button press that the pointer must
    /// leave before a drag starts. Rectangle.Empty means no drag is pending.
    /// </summary>
    private Rectangle _dragBox = Rectangle.Empty;

    /// <summary>
    /// These mode objects carry no data, only the payload type and effect a receiver accepts; they
    /// are passed to MakeReceiver.
    /// </summary>
    private readonly IDragDropData _dirInfoCopy = new DragDropData<List<DirectoryInfo>>(DragDropEffects.Copy);
    private readonly IDragDropData _dirInfoMove = new DragDropData<List<DirectoryInfo>>(DragDropEffects.Move);
    private readonly IDragDropData _fileInfoCopy = new DragDropData<List<FileInfo>>(DragDropEffects.Copy);
    private readonly IDragDropData _fileInfoMove = new DragDropData<List<FileInfo>>(DragDropEffects.Move);
    private readonly IDragDropData _textCopy = new DragDropData<string>(DragDropEffects.Copy);
    private readonly IDragDropData _textMove = new DragDropData<string>(DragDropEffects.Move);
    private readonly IDragDropData _xmlCopy = new DragDropData<XmlDocument>(DragDropEffects.Copy);
    private readonly IDragDropData _xmlMove = new DragDropData<XmlDocument>(DragDropEffects.Move);
    private readonly IDragDropData _printerQueueItemMove = new DragDropData<PrinterQueueDragDropData>(DragDropEffects.Move);

    private DragDropHandler()
    {
      // the keys the Explorer uses: Ctrl copies, Shift moves
      _effectModifiers[EffectModifiers.MouseLeft | EffectModifiers.KeyCtrl] = DragDropEffects.Copy;
      _effectModifiers[EffectModifiers.MouseLeft | EffectModifiers.KeyShift] = DragDropEffects.Move;
    }

    public static DragDropHandler Instance
    {
      get { return _instance; }
    }

    #region modes
    public IDragDropData DirInfoCopy { get { return _dirInfoCopy; } }

    public IDragDropData DirInfoMove { get { return _dirInfoMove; } }

    public IDragDropData FileInfoCopy { get { return _fileInfoCopy; } }

    public IDragDropData FileInfoMove { get { return _fileInfoMove; } }

    public IDragDropData TextCopy { get { return _textCopy; } }

    public IDragDropData TextMove { get { return _textMove; } }

    public IDragDropData XmlCopy { get { return _xmlCopy; } }

    public IDragDropData XmlMove { get { return _xmlMove; } }

    /// <summary>
    /// items of a printer queue moved to another queue
    /// </summary>
    public IDragDropData PrinterQueueItemMove { get { return _printerQueueItemMove; } }
    #endregion

    /// <summary>
    /// Adds or replaces the entry, so a later call for the same keys overrides an earlier one.
    /// </summary>
    public void AddEffectModiffier(EffectModifiers effectModiffier, DragDropEffects effect)
    {
      _effectModifiers[effectModiffier] = effect;
    }

    /// <summary>
    /// Removes the entry only if it still maps to this effect, so a combination reassigned since is
    /// left alone.
    /// </summary>
    public void RemoveEffectModiffier(EffectModifiers effectModiffier, DragDropEffects effect)
    {
      DragDropEffects current;
      if (_effectModifiers.TryGetValue(effectModiffier, out current) && current == effect)
        _effectModifiers.Remove(effectModiffier);
    }

    #region receiver
    /// <summary>
    /// A repeat call only replaces the handler and modes; the events are hooked on the first call
    /// alone, so a drop never reaches a handler twice. Null modes are stored as empty.
    /// </summary>
    public void MakeReceiver(Control receiver, HandleDragDrop receiveHandler, params IDragDropData[] dragDropModes)
    {
      bool known = _receivers.ContainsKey(receiver);
      _receivers[receiver] = new Receiver { Handler = receiveHandler, Modes = dragDropModes ?? new IDragDropData[0] };
      if (known)
        return;
      receiver.AllowDrop = true;
      // DragEnter and DragOver share one handler, so the shown effect follows keys pressed or
      // released during the drag.
      receiver.DragEnter += Receiver_DragOver;
      receiver.DragOver += Receiver_DragOver;
      receiver.DragDrop += Receiver_DragDrop;
      receiver.Disposed += delegate { _receivers.Remove(receiver); };
    }

    private void Receiver_DragOver(object sender, DragEventArgs e)
    {
      IDragDropData data = GetMatchingData(sender as Control, e);
      e.Effect = data == null ? DragDropEffects.None : data.CurrentEffect;
    }

    private void Receiver_DragDrop(object sender, DragEventArgs e)
    {
      Control control = sender as Control;
      // Matched again at drop time, because the keys held may differ from the last drag-over.
      IDragDropData data = GetMatchingData(control, e);
      if (data == null)
        return;
      data.Receiver = control;
      data.DragDropEventArgs = e;
      // Cannot miss: GetMatchingData returns non-null only for a registered control.
      _receivers[control].Handler(data);
    }

    /// <summary>
    /// the dragged data with the effect of the keys held, if the receiver has a mode for it
    /// </summary>
    private IDragDropData GetMatchingData(Control control, DragEventArgs e)
    {
      Receiver receiver;
      if (control == null || !_receivers.TryGetValue(control, out receiver))
        return null;
      IDragDropData data = GetData(e.Data);
      if (data == null)
        return null;

      DragDropEffects effect;
      // The key state is cast and looked up as one exact value, so any extra key or button held
      // makes the lookup miss and the default effect is used.
      if (!_effectModifiers.TryGetValue((EffectModifiers)e.KeyState, out effect))
        effect = data.DefaultEffect;
      // The chosen effect must be fully allowed by the source; with Copy chosen and only Move
      // allowed, the drop is refused rather than switched.
      if ((e.AllowedEffect & effect) != effect)
        return null;
      data.CurrentEffect = effect;

      // Null modes are skipped; the payload itself, not the mode, is returned on the first match.
      foreach (IDragDropData mode in receiver.Modes)
      {
        if (mode != null && mode.IsDragDropMatch(data))
          return data;
      }
      return null;
    }

    private static IDragDropData GetData(IDataObject dataObject)
    {
      if (dataObject == null)
        return null;
      // This program's own payloads are checked first, so a string payload is not taken for
      // foreign text.
      if (dataObject.GetDataPresent(DataFormat))
        return dataObject.GetData(DataFormat) as IDragDropData;

      if (dataObject.GetDataPresent(DataFormats.FileDrop))
      {
        string[] paths = dataObject.GetData(DataFormats.FileDrop) as string[];
        if (paths == null || paths.Length == 0)
          return null;
        List<FileInfo> files = new List<FileInfo>();
        List<DirectoryInfo> dirs = new List<DirectoryInfo>();
        foreach (string path in paths)
        {
          // Any path that is not an existing directory is treated as a file, even if it does not
          // exist.
          if (Directory.Exists(path))
            dirs.Add(new DirectoryInfo(path));
          else
            files.Add(new FileInfo(path));
        }
        // When files and folders are dropped together only the files are passed on; both lists
        // default to Copy.
        if (files.Count > 0)
          return new DragDropData<List<FileInfo>>(files, DragDropEffects.Copy);
        return new DragDropData<List<DirectoryInfo>>(dirs, DragDropEffects.Copy);
      }

      if (dataObject.GetDataPresent(DataFormats.Text))
      {
        string text = dataObject.GetData(DataFormats.Text) as string;
        return new DragDropData<string>(text, DragDropEffects.Copy);
      }
      return null;
    }
    #endregion

    #region sender
    public void MakeSender(Control sender, GetDragDropData dragDropDataDelegate)
    {
      bool known = _senders.ContainsKey(sender);
      _senders[sender] = dragDropDataDelegate;
      if (known)
        return;
      sender.MouseDown += Sender_MouseDown;
      sender.MouseMove += Sender_MouseMove;
      sender.MouseUp += Sender_MouseUp;
      sender.Disposed += delegate { _senders.Remove(sender); };
    }

    private void Sender_MouseDown(object sender, MouseEventArgs e)
    {
      // Any other button cancels a pending drag.
      if (e.Button != MouseButtons.Left)
      {
        _dragBox = Rectangle.Empty;
        return;
      }
      Size dragSize = SystemInformation.DragSize;
      // Centres the system drag size on the press point; with a 4 by 4 size and a press at (100,
      // 50) the box covers x 98–101 and y 48–51.
      _dragBox = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
    }

    private void Sender_MouseUp(object sender, MouseEventArgs e)
    {
      _dragBox = Rectangle.Empty;
    }

    private void Sender_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left || _dragBox == Rectangle.Empty || _dragBox.Contains(e.X, e.Y))
        return;
      // Cleared before anything else, so one press starts at most one drag, even when no payload
      // comes back.
      _dragBox = Rectangle.Empty;

      Control control = sender as Control;
      GetDragDropData getData;
      if (control == null || !_senders.TryGetValue(control, out getData))
        return;
      IDragDropData data = getData(control);
      if (data == null)
        return;
      data.Sender = control;

      DataObject dataObject = new DataObject();
      dataObject.SetData(DataFormat, data);
      // A string payload is also offered as plain text so other programs can accept it.
      if (data.DragItemObject is string)
        dataObject.SetData(DataFormats.Text, data.DragItemObject);
      // Both Copy and Move are offered, leaving the choice to the receiver's key handling.
      control.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);
    }
    #endregion
  }
}
