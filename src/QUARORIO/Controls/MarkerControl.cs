/*
 * Provides a Windows Forms panel for editing a paper tint area and three kinds of marks: image
 * format, cut format and middle line. Each mark has an on/off checkbox, a style combo, a CMYK
 * colour picker and a preview image. The nested ComboController fills the combos through
 * BindingSources and maps stored marker settings back to combo positions. Host code loads settings
 * through SetPaperTintArea and the three Set*Marker methods, and receives edits through
 * ClipChanged and the three marker events. The control handlers that raise those events are
 * attached only while SendChange is true, but the Set methods also call the preview-refresh
 * methods directly, so they can raise marker events either way. The selected paper tint area gates
 * the other sections: choosing the outer area unchecks and disables all three.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.Caching.JobElements;
using QUARORIO.Controls.CMYKColorPicker;
using QUARORIO.Shared.Colors;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Controls
{
    /// <summary>
    /// The controls declared in the designer region are created in InitializeComponent, which the
    /// constructor calls before anything else touches them.
    /// </summary>
    public class MarkerControl : UserControl
    {
        #region ComboController

        /// <summary>
        /// Owns the four BindingSources behind the combos and the fixed list of choices in each.
        /// Init fills the lists once and the combos are bound to them afterwards; Dispose releases
        /// the sources.
        /// </summary>
        private class ComboController : IDisposable
        {
            #region Inner Classes

            /// <summary>
            /// Describes one image-format or cut-format choice: display name, the MarkerType and
            /// line settings it stands for, and the preview shown while it is selected. All values
            /// are set once in the constructor.
            /// </summary>
            internal class MarkerInfo
            {
                #region Private Fields

                private string _name;
                private MarkerType _markerType;
                private bool _isLine;
                private MarkerLineType _lineType;
                private Image _image;

                #endregion

                #region Constructors

                public MarkerInfo(string name, MarkerType markerType, bool isLine, MarkerLineType lineType, Image image)
                {
                    _name = name;
                    _markerType = markerType;
                    _isLine = isLine;
                    _lineType = lineType;
                    _image = image;
                }

                #endregion

                #region Properties

                public string Name
                {
                    get { return _name; }
                }

                public MarkerType MarkerType
                {
                    get { return _markerType; }
                }

                public bool IsLine
                {
                    get { return _isLine; }
                }

                public MarkerLineType LineType
                {
                    get { return _lineType; }
                }

                public Image Image
                {
                    get { return _image; }
                }

                #endregion
            }

            /// <summary>
            /// Like MarkerInfo, but for middle-line choices. These need a different preview for
            /// each edge combination, so it holds a list of images instead of one.
            /// </summary>
            internal class MiddleMarkerInfo
            {
                #region Private Fields

                private string _name;
                private MarkerType _markerType;
                private bool _isLine;
                private MarkerLineType _lineType;
                private List<Image> _images;

                #endregion

                #region Constructors

                public MiddleMarkerInfo(string name, MarkerType markerType, bool isLine, MarkerLineType lineType, List<Image> images)
                {
                    _name = name;
                    _markerType = markerType;
                    _isLine = isLine;
                    _lineType = lineType;
                    // The entries are copied into a new list, so later changes to the caller's
                    // list do not alter this item's images. A null list makes the foreach throw.
                    _images = new List<Image>();
                    foreach (var image in images) _images.Add(image);
                }

                #endregion

                #region Methods

                /// <summary>
                /// Picks the preview for an edge combination by its position in the list. Index 0
                /// is for both edges, 1 for Left (long edge only) and 2 for Top (short edge only),
                /// which is the order Init adds them in.
                /// </summary>
                public Image GetImage(MarkPos pos)
                {
                    // Guards the index reads below. With fewer than three images, or a MarkPos
                    // other than these three, null is returned and the preview box is left empty.
                    if (_images.Count < 3) return null;

                    switch (pos)
                    {
                        case MarkPos.TopNBottom: { return _images[0]; }
                        case MarkPos.Left: { return _images[1]; }
                        case MarkPos.Top: { return _images[2]; }
                    }

                    return null;
                }

                #endregion

                #region Properties

                public string Name
                {
                    get { return _name; }
                }

                public MarkerType MarkerType
                {
                    get { return _markerType; }
                }

                public bool IsLine
                {
                    get { return _isLine; }
                }

                public MarkerLineType LineType
                {
                    get { return _lineType; }
                }

                #endregion
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// Each source holds the item list for one combo. The constructor sets the item type,
            /// and Init adds the entries.
            /// </summary>
            private BindingSource _imageType;
            private BindingSource _paperTintAreaType;
            private BindingSource _cutType;
            private BindingSource _middleType;

            #endregion

            #region Constructors

            /// <summary>
            /// Setting DataSource to a Type gives each BindingSource an empty list typed to its
            /// item class, which Init then fills.
            /// </summary>
            public ComboController()
            {
                _imageType = new BindingSource();
                _imageType.DataSource = typeof(ComboItemTag<string, MarkerInfo>);

                _cutType = new BindingSource();
                _cutType.DataSource = typeof(ComboItemTag<string, MarkerInfo>);

                _middleType = new BindingSource();
                _middleType.DataSource = typeof(ComboItemTag<string, MiddleMarkerInfo>);

                _paperTintAreaType = new BindingSource();
                _paperTintAreaType.DataSource = typeof(ComboItem<PaperTintAreaType>); 
            }

            #endregion

            #region Methods

            /// <summary>
            /// Fills the lists in a fixed order: inside, outside, then frame or line.
            /// GetMarkerIndex and GetMiddleMarkerIndex return positions in these lists, so
            /// reordering or inserting entries changes which index a stored marker maps to. Calling
            /// Init a second time appends every entry again.
            /// </summary>
            public void Init()
            {
                string inside = Localized.Resources.Properties.Resources.Marker_Inside;
                string outside = Localized.Resources.Properties.Resources.Marker_Outside;
                string asFrame = Localized.Resources.Properties.Resources.Marker_AsFrame;
                string asLine = Localized.Resources.Properties.Resources.Marker_AsLine;

                // The frame entry reuses markInside and differs from the inside entry only by
                // IsLine = true. That flag is what tells the two apart when a stored marker is
                // matched back to an index.
                _imageType.Add(new ComboItemTag<string, MarkerInfo>(inside, inside, new MarkerInfo(inside, MarkerType.markInside, false, MarkerLineType.Solid, Resources.Bildformat_Innen)));
                _imageType.Add(new ComboItemTag<string, MarkerInfo>(outside, outside, new MarkerInfo(outside, MarkerType.markOutside, false, MarkerLineType.Solid, Resources.Bildformat_Aussen)));
                _imageType.Add(new ComboItemTag<string, MarkerInfo>(asFrame, asFrame, new MarkerInfo(asFrame, MarkerType.markInside, true, MarkerLineType.Solid, Resources.Bildformat_Rahmen)));

                // Mirrors the image list entry for entry, with different preview images.
                // SetNettoMarker looks up cut indices through GetMarkerIndex on the image list,
                // which only gives the right entry while both lists keep the same order.
                _cutType.Add(new ComboItemTag<string, MarkerInfo>(inside, inside, new MarkerInfo(inside, MarkerType.markInside, false, MarkerLineType.Solid, Resources.Beschnittenes_Format_Innen)));
                _cutType.Add(new ComboItemTag<string, MarkerInfo>(outside, outside, new MarkerInfo(outside, MarkerType.markOutside, false, MarkerLineType.Solid, Resources.Beschnittenes_Format_Aussen)));
                _cutType.Add(new ComboItemTag<string, MarkerInfo>(asFrame, asFrame, new MarkerInfo(asFrame, MarkerType.markInside, true, MarkerLineType.Solid, Resources.Beschnittenes_Format_Rahmen)));

                // Paper tint area
                _paperTintAreaType.Add(new ComboItem<PaperTintAreaType>(CPTypes.Types.PaperTintAreaType.NoPaperTintArea, CPTypes.Properties.Resources.NoPaperTintArea));
                _paperTintAreaType.Add(new ComboItem<PaperTintAreaType>(CPTypes.Types.PaperTintAreaType.InnerPaperTintArea, CPTypes.Properties.Resources.InnerPaperTintArea));
                _paperTintAreaType.Add(new ComboItem<PaperTintAreaType>(CPTypes.Types.PaperTintAreaType.OuterPaperTintArea, CPTypes.Properties.Resources.OuterPaperTintArea));

                // Each middle-line item takes its three previews in the order both edges, long
                // edge, short edge, which is the index order MiddleMarkerInfo.GetImage reads.
                var imagesInside = new List<Image>();
                imagesInside.Add(Resources.Mittellinie_Beide_Kanten_Innen);
                imagesInside.Add(Resources.Mittellinie_Lange_Kante_Innen);
                imagesInside.Add(Resources.Mittellinie_Schmale_Kante_Innen);
                _middleType.Add(new ComboItemTag<string, MiddleMarkerInfo>(inside, inside, new MiddleMarkerInfo(inside, MarkerType.markInside, false, MarkerLineType.Solid, imagesInside)));

                var imagesOutside = new List<Image>();
                imagesOutside.Add(Resources.Mittellinie_Beide_Kanten_Aussen);
                imagesOutside.Add(Resources.Mittellinie_Lange_Kante_Aussen);
                imagesOutside.Add(Resources.Mittellinie_Schmale_Kante_Aussen);
                _middleType.Add(new ComboItemTag<string, MiddleMarkerInfo>(outside, outside, new MiddleMarkerInfo(outside, MarkerType.markOutside, false, MarkerLineType.Solid, imagesOutside)));

                var imagesRect = new List<Image>();
                imagesRect.Add(Resources.Mittellinie_Beide_Kanten_Linie);
                imagesRect.Add(Resources.Mittellinie_Lange_Kante_Linie);
                imagesRect.Add(Resources.Mittellinie_Schmale_Kante_Linie);
                // Like the frame entry above, the line entry is markInside with IsLine = true.
                _middleType.Add(new ComboItemTag<string, MiddleMarkerInfo>(asLine, asLine, new MiddleMarkerInfo(asLine, MarkerType.markInside, true, MarkerLineType.Solid, imagesRect)));

            }

            /// <summary>
            /// Returns the position of the first image-format item whose MarkerType and LineType
            /// match. For markOutside the IsLine flag is ignored; for other types it must match
            /// too. No match gives 0, the first entry. Example: markInside, Solid, isLine true
            /// skips item 0 (IsLine false) and item 1 (markOutside) and returns 2. markOutside,
            /// Solid, true returns 1. Any LineType other than Solid returns 0, since every entry
            /// Init adds is Solid.
            /// </summary>
            public int GetMarkerIndex(MarkerType markerType, MarkerLineType markerLineType, bool isLine)
            {
                int i = 0;
                foreach (ComboItemTag<string, MarkerInfo> item in _imageType)
                {
                    if (item.Tag.MarkerType == markerType && item.Tag.LineType == markerLineType)
                    {
                        if (markerType == MarkerType.markOutside || item.Tag.IsLine == isLine)
                        {
                            return i;
                        }
                    }

                    i++;
                }

                return 0;
            }

            /// <summary>
            /// Uses the same matching rule as GetMarkerIndex, over the middle-line list. The two
            /// edge flags are overwritten from markPos only on a match. With no match the caller's
            /// flag values come back unchanged and the index is 0.
            /// </summary>
            public int GetMiddleMarkerIndex(MarkerType markerType, MarkerLineType markerLineType, bool isLine, MarkPos markPos, ref bool chkLongEdge, ref bool chkShortEdge)
            {
                int i = 0;
                foreach (ComboItemTag<string, MiddleMarkerInfo> item in _middleType)
                {
                    if (item.Tag.MarkerType == markerType && item.Tag.LineType == markerLineType)
                    {
                        if (markerType == MarkerType.markOutside || item.Tag.IsLine == isLine)
                        {
                            GetMarkPos(markPos, ref chkLongEdge, ref chkShortEdge);
                            return i;
                        }
                    }

                    i++;
                }

                return 0;
            }

            /// <summary>
            /// Turns a stored MarkPos into the two edge checkbox states, the reverse of
            /// MarkerControl.GetMarkPos. Any other MarkPos value leaves both flags as they were.
            /// </summary>
            private void GetMarkPos(MarkPos markPos, ref bool chkLongEdge, ref bool chkShortEdge)
            {
                switch (markPos)
                {
                    case MarkPos.TopNBottom: { chkLongEdge = true; chkShortEdge = true; break; }
                    case MarkPos.Left: { chkLongEdge = true; chkShortEdge = false; break; }
                    case MarkPos.Top: { chkLongEdge = false; chkShortEdge = true; break; }
                }
            }

            #endregion

            #region Properties

            public BindingSource ImageType
            {
                get { return _imageType; }
            }

            public BindingSource PaperTintAreaType
            {
                get { return _paperTintAreaType; }
            }

            public BindingSource CutType
            {
                get { return _cutType; }
            }

            public BindingSource MiddleType
            {
                get { return _middleType; }
            }

            /// <summary>
            /// The combos show and bind the Name property of their items. The control also uses
            /// this pair for the paper tint combo.
            /// </summary>
            public string DisplayMember
            {
                get { return  "Name"; }
            }

            public string ValueMember
            {
                get { return  "Name"; }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Each source is detached from its data, disposed and then nulled, so a second Dispose
            /// call skips it.
            /// </summary>
            public void Dispose()
            {
                if (_imageType != null)
                {
                    _imageType.DataSource = null;
                    _imageType.Dispose();
                    _imageType = null;
                }

                if (_cutType != null)
                {
                    _cutType.DataSource = null;
                    _cutType.Dispose();
                    _cutType = null;
                }

                if (_middleType != null)
                {
                    _middleType.DataSource = null;
                    _middleType.Dispose();
                    _middleType = null;
                }

                if (_paperTintAreaType != null)
                {
                    _paperTintAreaType.DataSource = null;
                    _paperTintAreaType.Dispose();
                    _paperTintAreaType = null;
                }
            }

            #endregion
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Payload of ClipChanged: the paper tint area type and its four margins, as built by
        /// DoPaperTintAreaChanging.
        /// </summary>
        public class ClipArgs : EventArgs
        {
            public readonly Clip clip;

            public ClipArgs(Clip clip)
            {
                this.clip = clip;
            }
        }

        /// <summary>
        /// Payload of BruttoMarkerChanged. Appear is markNo whenever the image format checkbox is
        /// unchecked, while IsLine and LineType still come from the selected combo item. Color
        /// always holds four CMYK channels.
        /// </summary>
        public class BruttoMarkerArgs : EventArgs
        {
            public readonly MarkerType Appear;
            public readonly bool IsLine;
            public readonly MarkerLineType LineType;
            public readonly List<ColorVal> Color;

            public BruttoMarkerArgs(
                MarkerType Appear,
                bool IsLine,
                MarkerLineType LineType,
                List<ColorVal> Color)
            {
                this.Appear = Appear;
                this.IsLine = IsLine;
                this.LineType = LineType;
                this.Color = Color;
            }
        }

        /// <summary>
        /// Payload of NettoMarkerChanged. Besides the marker settings it carries the cut format
        /// margins, which are all 0 unless the crop marks radio button is checked.
        /// </summary>
        public class NettoMarkerArgs : EventArgs
        {
            public readonly MarkerType Appear;
            public readonly bool IsLine;
            public readonly MarkerLineType LineType;
            public readonly List<ColorVal> Color;

            public readonly double Left;
            public readonly double Right;
            public readonly double Top;
            public readonly double Bottom;

            public NettoMarkerArgs(
                MarkerType Appear,
                bool IsLine,
                MarkerLineType LineType,
                List<ColorVal> Color,
                double Left,
                double Right,
                double Top,
                double Bottom)
            {
                this.Appear = Appear;
                this.IsLine = IsLine;
                this.LineType = LineType;
                this.Color = Color;

                this.Left = Left;
                this.Right = Right;
                this.Top = Top;
                this.Bottom = Bottom;
            }
        }

        /// <summary>
        /// Payload of MiddleMarkerChanged. MarkPos gives the edges the middle line uses, derived
        /// from the two edge checkboxes by GetMarkPos.
        /// </summary>
        public class MiddleMarkerArgs : EventArgs
        {
            public readonly MarkerType Appear;
            public readonly bool IsLine;
            public readonly MarkerLineType LineType;
            public readonly List<ColorVal> Color;

            public readonly MarkPos MarkPos;

            public MiddleMarkerArgs(
                MarkerType Appear,
                bool IsLine,
                MarkerLineType LineType,
                List<ColorVal> Color,
                MarkPos MarkPos)
            {
                this.Appear = Appear;
                this.IsLine = IsLine;
                this.LineType = LineType;
                this.Color = Color;

                this.MarkPos = MarkPos;
            }
        }

        private const string NAME_STR = "Name";

        /// <summary>
        /// Created and filled in the constructor, and disposed by CleanUp.
        /// </summary>
        private ComboController _comboController = null;
        /// <summary>
        /// Holds the margins that were shown when the user last switched to no paper tint area, so
        /// that switching to inner or outer afterwards can send them again.
        /// </summary>
        private Clip _cachedPaperTint = new Clip();
        /// <summary>
        /// The area chosen at the previous selection change. It is null until the first one, so the
        /// first change never restores cached margins.
        /// </summary>
        private PaperTintAreaType? previousSelectedPaperTintArea = null;
        /// <summary>
        /// Backs SetAsDefaultVisible and is applied to the button by SetButtonsVisibility.
        /// </summary>
        private bool _setAsDefaultVisible = true;

        /// <summary>
        /// This flag indicates whether or not to send events when a change occurs.
        /// </summary>
        private bool _sendChange = false;

        #endregion

        #region Constructor

        /// <summary>
        /// The order matters. LogOutControls runs first, so no control handler is attached while
        /// texts are set, Reset disables the sections, the combos are bound and the previews are
        /// drawn. Change events stay off until a caller sets SendChange to true.
        /// </summary>
        public MarkerControl()
        {
            InitializeComponent();

            LogOutControls();
            SetLocalizableProperties();
            Reset();

            // Init fills the lists before binding, so each combo receives its full list when
            // DataSource is assigned.
            _comboController = new ComboController();
            _comboController.Init();

            comboImageFormat.DataSource = _comboController.ImageType;
            comboImageFormat.DisplayMember = _comboController.DisplayMember;
            comboImageFormat.ValueMember = _comboController.ValueMember;

            comboCutFormat.DataSource = _comboController.CutType;
            comboCutFormat.DisplayMember = _comboController.DisplayMember;
            comboCutFormat.ValueMember = _comboController.ValueMember;

            comboMiddleLine.DataSource = _comboController.MiddleType;
            comboMiddleLine.DisplayMember = _comboController.DisplayMember;
            comboMiddleLine.ValueMember = _comboController.ValueMember;

            // Paper tint area
            comboPaperTintArea.DataSource = _comboController.PaperTintAreaType;
            comboPaperTintArea.DisplayMember = _comboController.DisplayMember;
            comboPaperTintArea.ValueMember = _comboController.ValueMember;

            // Draws the previews for whatever the combos select after binding. This can check both
            // edge checkboxes, as described at GetMarkPos.
            InitImages();
        }

        /// <summary>
        /// Detaches the three marker combos from their BindingSources before the controller
        /// disposes those sources. Dispose(bool) calls this too, so a second run just repeats the
        /// detach, and the controller's null checks make its second Dispose do nothing.
        /// </summary>
        public void CleanUp()
        {
            comboCutFormat.DataSource = null;
            comboImageFormat.DataSource = null;
            comboMiddleLine.DataSource = null;
            _comboController.Dispose();
        }

        /// <summary>
        /// Listeners receive the current paper tint settings and each section's marker settings.
        /// The Do*Changing methods build each payload and raise the event only when a listener is
        /// attached.
        /// </summary>
        public event EventHandler<ClipArgs> ClipChanged;
        public event EventHandler<BruttoMarkerArgs> BruttoMarkerChanged;
        public event EventHandler<NettoMarkerArgs> NettoMarkerChanged;
        public event EventHandler<MiddleMarkerArgs> MiddleMarkerChanged;
        public event EventHandler<EventArgs> ButtonSetAsDefaultClick;

        #endregion

        #region Properties
        /// <summary>
        /// passthrough to Enabled parent property. when passing false, control is reset to initial state
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            // Because this property hides the base one instead of overriding it, only code holding
            // a MarkerControl reference runs Reset. Setting Enabled through a Control reference
            // changes only the base value.
            set
            {
                base.Enabled = value;
                // Reset disables each section's inputs but leaves checkbox states, selections and
                // values as they are.
                if (!value) Reset();
            }
        }

        /// <summary>
        /// If this is true changes to controls should trigger sending events. When this property is
        /// set to false, all event handlers attached to changes to controls will be removed. Here we do
        /// not need an event based UI but we want an imperative UI.
        /// So when we set this property to true events are firing.
        /// </summary>
        public bool SendChange
        {
            // Set-only. The equality check keeps handlers from being attached twice, which would
            // make every change raise its event twice.
            set
            {
                if (_sendChange != value)
                {
                    _sendChange = value;

                    if (_sendChange) LogInControls();
                    else LogOutControls();
                }
            }
        }

        public bool SetAsDefaultVisible
        {
            get { return _setAsDefaultVisible; }
            set
            {
                // The field is stored first because SetButtonsVisibility reads it, not the
                // argument.
                _setAsDefaultVisible = value;
                SetButtonsVisibility();
            }
        }

        #endregion

        #region Methods
        #region Events

        /// <summary>
        /// adds new listeners to control changes
        /// </summary>
        private void LogInControls()
        {
            // Attaches every control handler that raises the public events; LogOutControls must
            // remove the same set.
            comboPaperTintArea.SelectedValueChanged += new System.EventHandler(comboPaperTintArea_SelectedValueChanged);
            chkImageFormat.CheckedChanged += new System.EventHandler(chkImageFormat_CheckedChanged);
            comboImageFormat.SelectedIndexChanged += new System.EventHandler(comboImageFormat_SelectedIndexChanged);
            chkCutFormat.CheckedChanged += new System.EventHandler(chkCutFormat_CheckedChanged);
            comboCutFormat.SelectedIndexChanged += new System.EventHandler(comboCutFormat_SelectedIndexChanged);
            // The crop marks radio button resends the cut format marker because it decides whether
            // margins are included.
            _CropMarksRadioButton.CheckedChanged += new System.EventHandler(rbManual_CheckedChanged);
            chkMiddleLine.CheckedChanged += new System.EventHandler(chkMiddleLine_CheckedChanged);
            // Both edge checkboxes share the middle-line combo handler. Toggling either edge
            // resends the middle marker with the new MarkPos and swaps its preview.
            chkLongEdge.CheckedChanged += new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            chkShortEdge.CheckedChanged += new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            comboMiddleLine.SelectedIndexChanged += new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            cmykColorPickerMiddle.ColorSelectionChangedEvent += new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerMiddle_ColorSelectionChangedEvent);
            cmykColorPickerCut.ColorSelectionChangedEvent += new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerCut_ColorSelectionChangedEvent);
            cmykColorPickerImage.ColorSelectionChangedEvent += new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerImage_ColorSelectionChangedEvent);
            marginCutFormat.MarginsChangedEvent += new MarginControl.MarginsChangedEventHandler(marginCutFormat_MarginsChangedEvent);
            marginPaperTint.MarginsChangedEvent += new MarginControl.MarginsChangedEventHandler(marginPaperTint_MarginsChangedEvent);

            // MouseDown is handled as well as Click, so the tooltip is reset as soon as the button
            // is pressed.
            _buttonSetAsDefault.Click += new EventHandler(_buttonSetAsDefault_Click);
            _buttonSetAsDefault.MouseDown += new MouseEventHandler(_buttonSetAsDefault_MouseDown);
        }

        /// <summary>
        /// removes listening
        /// </summary>
        private void LogOutControls()
        {
            // Removes exactly the handlers LogInControls adds. A handler added there but not
            // removed here would keep firing after SendChange is set to false.
            comboPaperTintArea.SelectedValueChanged -= new System.EventHandler(comboPaperTintArea_SelectedValueChanged);
            chkImageFormat.CheckedChanged -= new System.EventHandler(chkImageFormat_CheckedChanged);
            comboImageFormat.SelectedIndexChanged -= new System.EventHandler(comboImageFormat_SelectedIndexChanged);
            chkCutFormat.CheckedChanged -= new System.EventHandler(chkCutFormat_CheckedChanged);
            comboCutFormat.SelectedIndexChanged -= new System.EventHandler(comboCutFormat_SelectedIndexChanged);
            _CropMarksRadioButton.CheckedChanged -= new System.EventHandler(rbManual_CheckedChanged);
            chkMiddleLine.CheckedChanged -= new System.EventHandler(chkMiddleLine_CheckedChanged);
            chkLongEdge.CheckedChanged -= new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            chkShortEdge.CheckedChanged -= new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            comboMiddleLine.SelectedIndexChanged -= new System.EventHandler(comboMiddleLine_SelectedIndexChanged);
            cmykColorPickerMiddle.ColorSelectionChangedEvent -= new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerMiddle_ColorSelectionChangedEvent);
            cmykColorPickerCut.ColorSelectionChangedEvent -= new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerCut_ColorSelectionChangedEvent);
            cmykColorPickerImage.ColorSelectionChangedEvent -= new System.EventHandler<ColorSelectionChangedEventArgs>(cmykColorPickerImage_ColorSelectionChangedEvent);
            marginCutFormat.MarginsChangedEvent -= new MarginControl.MarginsChangedEventHandler(marginCutFormat_MarginsChangedEvent);
            marginPaperTint.MarginsChangedEvent -= new MarginControl.MarginsChangedEventHandler(marginPaperTint_MarginsChangedEvent);

            _buttonSetAsDefault.Click -= new EventHandler(_buttonSetAsDefault_Click);
            _buttonSetAsDefault.MouseDown -= new MouseEventHandler(_buttonSetAsDefault_MouseDown);
        }

        /// <summary>
        /// Shows or hides the set-as-default button, then invalidates the control so it repaints.
        /// </summary>
        private void SetButtonsVisibility()
        {
            _buttonSetAsDefault.Visible = this._setAsDefaultVisible;
            this.Invalidate();
        }

        #region Paper Tint Area
        /// <summary>
        /// Event handler for the paper tint area combo box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboPaperTintArea_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Reads the margins currently shown in the paper tint margin control. getMargins takes
            // left, top, right, bottom, while DoPaperTintAreaChanging takes left, right, top,
            // bottom.
            double left = 0, right = 0, top = 0, bottom = 0;
            marginPaperTint.getMargins(ref left, ref top, ref right, ref bottom);

            // With no selection nothing is sent and the previously recorded area is kept.
            if (comboPaperTintArea.SelectedItem != null)
            {
                // The ID of the selected item is the area type itself. The switch below decides
                // which margins go out and which sections stay usable.
                PaperTintAreaType paperTintAreaType = ((ComboItem<PaperTintAreaType>)comboPaperTintArea.SelectedItem).ID;

                switch (paperTintAreaType)
                {
                    // Switching to no area caches the shown margins, sends zeros and makes the
                    // three section checkboxes usable again.
                    case PaperTintAreaType.NoPaperTintArea:
                        {
                            // save entered data
                            _cachedPaperTint = new Clip(false, left, right, top, bottom);

                            left = 0;
                            right = 0;
                            top = 0;
                            bottom = 0;
                            EnableCheckboxes(true);
                            break;
                        }
                    case PaperTintAreaType.InnerPaperTintArea:
                        // paper tint positive
                        if (previousSelectedPaperTintArea.HasValue && previousSelectedPaperTintArea.Value == PaperTintAreaType.NoPaperTintArea)
                        {
                            // Coming from no area, the margins cached at that switch are sent
                            // instead of the shown ones, read back from X0, X1, Y0 and Y1.
                            // Example: with margins 5/5/5/5, choosing no area caches the 5s and
                            // sends 0s; choosing inner afterwards sends the 5s again. Going from
                            // outer to inner sends the shown margins as read.
                            left = _cachedPaperTint.X0;
                            right = _cachedPaperTint.X1;
                            top = _cachedPaperTint.Y0;
                            bottom = _cachedPaperTint.Y1;
                        }
                        EnableCheckboxes(true);
                        break;
                    // The outer area restores cached margins under the same rule as the inner
                    // area.
                    case PaperTintAreaType.OuterPaperTintArea:
                        // paper tint negative
                        if (previousSelectedPaperTintArea.HasValue && previousSelectedPaperTintArea.Value == PaperTintAreaType.NoPaperTintArea)
                        {
                            left = _cachedPaperTint.X0;
                            right = _cachedPaperTint.X1;
                            top = _cachedPaperTint.Y0;
                            bottom = _cachedPaperTint.Y1;
                        }
                        // The three sections are unchecked and disabled. When handlers are
                        // attached, unchecking raises each checkbox's CheckedChanged, so listeners
                        // receive markNo marker events for any section that was on before the clip
                        // event below.
                        UncheckCheckBoxes();
                        EnableImageFormat(false);
                        EnableCutFormat(false);
                        EnableMiddleLine(false);
                        EnableCheckboxes(false);
                        break;
                }

                // Recorded before the event is raised, so the next selection change compares
                // against this one.
                previousSelectedPaperTintArea = paperTintAreaType;
                DoPaperTintAreaChanging(paperTintAreaType, left, right, top, bottom);

                // The margin inputs are enabled for inner and outer and disabled for no area.
                EnablePaperTint(paperTintAreaType != PaperTintAreaType.NoPaperTintArea);
            }
        }

        /// <summary>
        /// Event handler for the paper tint area margins.
        /// </summary>
        /// <param name="aMarginControlElement">The <see cref="MarginControl"/> instance containing the event data.</param>
        private void marginPaperTint_MarginsChangedEvent(MarginControl aMarginControlElement)
        {
            // A paper tint item must be selected. With none, the cast yields null and reading ID
            // throws.
            double left = 0, right = 0, top = 0, bottom = 0;

            var paperTintArea = ((ComboItem<PaperTintAreaType>)comboPaperTintArea.SelectedItem).ID;

            // The edited margins go out with the currently selected area. No caching happens on
            // this path.
            aMarginControlElement.getMargins(ref left, ref top, ref right, ref bottom);

            DoPaperTintAreaChanging(paperTintArea, left, right, top, bottom);
        }
        #endregion

        #region Image Format
        /// <summary>
        /// Matches the style combo and picker to the checkbox, then sends the marker. When the box
        /// is unchecked the event still goes out, with Appear set to markNo.
        /// </summary>
        private void chkImageFormat_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableImageFormat(chkImageFormat.Checked);

            DoImgFormatChanging(chkImageFormat.Checked, comboImageFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerImage.SelectedColor);
        }

        private void comboImageFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnComboImageFormatSelectedIndexChanged();
        }

        private void cmykColorPickerImage_ColorSelectionChangedEvent(object sender, ColorSelectionChangedEventArgs e)
        {
            // A colour change resends the whole marker, including the on/off state and the
            // selected style.
            DoImgFormatChanging(chkImageFormat.Checked, comboImageFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerImage.SelectedColor);
        }

        /// <summary>
        /// Refreshes the preview and resends the marker. The combo handler calls this, and
        /// SetBruttoMarker calls it directly, so it runs even while control handlers are detached.
        /// </summary>
        private void OnComboImageFormatSelectedIndexChanged()
        {
            ComboItemTag<string, ComboController.MarkerInfo> imageFormat = comboImageFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>;

            if (imageFormat != null)
            {
                pbImageFormat.Image = imageFormat.Tag.Image;
                DoImgFormatChanging(chkImageFormat.Checked, imageFormat, cmykColorPickerImage.SelectedColor);
            }
        }
        #endregion

        #region Cut Format
        /// <summary>
        /// Follows the same pattern as the image format section, but the netto event also carries
        /// the cut margins.
        /// </summary>
        private void chkCutFormat_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableCutFormat(chkCutFormat.Checked);

            DoCutFormatChanging(chkCutFormat.Checked, comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerCut.SelectedColor);
        }

        private void comboCutFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnComboCutFormatSelectedIndexChanged();
        }

        private void cmykColorPickerCut_ColorSelectionChangedEvent(object sender, ColorSelectionChangedEventArgs e)
        {
            DoCutFormatChanging(chkCutFormat.Checked, comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerCut.SelectedColor);
        }

        /// <summary>
        /// The radio button decides whether margins go into the netto event, so a change to it
        /// resends the marker.
        /// </summary>
        private void rbManual_CheckedChanged(object sender, System.EventArgs e)
        {
            DoCutFormatChanging(chkCutFormat.Checked, comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerCut.SelectedColor);
        }

        private void marginCutFormat_MarginsChangedEvent(MarginControl aMarginControlElement)
        {
            // Margin edits only count while crop marks are chosen. Otherwise the event would carry
            // zeros anyway, so nothing is sent.
            if (_CropMarksRadioButton.Checked)
            {
                DoCutFormatChanging(chkCutFormat.Checked, comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>, cmykColorPickerCut.SelectedColor);
            }
        }

        /// <summary>
        /// Called by the combo handler and directly by SetNettoMarker; it sends nothing when the
        /// combo has no selection.
        /// </summary>
        private void OnComboCutFormatSelectedIndexChanged()
        {
            ComboItemTag<string, ComboController.MarkerInfo> cutFormat = comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>;

            if (cutFormat != null)
            {
                pbCutFormat.Image = cutFormat.Tag.Image;
                DoCutFormatChanging(chkCutFormat.Checked, cutFormat, cmykColorPickerCut.SelectedColor);
            }
        }
        #endregion

        #region Middle Line
        private void chkMiddleLine_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableMiddleLine(chkMiddleLine.Checked);

            // When neither edge box is checked, GetMarkPos checks both before returning
            // TopNBottom.
            MarkPos? markPos = GetMarkPos(chkLongEdge.Checked, chkShortEdge.Checked);

            if (markPos.HasValue)
            {
                DoMiddleLineChanging(chkMiddleLine.Checked, markPos.Value, comboMiddleLine.SelectedItem as ComboItemTag<string, ComboController.MiddleMarkerInfo>, cmykColorPickerMiddle.SelectedColor);
            }
        }

        private void comboMiddleLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnComboMiddleLineSelectedIndexChanged();
        }

        /// <summary>
        /// A colour change resends the middle marker with the edge position currently checked.
        /// </summary>
        private void cmykColorPickerMiddle_ColorSelectionChangedEvent(object sender, ColorSelectionChangedEventArgs e)
        {
            MarkPos? markPos = GetMarkPos(chkLongEdge.Checked, chkShortEdge.Checked);

            if (markPos.HasValue)
            {
                DoMiddleLineChanging(chkMiddleLine.Checked, markPos.Value, comboMiddleLine.SelectedItem as ComboItemTag<string, ComboController.MiddleMarkerInfo>, cmykColorPickerMiddle.SelectedColor);
            }
        }

        private void OnComboMiddleLineSelectedIndexChanged()
        {
            ComboItemTag<string, ComboController.MiddleMarkerInfo> middleLine = comboMiddleLine.SelectedItem as ComboItemTag<string, ComboController.MiddleMarkerInfo>;

            if (middleLine != null)
            {
                MarkPos? markPos = GetMarkPos(chkLongEdge.Checked, chkShortEdge.Checked);

                if (markPos.HasValue)
                {
                    // The preview depends on both the style and the edge combination, so GetImage
                    // picks it by MarkPos.
                    pbMiddleLine.Image = middleLine.Tag.GetImage(markPos.Value);

                    DoMiddleLineChanging(chkMiddleLine.Checked, markPos.Value, middleLine, cmykColorPickerMiddle.SelectedColor);
                }
            }
        }
        #endregion

        private void _buttonSetAsDefault_Click(object sender, EventArgs e)
        {
            // The tooltip is reset before the event is raised, so listeners that open dialogs do
            // not leave it stuck.
            ReactivateToolTip(_toolTipSetAsDefault);

            OnButtonSetAsDefaultClick();
        }

        /// <summary>
        /// Resets the tooltip when the button is pressed, ahead of the Click that follows.
        /// </summary>
        private void _buttonSetAsDefault_MouseDown(object sender, MouseEventArgs e)
        {
            ReactivateToolTip(_toolTipSetAsDefault);
        }

        #endregion Events
        #endregion Methods
        /// <summary>
        /// Disables the inputs of all four sections without changing values, checks or selections.
        /// The three section checkboxes themselves stay enabled.
        /// </summary>
        private void Reset()
        {
            EnableCutFormat(false);
            EnableImageFormat(false);
            EnableMiddleLine(false);
            EnablePaperTint(false);
        }

        /// <summary>
        /// Maps the two edge checkboxes to a MarkPos: both give TopNBottom, long only gives Left,
        /// short only gives Top. Having neither checked is not kept: both boxes are checked and
        /// TopNBottom is returned, so a middle line always has at least one edge.
        /// </summary>
        private MarkPos? GetMarkPos(bool longEdge, bool shortEdge)
        {
            if (!longEdge && !shortEdge)
            {
                // With handlers attached, each assignment raises CheckedChanged and re-enters the
                // middle-line handler before this call returns. After the first assignment that
                // handler sees short only and sends Top; after the second it sees both and sends
                // TopNBottom.
                chkShortEdge.Checked = true;
                chkLongEdge.Checked = true;
                return MarkPos.TopNBottom;
            }
            else if (longEdge && shortEdge)
            {
                return MarkPos.TopNBottom;
            }
            else if (longEdge)
            {
                return MarkPos.Left;
            }
            else if (shortEdge)
            {
                return MarkPos.Top;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Leaves the caller's values, normally zeros, untouched when crop marks are not selected.
        /// Note the margin control's left, top, right, bottom parameter order.
        /// </summary>
        private void GetCutFormatMargins(ref double left, ref double right, ref double top, ref double bottom)
        {
            if (_CropMarksRadioButton.Checked)
            {
                marginCutFormat.getMargins(ref left, ref top, ref right, ref bottom);
            }
        }

        /// <summary>
        /// Only the margin inputs; the paper tint combo always stays usable.
        /// </summary>
        private void EnablePaperTint(bool enable)
        {
            marginPaperTint.Enabled = enable;
        }

        /// <summary>
        /// Switches only the three section checkboxes. The inputs under them are switched by
        /// EnableImageFormat, EnableCutFormat and EnableMiddleLine.
        /// </summary>
        private void EnableCheckboxes(bool enable)
        {
            chkImageFormat.Enabled = enable;
            chkCutFormat.Enabled = enable;
            chkMiddleLine.Enabled = enable;
        }

        /// <summary>
        /// When handlers are attached, each checkbox that was checked raises CheckedChanged and
        /// sends a markNo event for its section.
        /// </summary>
        private void UncheckCheckBoxes()
        {
            chkImageFormat.Checked = false;
            chkCutFormat.Checked = false;
            chkMiddleLine.Checked = false;
        }

        private void EnableImageFormat(bool enable)
        {
            comboImageFormat.Enabled = enable;
            cmykColorPickerImage.Enabled = enable;
            lblTypeImageFormat.Enabled = enable;
            lblColorImageFormat.Enabled = enable;
        }

        /// <summary>
        /// Includes the crop marks radio button and the cut margins, so disabling the cut section
        /// also locks the margins.
        /// </summary>
        private void EnableCutFormat(bool enable)
        {
            comboCutFormat.Enabled = enable;
            cmykColorPickerCut.Enabled = enable;
            _CropMarksRadioButton.Enabled = enable;
            marginCutFormat.Enabled = enable;
            lblTypeCutFormat.Enabled = enable;
            lblColorCutFormat.Enabled = enable;
        }

        /// <summary>
        /// Includes both edge checkboxes, so edges can only be changed while the middle line is on.
        /// </summary>
        private void EnableMiddleLine(bool enable)
        {
            chkLongEdge.Enabled = enable;
            chkShortEdge.Enabled = enable;
            comboMiddleLine.Enabled = enable;
            cmykColorPickerMiddle.Enabled = enable;
            lblTypeMiddleLine.Enabled = enable;
            lblColorMiddle.Enabled = enable;
        }

        /// <summary>
        /// Builds a picker colour from channel values. Channels not in the list keep the default of
        /// a new BraraNexCMYK. If a channel appears twice, the later value wins. Other channel
        /// types are ignored.
        /// </summary>
        private BraraNexCMYK GetColorPickerVal(List<ColorVal> color)
        {
            var colorVal = new BraraNexCMYK();
            foreach (ColorVal cVal in color)
            {
                if (cVal.ChType == ChannelType.Cyan)
                    colorVal.C = cVal.ChannelValue;
                else if (cVal.ChType == ChannelType.Magenta)
                    colorVal.M = cVal.ChannelValue;
                else if (cVal.ChType == ChannelType.Yellow)
                    colorVal.Y = cVal.ChannelValue;
                else if (cVal.ChType == ChannelType.Black)
                    colorVal.K = cVal.ChannelValue;
            }

            return colorVal;
        }

        /// <summary>
        /// Always returns four entries, in the order Cyan, Magenta, Yellow, Black. Example: the
        /// designer's default picker colour C 0, M 0, Y 0, K 100 becomes Cyan 0, Magenta 0, Yellow
        /// 0, Black 100, and GetColorPickerVal turns that list back into the same channel values.
        /// </summary>
        private List<ColorVal> GetColorList(BraraNexCMYK color)
        {
            var retVal = new List<ColorVal>()
            {
                new ColorVal(ChannelType.Cyan, color.C),
                new ColorVal(ChannelType.Magenta, color.M),
                new ColorVal(ChannelType.Yellow, color.Y),
                new ColorVal(ChannelType.Black, color.K)
            };

            return retVal;
        }

        /// <summary>
        /// Nothing is built when no listener is attached. The margins are passed in left, right,
        /// top, bottom order together with the area type.
        /// </summary>
        private void DoPaperTintAreaChanging(PaperTintAreaType paperTintAreaType, double left, double right, double top, double bottom)
        {
            if (ClipChanged != null)
            {
                ClipChanged(this, new ClipArgs(new Clip(left, right, top, bottom, paperTintAreaType)));
            }
        }

        /// <summary>
        /// Builds the brutto payload, taking the colour from the image picker's current selection.
        /// comboItemTag must not be null, because IsLine and LineType are read from it even when
        /// the section is off. With enabled false, only Appear changes, to markNo.
        /// </summary>
        private void DoImgFormatChanging(bool enabled, ComboItemTag<string, ComboController.MarkerInfo> comboItemTag, BraraNexCMYK braraNexCMYK)
        {
            if (BruttoMarkerChanged != null)
            {
                List<ColorVal> color = GetColorList(cmykColorPickerImage.SelectedColor);

                MarkerType markerType = MarkerType.markNo;

                if (enabled)
                    markerType = comboItemTag.Tag.MarkerType;

                BruttoMarkerChanged(this, new BruttoMarkerArgs(markerType, comboItemTag.Tag.IsLine, comboItemTag.Tag.LineType, color));
            }
        }

        /// <summary>
        /// Builds the netto payload the same way, adding the margins from GetCutFormatMargins,
        /// which stay 0 unless crop marks are selected. comboItemTag must not be null.
        /// </summary>
        private void DoCutFormatChanging(bool enabled, ComboItemTag<string, ComboController.MarkerInfo> comboItemTag, BraraNexCMYK braraNexCMYK)
        {
            if (NettoMarkerChanged != null)
            {
                List<ColorVal> color = GetColorList(cmykColorPickerCut.SelectedColor);

                double left = 0, right = 0, top = 0, bottom = 0;
                GetCutFormatMargins(ref left, ref right, ref top, ref bottom);

                MarkerType markerType = MarkerType.markNo;

                if (enabled)
                    markerType = comboItemTag.Tag.MarkerType;

                NettoMarkerChanged(this, new NettoMarkerArgs(markerType, comboItemTag.Tag.IsLine, comboItemTag.Tag.LineType, color, left, right, top, bottom));
            }
        }

        /// <summary>
        /// Builds the middle-line payload the same way. markPos arrives already resolved by
        /// GetMarkPos, so it is one of the three positions.
        /// </summary>
        private void DoMiddleLineChanging(bool enabled, MarkPos markPos, ComboItemTag<string, ComboController.MiddleMarkerInfo> comboItemTag, BraraNexCMYK braraNexCMYK)
        {
            if (MiddleMarkerChanged != null)
            {
                List<ColorVal> color = GetColorList(cmykColorPickerMiddle.SelectedColor);

                MarkerType markerType = MarkerType.markNo;

                if (enabled)
                    markerType = comboItemTag.Tag.MarkerType;

                MiddleMarkerChanged(this, new MiddleMarkerArgs(markerType, comboItemTag.Tag.IsLine, comboItemTag.Tag.LineType, color, markPos));
            }
        }

        /// <summary>
        /// Raised only when a listener is attached, and it carries no data.
        /// </summary>
        private void OnButtonSetAsDefaultClick()
        {
            if (ButtonSetAsDefaultClick != null)
            {
                ButtonSetAsDefaultClick(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Sets the 'Paper Tint' clip & AnalyzerResult GUI status representation.
        /// </summary>
        /// <param name="paperTint">Paper tint area to represent.</param>
        public void SetPaperTintArea(Clip paperTint, PaperTintAreaType paperTintAreaType)
        {
            // A null clip leaves the control unchanged, including the combo selection.
            if (paperTint != null)
            {
                // Selects the first combo item with the given ID; if none matches, the selection
                // stays as it was. With handlers attached, the selection change runs
                // comboPaperTintArea_SelectedValueChanged, which reads the margins still shown
                // before they are overwritten below.
                foreach (ComboItem<PaperTintAreaType> item in comboPaperTintArea.Items)
                {
                    if (item.ID == paperTintAreaType)
                    {
                        comboPaperTintArea.SelectedItem = item;
                        break;
                    }
                }

                // Passes X0, Y0, X1 and Y1 in the margin control's left, top, right, bottom order,
                // matching how the selection handler reads cached clips back.
                marginPaperTint.setMargins(paperTint.X0, paperTint.Y0, paperTint.X1, paperTint.Y1);
                // The margin inputs follow the requested type even when no combo item matched it.
                EnablePaperTint(paperTintAreaType != PaperTintAreaType.NoPaperTintArea);
            }
        }

        /// <summary>
        /// Loads a stored image format marker into the section. A paper tint item must be selected,
        /// because the cast below reads its ID.
        /// </summary>
        public void SetBruttoMarker(IMarker bruttoMarker)
        {
            var paperTintArea = ((ComboItem<PaperTintAreaType>)comboPaperTintArea.SelectedItem).ID;

            // The checkbox can be used only with a marker and outside the outer area. A null
            // marker also disables the inputs but keeps their values.
            chkImageFormat.Enabled = bruttoMarker != null && paperTintArea != PaperTintAreaType.OuterPaperTintArea;

            if (bruttoMarker == null)
            {
                EnableImageFormat(false);
            }
            else
            {
                // The inputs are enabled and the box checked only when the marker appears. With
                // handlers attached, the Checked change itself sends a marker event.
                EnableImageFormat(bruttoMarker.Appear != MarkerType.markNo);
                chkImageFormat.Checked = (bruttoMarker.Appear != MarkerType.markNo);

                if (bruttoMarker.Appear != MarkerType.markNo)
                {
                    // Maps the stored marker to a combo position; a combination with no match
                    // selects index 0. The explicit call after it refreshes the preview and sends
                    // the marker even when the index did not change or handlers are detached.
                    comboImageFormat.SelectedIndex = _comboController.GetMarkerIndex(bruttoMarker.Appear, bruttoMarker.LineType, bruttoMarker.IsLine);

                    OnComboImageFormatSelectedIndexChanged();
                }

                // The colour is set last, so marker events raised by the steps above carry the
                // picker's previous colour.
                cmykColorPickerImage.SelectedColor = GetColorPickerVal(bruttoMarker.Color);
            }
        }

        public void SetNettoMarker(INettoMarker nettoMarker)
        {
            var paperTintArea = ((ComboItem<PaperTintAreaType>)comboPaperTintArea.SelectedItem).ID;

            // Follows the same gating as SetBruttoMarker: a paper tint item must be selected, and
            // the outer area keeps the checkbox disabled.
            chkCutFormat.Enabled = nettoMarker != null && paperTintArea != PaperTintAreaType.OuterPaperTintArea;

            if (nettoMarker == null)
            {
                EnableCutFormat(false);
            }
            else
            {
                EnableCutFormat(nettoMarker.Appear != MarkerType.markNo);

                // Margins are written before the checkbox and combo change, so any netto event
                // raised by those steps already carries the stored margins.
                marginCutFormat.setMargins(nettoMarker.Left, nettoMarker.Top, nettoMarker.Right, nettoMarker.Bottom);

                chkCutFormat.Checked = (nettoMarker.Appear != MarkerType.markNo);

                if (nettoMarker.Appear != MarkerType.markNo)
                {
                    // Uses the image list's index lookup, which relies on the cut list keeping the
                    // same order.
                    comboCutFormat.SelectedIndex = _comboController.GetMarkerIndex(nettoMarker.Appear, nettoMarker.LineType, nettoMarker.IsLine);

                    OnComboCutFormatSelectedIndexChanged();
                }

                cmykColorPickerCut.SelectedColor = GetColorPickerVal(nettoMarker.Color);
            }
        }

        /// <summary>
        /// Loads a stored middle-line marker. The edge flags start from the current checkboxes and
        /// are replaced from the stored MarkPos only when GetMiddleMarkerIndex finds a match.
        /// </summary>
        public void SetMiddleMarker(IMiddleMarker middleMarker)
        {
            var paperTintArea = ((ComboItem<PaperTintAreaType>)comboPaperTintArea.SelectedItem).ID;

            // Follows the same gating as the other Set methods: a paper tint item must be
            // selected, and the outer area keeps the checkbox disabled.
            chkMiddleLine.Enabled = middleMarker != null && paperTintArea != PaperTintAreaType.OuterPaperTintArea;

            if (middleMarker == null)
            {
                EnableMiddleLine(false);
            }
            else
            {
                EnableMiddleLine(middleMarker.Appear != MarkerType.markNo);

                chkMiddleLine.Checked = (middleMarker.Appear != MarkerType.markNo);

                bool chkLongEdged = this.chkLongEdge.Checked;
                bool chkShortEdged = this.chkShortEdge.Checked;

                if (middleMarker.Appear != MarkerType.markNo)
                {
                    // Finds the combo index and, on a match, rewrites the local edge flags from
                    // the stored MarkPos.
                    comboMiddleLine.SelectedIndex = _comboController.GetMiddleMarkerIndex(middleMarker.Appear, middleMarker.LineType, middleMarker.IsLine, middleMarker.MarkPos, ref chkLongEdged, ref chkShortEdged);
                    // The checkboxes are updated to the stored edges first, so the preview and
                    // any event use the stored position.
                    this.chkLongEdge.Checked = chkLongEdged;
                    this.chkShortEdge.Checked = chkShortEdged;
                    OnComboMiddleLineSelectedIndexChanged();
                }

                // Reapplies the flags. When Appear is markNo they are the values just read, so the
                // checkboxes keep their state.
                this.chkLongEdge.Checked = chkLongEdged;
                this.chkShortEdge.Checked = chkShortEdged;

                cmykColorPickerMiddle.SelectedColor = GetColorPickerVal(middleMarker.Color);
            }
        }

        /// <summary>
        /// The unit's ToString text becomes the unit label of both margin controls.
        /// </summary>
        public void SetUnit(LengthUnit unit)
        {
            marginPaperTint.UnitString = unit.ToString();
            marginCutFormat.UnitString = unit.ToString();
        }

        public void HighlightPaperTintAreaCheckbox(Color color)
        {
            // There is no paper tint area checkbox; kept for error highlighting callers.
        }

        /// <summary>
        /// Each Highlight method sets the colour of one input to the caller's value, and nothing in
        /// this control sets it back. The margin variants use the margin control's per-side
        /// highlight.
        /// </summary>
        public void HighlightPaperTintAreaLeft(Color color)
        {
            marginPaperTint.HighlightLeft(color);
        }

        public void HighlightPaperTintAreaRight(Color color)
        {
            marginPaperTint.HighlightRight(color);
        }

        public void HighlightPaperTintAreaTop(Color color)
        {
            marginPaperTint.HighlightTop(color);
        }

        public void HighlightPaperTintAreaBottom(Color color)
        {
            marginPaperTint.HighlightBottom(color);
        }

        public void HighlightImageFormatCheckbox(Color color)
        {
            // The checkbox, combo and label variants set BackColor directly on the control.
            chkImageFormat.BackColor = color;
        }

        public void HighlightImageFormatCombo(Color color)
        {
            comboImageFormat.BackColor = color;
        }

        public void HighlightImageFormatLabel(Color color)
        {
            lblColorImageFormat.BackColor = color;
        }

        public void HighlightCutFormatCheckbox(Color color)
        {
            chkCutFormat.BackColor = color;
        }

        public void HighlightCutFormatCombo(Color color)
        {
            comboCutFormat.BackColor = color;
        }

        public void HighlightCutFormatLabel(Color color)
        {
            lblColorCutFormat.BackColor = color;
        }

        public void HighlightCutFormatLeft(Color color)
        {
            marginCutFormat.HighlightLeft(color);
        }

        public void HighlightCutFormatRight(Color color)
        {
            marginCutFormat.HighlightRight(color);
        }

        public void HighlightCutFormatTop(Color color)
        {
            marginCutFormat.HighlightTop(color);
        }

        public void HighlightCutFormatBottom(Color color)
        {
            marginCutFormat.HighlightBottom(color);
        }

        public void HighlightMiddleLineCheckbox(Color color)
        {
            chkMiddleLine.BackColor = color;
        }

        public void HighlightLongEdgeCheckbox(Color color)
        {
            chkLongEdge.BackColor = color;
        }

        public void HighlightShortEdgeCheckbox(Color color)
        {
            chkShortEdge.BackColor = color;
        }

        public void HighlightMiddleLineTypeCombo(Color color)
        {
            comboMiddleLine.BackColor = color;
        }

        public void HighlightMiddleLineColorLabel(Color color)
        {
            lblColorMiddle.BackColor = color;
        }

        /// <summary>
        /// Turning Active off hides a tooltip that is showing, and turning it back on lets it
        /// appear again on the next hover.
        /// </summary>
        private void ReactivateToolTip(ToolTip toolTip)
        {
            toolTip.Active = false;
            toolTip.Active = true;
        }

        /// <summary>
        /// Sets the three previews from the current combo selections without raising events. A
        /// combo with no selection keeps the designer's preview image.
        /// </summary>
        private void InitImages()
        {
            ComboItemTag<string, ComboController.MarkerInfo> imageFormat = comboImageFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>;
            if (imageFormat != null)
            {
                pbImageFormat.Image = imageFormat.Tag.Image;
            }

            ComboItemTag<string, ComboController.MarkerInfo> cutFormat = comboCutFormat.SelectedItem as ComboItemTag<string, ComboController.MarkerInfo>;
            if (cutFormat != null)
            {
                pbCutFormat.Image = cutFormat.Tag.Image;
            }

            ComboItemTag<string, ComboController.MiddleMarkerInfo> middleLine = comboMiddleLine.SelectedItem as ComboItemTag<string, ComboController.MiddleMarkerInfo>;
            if (middleLine != null)
            {
                // May check both edge boxes, as GetMarkPos does. During construction no handlers
                // are attached, so no events follow.
                MarkPos? markPos = GetMarkPos(chkLongEdge.Checked, chkShortEdge.Checked);

                if (markPos.HasValue)
                {
                    pbMiddleLine.Image = middleLine.Tag.GetImage(markPos.Value);
                }
            }
        }

        /// <summary>
        /// Replaces the designer texts with resource strings. The three Type labels share one
        /// string, and so do the three Color labels.
        /// </summary>
        private void SetLocalizableProperties()
        {
            this.lblPaperTintArea.Text = Resources.ImageAddOnes_PaperTintArea_Type;
            this.chkImageFormat.Text = Resources.ImageAddOnes_MarkerControl_ImageFormat;
            this.chkCutFormat.Text = Resources.ImageAddOnes_MarkerControl_CutFormat;
            this._CropMarksRadioButton.Text = Resources.ImageAddOnes_MarkerControl_ManualCrop;
            this.chkMiddleLine.Text = Resources.ImageAddOnes_MarkerControl_MiddleLine;
            this.chkLongEdge.Text = Resources.ImageAddOnes_MarkerControl_LongEdge;
            this.chkShortEdge.Text = Resources.ImageAddOnes_MarkerControl_ShortEdge;

            this.lblTypeImageFormat.Text = Resources.ImageAddOnes_MarkerControl_Type;
            this.lblTypeCutFormat.Text = Resources.ImageAddOnes_MarkerControl_Type;
            this.lblTypeMiddleLine.Text = Resources.ImageAddOnes_MarkerControl_Type;

            this.lblColorImageFormat.Text = Resources.ImageAddOnes_MarkerControl_Color;
            this.lblColorCutFormat.Text = Resources.ImageAddOnes_MarkerControl_Color;
            this.lblColorMiddle.Text = Resources.ImageAddOnes_MarkerControl_Color;
        }

        #region Component Designer generated code

        /// <summary>
        /// The tooltip is created with components as its container, so disposing components
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MarginControl marginPaperTint;
        private System.Windows.Forms.PictureBox pbPaperTint;
        private System.Windows.Forms.CheckBox chkImageFormat;
        private QuarorioSeparatorComboBox comboImageFormat;
        private System.Windows.Forms.CheckBox chkCutFormat;
        private QuarorioSeparatorComboBox comboCutFormat;
        private System.Windows.Forms.PictureBox pbImageFormat;
        private System.Windows.Forms.PictureBox pbCutFormat;
        private System.Windows.Forms.PictureBox pbMiddleLine;
        private System.Windows.Forms.RadioButton _CropMarksRadioButton;
        private MarginControl marginCutFormat;
        private System.Windows.Forms.CheckBox chkMiddleLine;
        private System.Windows.Forms.CheckBox chkLongEdge;
        private System.Windows.Forms.CheckBox chkShortEdge;
        private System.Windows.Forms.Label lblTypeImageFormat;
        private System.Windows.Forms.Label lblTypeCutFormat;
        private System.Windows.Forms.Label lblTypeMiddleLine;
        private QuarorioSeparatorComboBox comboMiddleLine;
        private CMYKColorPickerButtonCtrl cmykColorPickerImage;
        private CMYKColorPickerButtonCtrl cmykColorPickerCut;
        private CMYKColorPickerButtonCtrl cmykColorPickerMiddle;
        private System.Windows.Forms.Label lblColorImageFormat;
        private System.Windows.Forms.Label lblColorCutFormat;
        private System.Windows.Forms.Label lblColorMiddle;
        private System.Windows.Forms.Button _buttonSetAsDefault;
        private System.Windows.Forms.ToolTip _toolTipSetAsDefault;
        private System.Windows.Forms.Label lblPaperTintArea;
        private QuarorioSeparatorComboBox comboPaperTintArea;

        /// <summary>
        /// On the disposing path CleanUp runs first, detaching the combos and disposing the
        /// BindingSources, before the component container and the base control are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout and initial state: crop marks radio checked, paper tint
        /// margins disabled, cut margins limited to 0 to 1000 and paper tint margins to 0 to 100
        /// with a default of 10, and all three pickers starting at C 0, M 0, Y 0, K 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            BraraNexCMYK braraNexCMYK1 = new BraraNexCMYK();
            BraraNexCMYK braraNexCMYK2 = new BraraNexCMYK();
            BraraNexCMYK braraNexCMYK3 = new BraraNexCMYK();
            this.pbPaperTint = new System.Windows.Forms.PictureBox();
            this.chkImageFormat = new System.Windows.Forms.CheckBox();
            this.comboImageFormat = new QuarorioSeparatorComboBox();
            this.chkCutFormat = new System.Windows.Forms.CheckBox();
            this.comboCutFormat = new QuarorioSeparatorComboBox();
            this.pbImageFormat = new System.Windows.Forms.PictureBox();
            this.pbCutFormat = new System.Windows.Forms.PictureBox();
            this.pbMiddleLine = new System.Windows.Forms.PictureBox();
            this._CropMarksRadioButton = new System.Windows.Forms.RadioButton();
            this.chkMiddleLine = new System.Windows.Forms.CheckBox();
            this.chkLongEdge = new System.Windows.Forms.CheckBox();
            this.chkShortEdge = new System.Windows.Forms.CheckBox();
            this.lblTypeImageFormat = new System.Windows.Forms.Label();
            this.lblTypeCutFormat = new System.Windows.Forms.Label();
            this.lblTypeMiddleLine = new System.Windows.Forms.Label();
            this.comboMiddleLine = new QuarorioSeparatorComboBox();
            this.lblColorImageFormat = new System.Windows.Forms.Label();
            this.lblColorCutFormat = new System.Windows.Forms.Label();
            this.lblColorMiddle = new System.Windows.Forms.Label();
            this.marginCutFormat = new MarginControl();
            this.marginPaperTint = new MarginControl();
            this._buttonSetAsDefault = new System.Windows.Forms.Button();
            this._toolTipSetAsDefault = new System.Windows.Forms.ToolTip(this.components);
            this.lblPaperTintArea = new System.Windows.Forms.Label();
            this.comboPaperTintArea = new QuarorioSeparatorComboBox();
            this.cmykColorPickerMiddle = new CMYKColorPickerButtonCtrl();
            this.cmykColorPickerCut = new CMYKColorPickerButtonCtrl();
            this.cmykColorPickerImage = new CMYKColorPickerButtonCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.pbPaperTint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCutFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMiddleLine)).BeginInit();
            this.SuspendLayout();
            // 
            // pbPaperTint
            // 
            this.pbPaperTint.Image = Resources.Bildformat_Papiertinte;
            this.pbPaperTint.InitialImage = null;
            this.pbPaperTint.Location = new System.Drawing.Point(320, 89);
            this.pbPaperTint.Name = "pbPaperTint";
            this.pbPaperTint.Size = new System.Drawing.Size(48, 48);
            this.pbPaperTint.TabIndex = 2;
            this.pbPaperTint.TabStop = false;
            // 
            // chkImageFormat
            // 
            this.chkImageFormat.AutoSize = true;
            this.chkImageFormat.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.chkImageFormat.Location = new System.Drawing.Point(0, 159);
            this.chkImageFormat.Name = "chkImageFormat";
            this.chkImageFormat.Size = new System.Drawing.Size(107, 17);
            this.chkImageFormat.TabIndex = 2;
            this.chkImageFormat.Text = "Image Format";
            this.chkImageFormat.UseVisualStyleBackColor = true;
            // 
            // comboImageFormat
            // 
            this.comboImageFormat.AutoAdjustItemHeight = false;
            this.comboImageFormat.AutoSizeDropDownWidth = true;
            this.comboImageFormat.BackColor = System.Drawing.Color.White;
            this.comboImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboImageFormat.ForeColor = System.Drawing.Color.Black;
            this.comboImageFormat.FormattingEnabled = true;
            this.comboImageFormat.Location = new System.Drawing.Point(20, 195);
            this.comboImageFormat.Name = "comboImageFormat";
            this.comboImageFormat.ParentDatagridViewRowIndex = 0;
            this.comboImageFormat.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboImageFormat.SeparatorHeight = 1;
            this.comboImageFormat.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboImageFormat.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboImageFormat.ShowToolTip = true;
            this.comboImageFormat.Size = new System.Drawing.Size(152, 21);
            this.comboImageFormat.TabIndex = 5;
            this.comboImageFormat.UseBackColorForDisabledState = false;
            // 
            // chkCutFormat
            // 
            this.chkCutFormat.AutoSize = true;
            this.chkCutFormat.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.chkCutFormat.Location = new System.Drawing.Point(0, 225);
            this.chkCutFormat.Name = "chkCutFormat";
            this.chkCutFormat.Size = new System.Drawing.Size(90, 17);
            this.chkCutFormat.TabIndex = 7;
            this.chkCutFormat.Text = "Cut Format";
            this.chkCutFormat.UseVisualStyleBackColor = true;
            // 
            // comboCutFormat
            // 
            this.comboCutFormat.AutoAdjustItemHeight = false;
            this.comboCutFormat.AutoSizeDropDownWidth = true;
            this.comboCutFormat.BackColor = System.Drawing.Color.White;
            this.comboCutFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCutFormat.ForeColor = System.Drawing.Color.Black;
            this.comboCutFormat.FormattingEnabled = true;
            this.comboCutFormat.Location = new System.Drawing.Point(20, 264);
            this.comboCutFormat.Name = "comboCutFormat";
            this.comboCutFormat.ParentDatagridViewRowIndex = 0;
            this.comboCutFormat.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboCutFormat.SeparatorHeight = 1;
            this.comboCutFormat.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboCutFormat.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboCutFormat.ShowToolTip = true;
            this.comboCutFormat.Size = new System.Drawing.Size(152, 21);
            this.comboCutFormat.TabIndex = 10;
            this.comboCutFormat.UseBackColorForDisabledState = false;
            // 
            // pbImageFormat
            // 
            this.pbImageFormat.Image = Resources.Bildformat_Innen;
            this.pbImageFormat.InitialImage = null;
            this.pbImageFormat.Location = new System.Drawing.Point(320, 168);
            this.pbImageFormat.Name = "pbImageFormat";
            this.pbImageFormat.Size = new System.Drawing.Size(48, 48);
            this.pbImageFormat.TabIndex = 7;
            this.pbImageFormat.TabStop = false;
            // 
            // pbCutFormat
            // 
            this.pbCutFormat.Image = Resources.Beschnittenes_Format_Innen;
            this.pbCutFormat.InitialImage = null;
            this.pbCutFormat.Location = new System.Drawing.Point(320, 338);
            this.pbCutFormat.Name = "pbCutFormat";
            this.pbCutFormat.Size = new System.Drawing.Size(48, 48);
            this.pbCutFormat.TabIndex = 8;
            this.pbCutFormat.TabStop = false;
            // 
            // pbMiddleLine
            // 
            this.pbMiddleLine.Image = Resources.Mittellinie_Beide_Kanten_Innen;
            this.pbMiddleLine.InitialImage = null;
            this.pbMiddleLine.Location = new System.Drawing.Point(320, 459);
            this.pbMiddleLine.Name = "pbMiddleLine";
            this.pbMiddleLine.Size = new System.Drawing.Size(48, 48);
            this.pbMiddleLine.TabIndex = 9;
            this.pbMiddleLine.TabStop = false;
            // 
            // _CropMarksRadioButton
            // 
            this._CropMarksRadioButton.AutoSize = true;
            this._CropMarksRadioButton.Checked = true;
            this._CropMarksRadioButton.Location = new System.Drawing.Point(20, 293);
            this._CropMarksRadioButton.Name = "_CropMarksRadioButton";
            this._CropMarksRadioButton.Size = new System.Drawing.Size(91, 17);
            this._CropMarksRadioButton.TabIndex = 12;
            this._CropMarksRadioButton.TabStop = true;
            this._CropMarksRadioButton.Text = "Crop Marks";
            this._CropMarksRadioButton.UseVisualStyleBackColor = true;
            // 
            // chkMiddleLine
            // 
            this.chkMiddleLine.AutoSize = true;
            this.chkMiddleLine.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.chkMiddleLine.Location = new System.Drawing.Point(0, 425);
            this.chkMiddleLine.Name = "chkMiddleLine";
            this.chkMiddleLine.Size = new System.Drawing.Size(89, 17);
            this.chkMiddleLine.TabIndex = 15;
            this.chkMiddleLine.Text = "Middle Line";
            this.chkMiddleLine.UseVisualStyleBackColor = true;
            // 
            // chkLongEdge
            // 
            this.chkLongEdge.AutoSize = true;
            this.chkLongEdge.Location = new System.Drawing.Point(20, 448);
            this.chkLongEdge.Name = "chkLongEdge";
            this.chkLongEdge.Size = new System.Drawing.Size(85, 17);
            this.chkLongEdge.TabIndex = 16;
            this.chkLongEdge.Text = "Long Edge";
            this.chkLongEdge.UseVisualStyleBackColor = true;
            // 
            // chkShortEdge
            // 
            this.chkShortEdge.AutoSize = true;
            this.chkShortEdge.Location = new System.Drawing.Point(130, 448);
            this.chkShortEdge.Name = "chkShortEdge";
            this.chkShortEdge.Size = new System.Drawing.Size(89, 17);
            this.chkShortEdge.TabIndex = 17;
            this.chkShortEdge.Text = "Short Edge";
            this.chkShortEdge.UseVisualStyleBackColor = true;
            // 
            // lblTypeImageFormat
            // 
            this.lblTypeImageFormat.AutoSize = true;
            this.lblTypeImageFormat.Location = new System.Drawing.Point(17, 179);
            this.lblTypeImageFormat.Name = "lblTypeImageFormat";
            this.lblTypeImageFormat.Size = new System.Drawing.Size(34, 13);
            this.lblTypeImageFormat.TabIndex = 3;
            this.lblTypeImageFormat.Text = "Type";
            // 
            // lblTypeCutFormat
            // 
            this.lblTypeCutFormat.AutoSize = true;
            this.lblTypeCutFormat.Location = new System.Drawing.Point(17, 248);
            this.lblTypeCutFormat.Name = "lblTypeCutFormat";
            this.lblTypeCutFormat.Size = new System.Drawing.Size(34, 13);
            this.lblTypeCutFormat.TabIndex = 8;
            this.lblTypeCutFormat.Text = "Type";
            // 
            // lblTypeMiddleLine
            // 
            this.lblTypeMiddleLine.AutoSize = true;
            this.lblTypeMiddleLine.Location = new System.Drawing.Point(17, 471);
            this.lblTypeMiddleLine.Name = "lblTypeMiddleLine";
            this.lblTypeMiddleLine.Size = new System.Drawing.Size(34, 13);
            this.lblTypeMiddleLine.TabIndex = 18;
            this.lblTypeMiddleLine.Text = "Type";
            // 
            // comboMiddleLine
            // 
            this.comboMiddleLine.AutoAdjustItemHeight = false;
            this.comboMiddleLine.AutoSizeDropDownWidth = true;
            this.comboMiddleLine.BackColor = System.Drawing.Color.White;
            this.comboMiddleLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMiddleLine.ForeColor = System.Drawing.Color.Black;
            this.comboMiddleLine.FormattingEnabled = true;
            this.comboMiddleLine.Location = new System.Drawing.Point(20, 487);
            this.comboMiddleLine.Name = "comboMiddleLine";
            this.comboMiddleLine.ParentDatagridViewRowIndex = 0;
            this.comboMiddleLine.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboMiddleLine.SeparatorHeight = 1;
            this.comboMiddleLine.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboMiddleLine.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboMiddleLine.ShowToolTip = true;
            this.comboMiddleLine.Size = new System.Drawing.Size(152, 21);
            this.comboMiddleLine.TabIndex = 20;
            this.comboMiddleLine.UseBackColorForDisabledState = false;
            // 
            // lblColorImageFormat
            // 
            this.lblColorImageFormat.AutoSize = true;
            this.lblColorImageFormat.Location = new System.Drawing.Point(200, 179);
            this.lblColorImageFormat.Name = "lblColorImageFormat";
            this.lblColorImageFormat.Size = new System.Drawing.Size(38, 13);
            this.lblColorImageFormat.TabIndex = 4;
            this.lblColorImageFormat.Text = "Color";
            // 
            // lblColorCutFormat
            // 
            this.lblColorCutFormat.AutoSize = true;
            this.lblColorCutFormat.Location = new System.Drawing.Point(200, 248);
            this.lblColorCutFormat.Name = "lblColorCutFormat";
            this.lblColorCutFormat.Size = new System.Drawing.Size(38, 13);
            this.lblColorCutFormat.TabIndex = 9;
            this.lblColorCutFormat.Text = "Color";
            // 
            // lblColorMiddle
            // 
            this.lblColorMiddle.AutoSize = true;
            this.lblColorMiddle.Location = new System.Drawing.Point(200, 471);
            this.lblColorMiddle.Name = "lblColorMiddle";
            this.lblColorMiddle.Size = new System.Drawing.Size(38, 13);
            this.lblColorMiddle.TabIndex = 19;
            this.lblColorMiddle.Text = "Color";
            // 
            // marginCutFormat
            // 
            this.marginCutFormat.aMarginConstrainStrategy = MarginConstrainStrategy.MinMaxValue;
            this.marginCutFormat.BackColor = System.Drawing.Color.White;
            this.marginCutFormat.DefaultMarginValue = 10D;
            this.marginCutFormat.Location = new System.Drawing.Point(39, 316);
            this.marginCutFormat.MarginsConnected = false;
            this.marginCutFormat.MaxValue = 1000D;
            this.marginCutFormat.MinValue = 0D;
            this.marginCutFormat.Name = "marginCutFormat";
            this.marginCutFormat.Size = new System.Drawing.Size(270, 79);
            this.marginCutFormat.TabIndex = 13;
            this.marginCutFormat.UnitString = "mm";
            // 
            // marginPaperTint
            // 
            this.marginPaperTint.aMarginConstrainStrategy = MarginConstrainStrategy.MinMaxValue;
            this.marginPaperTint.BackColor = System.Drawing.Color.White;
            this.marginPaperTint.DefaultMarginValue = 10D;
            this.marginPaperTint.Enabled = false;
            this.marginPaperTint.Location = new System.Drawing.Point(20, 71);
            this.marginPaperTint.MarginsConnected = false;
            this.marginPaperTint.MaxValue = 100D;
            this.marginPaperTint.MinValue = 0D;
            this.marginPaperTint.Name = "marginPaperTint";
            this.marginPaperTint.Size = new System.Drawing.Size(265, 78);
            this.marginPaperTint.TabIndex = 1;
            this.marginPaperTint.UnitString = "mm";
            // 
            // _buttonSetAsDefault
            // 
            this._buttonSetAsDefault.Image = Resources.JobDefaults_SetAsDefault;
            this._buttonSetAsDefault.Location = new System.Drawing.Point(332, 48);
            this._buttonSetAsDefault.Name = "_buttonSetAsDefault";
            this._buttonSetAsDefault.Size = new System.Drawing.Size(25, 23);
            this._buttonSetAsDefault.TabIndex = 5;
            this._toolTipSetAsDefault.SetToolTip(this._buttonSetAsDefault, "Set As Default");
            this._buttonSetAsDefault.UseVisualStyleBackColor = true;
            // 
            // lblPaperTintArea
            // 
            this.lblPaperTintArea.AutoSize = true;
            this.lblPaperTintArea.BackColor = System.Drawing.Color.Transparent;
            this.lblPaperTintArea.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblPaperTintArea.Location = new System.Drawing.Point(0, 0);
            this.lblPaperTintArea.Name = "lblPaperTintArea";
            this.lblPaperTintArea.Size = new System.Drawing.Size(96, 13);
            this.lblPaperTintArea.TabIndex = 22;
            this.lblPaperTintArea.Text = "Paper Tint Area";
            // 
            // comboPaperTintArea
            // 
            this.comboPaperTintArea.AutoAdjustItemHeight = false;
            this.comboPaperTintArea.AutoSizeDropDownWidth = true;
            this.comboPaperTintArea.BackColor = System.Drawing.Color.White;
            this.comboPaperTintArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPaperTintArea.ForeColor = System.Drawing.Color.Black;
            this.comboPaperTintArea.FormattingEnabled = true;
            this.comboPaperTintArea.Location = new System.Drawing.Point(3, 17);
            this.comboPaperTintArea.Name = "comboPaperTintArea";
            this.comboPaperTintArea.ParentDatagridViewRowIndex = 0;
            this.comboPaperTintArea.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboPaperTintArea.SeparatorHeight = 1;
            this.comboPaperTintArea.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboPaperTintArea.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboPaperTintArea.ShowToolTip = true;
            this.comboPaperTintArea.Size = new System.Drawing.Size(365, 21);
            this.comboPaperTintArea.TabIndex = 23;
            this.comboPaperTintArea.UseBackColorForDisabledState = false;
            // 
            // cmykColorPickerMiddle
            // 
            this.cmykColorPickerMiddle.Location = new System.Drawing.Point(200, 487);
            this.cmykColorPickerMiddle.Name = "cmykColorPickerMiddle";
            braraNexCMYK1.C = 0D;
            braraNexCMYK1.K = 100D;
            braraNexCMYK1.M = 0D;
            braraNexCMYK1.Name = "CMYK";
            braraNexCMYK1.Y = 0D;
            this.cmykColorPickerMiddle.SelectedColor = braraNexCMYK1;
            this.cmykColorPickerMiddle.Size = new System.Drawing.Size(47, 21);
            this.cmykColorPickerMiddle.TabIndex = 21;
            this.cmykColorPickerMiddle.TabStop = false;
            this.cmykColorPickerMiddle.Text = "cmykColorPickerButtonCtrl3";
            // 
            // cmykColorPickerCut
            // 
            this.cmykColorPickerCut.Location = new System.Drawing.Point(200, 264);
            this.cmykColorPickerCut.Name = "cmykColorPickerCut";
            braraNexCMYK2.C = 0D;
            braraNexCMYK2.K = 100D;
            braraNexCMYK2.M = 0D;
            braraNexCMYK2.Name = "CMYK";
            braraNexCMYK2.Y = 0D;
            this.cmykColorPickerCut.SelectedColor = braraNexCMYK2;
            this.cmykColorPickerCut.Size = new System.Drawing.Size(47, 21);
            this.cmykColorPickerCut.TabIndex = 11;
            this.cmykColorPickerCut.TabStop = false;
            this.cmykColorPickerCut.Text = "cmykColorPickerButtonCtrl2";
            // 
            // cmykColorPickerImage
            // 
            this.cmykColorPickerImage.Location = new System.Drawing.Point(200, 195);
            this.cmykColorPickerImage.Name = "cmykColorPickerImage";
            braraNexCMYK3.C = 0D;
            braraNexCMYK3.K = 100D;
            braraNexCMYK3.M = 0D;
            braraNexCMYK3.Name = "CMYK";
            braraNexCMYK3.Y = 0D;
            this.cmykColorPickerImage.SelectedColor = braraNexCMYK3;
            this.cmykColorPickerImage.Size = new System.Drawing.Size(47, 21);
            this.cmykColorPickerImage.TabIndex = 6;
            this.cmykColorPickerImage.TabStop = false;
            this.cmykColorPickerImage.Text = "cmykColorPickerButtonCtrl1";
            // 
            // MarkerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.comboPaperTintArea);
            this.Controls.Add(this.lblPaperTintArea);
            this.Controls.Add(this.lblColorMiddle);
            this.Controls.Add(this.lblColorCutFormat);
            this.Controls.Add(this.lblColorImageFormat);
            this.Controls.Add(this.cmykColorPickerMiddle);
            this.Controls.Add(this.cmykColorPickerCut);
            this.Controls.Add(this.cmykColorPickerImage);
            this.Controls.Add(this.comboMiddleLine);
            this.Controls.Add(this.lblTypeMiddleLine);
            this.Controls.Add(this.lblTypeCutFormat);
            this.Controls.Add(this.lblTypeImageFormat);
            this.Controls.Add(this.chkShortEdge);
            this.Controls.Add(this.chkLongEdge);
            this.Controls.Add(this.chkMiddleLine);
            this.Controls.Add(this.marginCutFormat);
            this.Controls.Add(this._CropMarksRadioButton);
            this.Controls.Add(this.pbMiddleLine);
            this.Controls.Add(this.pbCutFormat);
            this.Controls.Add(this.pbImageFormat);
            this.Controls.Add(this.comboCutFormat);
            this.Controls.Add(this.chkCutFormat);
            this.Controls.Add(this.comboImageFormat);
            this.Controls.Add(this.chkImageFormat);
            this.Controls.Add(this.pbPaperTint);
            this.Controls.Add(this.marginPaperTint);
            this.Controls.Add(this._buttonSetAsDefault);
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MarkerControl";
            this.Size = new System.Drawing.Size(384, 514);
            ((System.ComponentModel.ISupportInitialize)(this.pbPaperTint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCutFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMiddleLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
