/*
 * Connects a print-layers panel to a layer-job model for the current selection. RefreshControls
 * reads the selection's printer, paper size and calibration, then either rebuilds one
 * PrintLayerView per possible layer or refreshes the existing views in place. Edits made in the
 * view come back through the IUpdatePrintLayerModel methods. Those methods turn the edits into
 * lightweight LayerJob/Channel objects and pass them to the IPrintLayersManager. The _sendChange
 * flag blocks these write-backs while a refresh is filling the views, so loading data never echoes
 * into the model.
 */
using QUARORIO.CPTypes.QuarorioResult;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Layers;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CP.LayeredPrinting
{
    /// <summary>
    /// Implements both the control-extender side (refresh requests from the container) and the
    /// model-update side (callbacks from the view). T is only passed through to the selection
    /// provider, GUI updater and layer manager. Init must be called after construction and before
    /// any refresh, because every collaborator field stays null until then.
    /// </summary>
    public class PrintLayersController<T> : IControlExtender, IUpdatePrintLayerModel 
    {
        /// <summary>
        /// Minimal job object that carries only what the layer manager calls need: ID, order,
        /// repetitions, settings XML, hardware XML, channels and relations. FilePathName and Layout
        /// ignore assignments and return fixed values. Active is always true and Intersects always
        /// false.
        /// </summary>
        private class LayerJob : ILayerJob
        {
            #region ILayerJob Members

            /// <summary>
            /// LayerOrder defaults to int.MinValue rather than 0, because order 0 marks the main
            /// layer in ExtractMainLayer; a fresh job therefore never looks like the main layer.
            /// Repetitions defaults to 1.
            /// </summary>
            private int _lo = int.MinValue;
            private uint _n = 1;
            private string _set = string.Empty;
            private string _prtrAdv = string.Empty;

            public int LayerOrder
            {
                get { return _lo; }
                set { _lo = value; }
            }

            public uint Repetitions
            {
                get { return _n; }
                set { _n = value; }
            }

            public string Settings
            {
                get { return _set; }
                set { _set = value; }
            }

            public string PrinterAdvanced
            {
                get { return _prtrAdv; }
                set { _prtrAdv = value; }
            }
            #endregion

            #region IJobElement Members

            private Guid _id;
            private ICollection<IChannel> _channels;
            private List<Guid> _relatedLayers;
            private Guid _relatedTo;

            public Guid ID
            {
                get { return _id; }
                set { _id = value; }
            }

            public string FilePathName
            {
                get { return string.Empty; }
                set { }
            }

            public ILayout Layout
            {
                get { return null; }
                set { }
            }

            public ICollection<IChannel> Channels
            {
                get { return _channels; }
                set { _channels = value; }
            }

            public List<Guid> RelatedLayers
            {
				get
				{
					return this._relatedLayers;
				}
				set
				{
					this._relatedLayers = value;
				}
			}

            public Guid RelatedTo
            {
                get { return _relatedTo; }
                set { _relatedTo = value; }
            }     

            public bool Active
            {
                get { return true; }
            }

            public bool Intersects(IJobElement elem)
            {
                return false;
            }

            #endregion
        }

        /// <summary>
        /// Channel used only to describe a layer inside a LayerJob. Apart from ID, name and the two
        /// color definitions, every IChannel property returns a fixed value.
        /// </summary>
        private class Channel : IChannel, ICloneable, IComparable
        {
            #region IChannel Members

            private Guid _channelID;
            private string _channelName;
            private IColorDefinitionAdmin _color;
            private IColorDefinitionAdmin _cxfColor;

            public Channel()
            { }

            /// <summary>
            /// Copies the ID and name and wraps the source's color definition in a new
            /// ColorDefinition; the CxF definition is wrapped only when present. The remaining
            /// assignments go to setters that discard the value, so the copy always reports the
            /// fixed defaults below.
            /// </summary>
            public Channel(IChannel channel)
            {
                _channelID = channel.ID;
                _channelName = channel.ChannelName;
                _color = new ColorDefinition(channel.ColorDefinition);

                if (channel.CxFColorDefinition != null)
                {
                    _cxfColor = new ColorDefinition(channel.CxFColorDefinition);
                }

				Enabled = channel.Enabled;
				Inverted = channel.Inverted;
                ScreenInfo = channel.ScreenInfo;
                IsMultiICC = channel.IsMultiICC;
                MultiICCChannelName = channel.MultiICCChannelName;
            }

            public Guid ID
            {
                get
                {
                    return _channelID;
                }
                set
                {
                    _channelID = value;
                }
            }

            public string ChannelName
            {
                get
                {
                    return _channelName;
                }
                set
                {
                    _channelName = value;
                }
            }

            public IColorDefinitionAdmin ColorDefinition
            {
                get
                {
                    return _color;
                }
                set
                {
                    _color = value;
                }
            }

            public IColorDefinitionAdmin CxFColorDefinition
            {
                get
                {
                    return _cxfColor;
                }
                set
                {
                    _cxfColor = value;
                }
            }

            /// <summary>
            /// Enabled, Inverted, ScreenInfo, IsMultiICC and MultiICCChannelName return constants
            /// and ignore assignments, so a layer channel is always enabled, not inverted and not
            /// multi-ICC.
            /// </summary>
            public bool Enabled
            {
                get
                {
                    return true;
                }
                set
                {
                }
            }

            public ChannelEnabledChanged EnabledChanged
            {
                get
                {
                    return ChannelEnabledChanged.NoChange;
                }
            }

			public bool Inverted
			{
				get
				{
					return false;
				}
				set
				{ }
			}

            public IScreenInfo ScreenInfo
            {
                get
                {
                    return null;
                }
                set
                { }
            }

            public bool IsMultiICC
            {
                get
                {
                    return false;
                }
                set
                { }
            }

            public string MultiICCChannelName
            {
                get
                {
                    return string.Empty;
                }
                set
                { }
            }

			#endregion

			#region IChannel Members


			public bool AddScreenInfo()
			{
				return false;
			}

			public bool DeleteScreenInfo()
			{
				return false;
			}

			#endregion

			#region ICloneable Members

			/// <summary>
			/// Clone goes through the copy constructor, so a clone shares the constant property
			/// values and gets newly constructed color definitions.
			/// </summary>
			public object Clone()
			{
				return new PrintLayersController<T>.Channel(this);
			}

			#endregion

			#region IComparable Member

			/// <summary>
			/// Orders channels in three tiers. First, names starting with "Multi ICC: " sort after
			/// all others; two such names compare by name. Otherwise the ChannelColor values
			/// decide, and the name breaks any remaining tie. Example: "Multi ICC: A" against
			/// "Cyan" returns 1 without looking at colors. Two Multi ICC channels with equal names
			/// fall through to the color and name checks. Any argument that is not a Channel throws
			/// ArgumentException.
			/// </summary>
			public int CompareTo(object obj)
			{
				Channel result = obj as Channel;
				if (result != null)
				{
					if (ChannelName.StartsWith("Multi ICC: ") && !result.ChannelName.StartsWith("Multi ICC: "))
					{
						return 1;
					}
					else if (!ChannelName.StartsWith("Multi ICC: ") && result.ChannelName.StartsWith("Multi ICC: "))
					{
						return -1;
					}
					else if (ChannelName.StartsWith("Multi ICC: ") && result.ChannelName.StartsWith("Multi ICC: "))
					{
						if (ChannelName.CompareTo(result.ChannelName) != 0)
						{
							return ChannelName.CompareTo(result.ChannelName);
						}
					}

					// Reached for two non-Multi-ICC channels or two Multi ICC channels with equal
					// names. This needs ColorDefinition set on both sides.
					if (ColorDefinition.ChannelColor
						.CompareTo(result.ColorDefinition.ChannelColor) != 0)
					{
						return ColorDefinition.ChannelColor
							.CompareTo(result.ColorDefinition.ChannelColor);
					}

					if (ChannelName.CompareTo(result.ChannelName) != 0)
					{
						return ChannelName.CompareTo(result.ChannelName);
					}
					return 0;
				}
				else
				{
					throw new ArgumentException("object is not a Channel");
				}
			}

			#endregion
        }

        #region Member

        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        private UserControl _containerView;
        private PrintLayersView _printLayersView;

        /// <summary>
        /// Starts empty, so the first refresh that reports a real printer always takes the
        /// full-rebuild path. RebuildCompleteView updates it afterwards.
        /// </summary>
        private Guid _lastPrinterID = Guid.Empty;
        private IControlExtender _containerControlExtender;
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// False while RefreshControls fills the views. Change, ChangeRepetitions, Add, Remove and
        /// the reorder branch of ChangeOrder check it so that loading values into controls is not
        /// written back to the model.
        /// </summary>
        private bool _sendChange;

        private IGUIUpdater<T> _guiUpdater;
        private ISelectionProvider<T> _selectionProvider;
        /// <summary>
        /// The value passed to Init. When false, the container is disabled after every refresh
        /// regardless of the selection.
        /// </summary>
        private bool _enabled;
        private IPrintLayersManager<T> _layerModelAccessor;    
        #endregion

        public PrintLayersController(UserControl containerView)
        {
            _containerView = containerView; 
        }

        /// <summary>
        /// Wires the collaborators, registers the three update groups this control reacts to, and
        /// creates the view. lv.Init(this) lets the view call back through IUpdatePrintLayerModel.
        /// The view is docked to fill the container and kept in _printLayersView for all later
        /// calls.
        /// </summary>
        public void Init(IControlExtender containerControlExtender,
            IGUIUpdater<T> guiUpdater, ISelectionProvider<T> selectionProvider,
            IPrintLayersManager<T> layerModelAccessor, IPrinterPool printerPool, IPrinterTypePool printerTypePool, bool enabled, System.Drawing.Icon productIcon)
        {
            _containerControlExtender = containerControlExtender;
            _guiUpdater = guiUpdater;
            _selectionProvider = selectionProvider;
            _layerModelAccessor = layerModelAccessor;
            _printerPool = printerPool;
            _printerTypePool = printerTypePool;

            _groupIDList.Add(UpdateGroup.MediumChange);
            _groupIDList.Add(UpdateGroup.OperatorPrePress);
            _groupIDList.Add(UpdateGroup.ConfigChanged);

            PrintLayersView lv = new PrintLayersView();
            lv.Init(this);
            lv.Dock = DockStyle.Fill;
            lv.DialogIcon = productIcon;

            _containerView.Controls.Add(lv);
            _printLayersView = lv;

            _enabled = enabled;
        }

        #region IControlExtender Member

        /// <summary>
        /// Delegates to the container's extender, so this controller shares the container's
        /// identity for update routing.
        /// </summary>
        public Guid ControlID
        {
            get
            {
                return this._containerControlExtender.ControlID;
            }
        }

        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return _groupIDList;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// The filter is ignored; any update notification for one of the registered groups triggers
        /// a full refresh.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            this.RefreshControls(this, new EventArgs());
        }

        /// <summary>
        /// Always reports a created handle, and the HandleCreated event silently drops subscribers,
        /// so callers never wait on this object for handle creation.
        /// </summary>
        public bool IsHandleCreated
        {
            get { return true; }
        }

        public event EventHandler HandleCreated
        {
            add { }
            remove { }
        }

        #endregion

        #region IUpdatePrintLayerModel Members

        /// <summary>
        /// Builds a LayerJob from the binding passed as printLayerSettings, tags it with the
        /// layer's ID and sends it as the only item to ChangeLayerJobPrintSettings. defaultSettings
        /// is passed through unchanged. A failed result is shown to the user and still returned.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IUpdatePrintLayerModel.Change(Guid layerElementID, object printLayerSettings, bool defaultSettings)
        {
            // During a refresh this reports success without touching the model.
            if (_sendChange == false)
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            LayerJob relatedLayerJob = this.ExtractLayer(printLayerSettings);
            relatedLayerJob.ID = layerElementID;
            IList<ILayerJob> layerJobs = new List<ILayerJob>() { relatedLayerJob };

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = this._layerModelAccessor.ChangeLayerJobPrintSettings(layerJobs, defaultSettings, this._selectionProvider.DataRoot);

            if (!rs.Succeeded)
                OnError(rs);

            return rs;
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IUpdatePrintLayerModel.ChangeRepetitions(Guid layerElementID, int repetitions)
        {
            if (_sendChange == false)
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            // The int is cast to uint; in the default unchecked context a negative value wraps,
            // e.g. -1 becomes 4294967295.
            LayerJob relatedLayerJob = new LayerJob() { ID = layerElementID, Repetitions = (uint)repetitions };
            IList<ILayerJob> layerJobs = new List<ILayerJob>();
            layerJobs.Add(relatedLayerJob);
 
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = this._layerModelAccessor.ChangeLayerJobRepetitions(layerJobs, this._selectionProvider.DataRoot);

            if (!rs.Succeeded)
                OnError(rs);

            return rs;
        }

        /// <summary>
        /// The view is always redrawn and success is always returned. Renumbering and the model
        /// write only happen outside a refresh, with at least two layers, and when the layer that
        /// raised the event is active. sender comes from a lookup by the layer's Guid.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IUpdatePrintLayerModel.ChangeOrder(Guid layerElementID, QUARORIO.Controls.QUARORIOCustomTablePosButtonEventArgs.PosButton posButton)
        {
            PrintLayerView sender = _printLayersView.GetLayer(layerElementID);

            if(_sendChange && _printLayersView.Layers.Count > 1 && sender.PrintLayerActivate)
            {
                // The view's own Order values must be renumbered first, because
                // UpdateJobLayerOrder reads them when building the jobs it sends.
                UpdateOwnLayerOrder();
                UpdateJobLayerOrder();
            }
                        
            _printLayersView.UpdateView();
            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Numbers the layers in list order so that the layer whose LayerOrder is 0 gets Order 0.
        /// Layers before it get negative values and layers after it get positive ones. Example:
        /// with the zero-order layer at index 2, numbering starts at -2, giving -2, -1, 0, 1, and
        /// so on. If no layer has order 0, FindIndex returns -1 and numbering starts at 1.
        /// </summary>
        private void UpdateOwnLayerOrder()
        {
            int order = _printLayersView.Layers.FindIndex(layer => layer.LayerOrder == 0) * -1;          
            _printLayersView.Layers.ForEach(layer => layer.Order = order++);
        }

        /// <summary>
        /// Sends one job per view layer, carrying only the ID and the freshly assigned Order, so
        /// the model receives the complete new ordering in a single ChangeLayerJobOrder call.
        /// </summary>
        private void UpdateJobLayerOrder()
        {
            List<ILayerJob> layerJobList = new List<ILayerJob>();

            _printLayersView.Layers.ForEach(layer =>
                {
                    LayerJob relatedLayerJob = new LayerJob() { ID = layer.ID, LayerOrder = layer.Order};
                    layerJobList.Add(relatedLayerJob);
                }
            );

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = this._layerModelAccessor.ChangeLayerJobOrder(layerJobList, this._selectionProvider.DataRoot);

            if (!rs.Succeeded)
                OnError(rs);
        }

        /// <summary>
        /// Creates a model job for a layer that is switched on in the view. The main layer is never
        /// added, since it already exists as the order-0 job.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IUpdatePrintLayerModel.Add(string layerElementID, object printLayerSettings)
        {
            if (_sendChange == false)
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
           
            if(layerElementID == "devu:MainLayer")
            {
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }          

            // Print settings come from the binding; repetitions always start at 1 for a new layer.
            LayerJob layerJob = this.ExtractLayer(printLayerSettings);
            layerJob.Repetitions = 1;

            // The job is marked by a single Layer-type channel. Its ColorValForLayer has the layer
            // string as Ink. The string overload of ExtractRelatedLayerJobFromModel matches
            // exactly this Ink value to find the job again later.
            ColorDefinition colorDefinition = new ColorDefinition();
            colorDefinition.ChannelColor = ChannelType.Layer;

            ColorValForLayer colorVal = new ColorValForLayer(ChannelType.Layer, 100d);
            colorVal.Ink = layerElementID;

            colorDefinition.ColorVal = new List<ColorVal>();
            colorDefinition.ColorVal.Add(colorVal);

            // The channel name is also the layer string, so the layer can be identified by name as
            // well as by its color value.
            Channel channel = new Channel();
            channel.ChannelName = layerElementID;
            channel.ColorDefinition = colorDefinition;

            IList<IChannel> channelList = new List<IChannel>();
            channelList.Add(channel);
            layerJob.Channels = channelList;

            IList<ILayerJob> layerJobs = new List<ILayerJob>();
            layerJobs.Add(layerJob);

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            rs = this._layerModelAccessor.AddLayerJob(layerJobs, this._selectionProvider.DataRoot);

            if (!rs.Succeeded)
                OnError(rs);

            return rs;
        }

        /// <summary>
        /// A layer with an empty ID or LayerOrder 0 is treated as the main layer and cannot be
        /// removed. Instead the view switches it back to active and redraws. Any other layer is
        /// looked up in the model by Guid and passed to RemoveLayerJob.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IUpdatePrintLayerModel.Remove(Guid layerElementID, object printLayerSettings)
        {
            if (_sendChange == false)
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            if(layerElementID == Guid.Empty || _printLayersView.GetLayer(layerElementID).LayerOrder == 0)
            {
                _printLayersView.GetLayer(layerElementID).PrintLayerActivate = true;
                _printLayersView.UpdateView();
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            IList<ILayerJob> layerJobs = new List<ILayerJob>();
            layerJobs.Add(ExtractRelatedLayerJobFromModel(layerElementID));

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = this._layerModelAccessor.RemoveLayerJob(layerJobs, this._selectionProvider.DataRoot);
            
            if (!rs.Succeeded)
                OnError(rs);

            return rs;
        }
        #endregion

        #region EventHandling

        public event EventHandler MainLayerSelected;

        /// <summary>
        /// Raises MainLayerSelected only when a handler is attached; nothing happens otherwise.
        /// </summary>
        public void ShowMainLayerSettings()
        {
            if (MainLayerSelected != null)
            {
                MainLayerSelected(this, new EventArgs());
            }
        }

        #endregion

        #region Routines

        /// <summary>
        /// Entry point for every refresh. It marshals itself onto the container's UI thread with
        /// BeginInvoke when required, and returns without work when InvokeRequiredShort yields
        /// null.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            bool? required = InvokeCheck.InvokeRequiredShort(this._containerView);

            if (required == true)
            {
                this._containerView.BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            if (required == null)
                return;

            // Write-backs are suppressed from here until the end of the method.
            this._sendChange = false;
            this._containerView.Enabled = true;

            IList<T> selList = new List<T>();

            // A failed selection query disables the container and leaves the views unchanged.
            if (this._selectionProvider.GetSelection(ref selList).Succeeded)
            {
                Guid printerID = Guid.Empty;
                Guid paperSizeId = Guid.Empty;

                IColorProcessCalibration cali = null;
                this._layerModelAccessor.GetLayerJobsOptions(ref printerID, ref paperSizeId, ref cali, this._selectionProvider.DataRoot);

                // A printer change means the set of possible layers may differ, so every view is
                // recreated. With the same printer the existing views are only refilled.
                if (printerID != _lastPrinterID)
                {
                    RebuildCompleteView(ref printerID, ref paperSizeId, cali);
                }
                else
                {
                    UpdateView(ref printerID, ref paperSizeId, cali);
                }               
            }
            else
            {
                this._containerView.Enabled = false;
            }

            // Applied after the selection-based enabling, so a controller initialised as disabled
            // stays disabled.
            if(this._enabled == false)
            {
                this._containerView.Enabled = false;
            }
          

            this._sendChange = true;
        }

        /// <summary>
        /// Refills each existing layer view from the model. It uses the calibration's settings when
        /// the layer has no job and the job's own settings otherwise. A new binding is created per
        /// layer and kept in the property editor's Tag, so each layer edits its own settings.
        /// </summary>
        private void UpdateView(ref Guid printerID, ref Guid paperSizeID, IColorProcessCalibration cali)
        {
            _printLayersView.Enabled = true;

            ILayerJob mainLayer = ExtractMainLayer();
            foreach (PrintLayerView layer in _printLayersView.Layers)
            {
                PrintLayerView layerView = layer as PrintLayerView;

                // Jobs are found by the layer's string ID through the matching ColorValForLayer
                // Ink, or the order-0 job for the main layer.
                ILayerJob relatedLayerJob = ExtractRelatedLayerJobFromModel(layerView.LayerID);

                QUARORIO.CP.Printer.PrinterCalisetBinding pcb = _printerTypePool.CreatePrinterCalisetBindingFromType(cali.PrinterTypeID);
               
                if (relatedLayerJob == null)
                {
                    // Without a model job, only the main layer (empty ID or order 0) is shown as
                    // active.
                    if (layerView.ID == Guid.Empty || layerView.LayerOrder == 0)
                    {
                        layerView.PrintLayerActivate = true;
                    }
                    else
                    {
                        layerView.PrintLayerActivate = false;
                    }

                    layerView.PrintModeName = GetPrintModeName(printerID, cali.Settings, cali);
                    pcb.SetXml(cali.PaperTypeID, cali.Hardware, cali.Settings);
                }
                else
                {
                    layerView.ID = relatedLayerJob.ID;
                    // A job whose RelatedTo equals the main layer's ID is shown as inactive; any
                    // other job counts as active.
                    layerView.PrintLayerActivate = relatedLayerJob.RelatedTo == mainLayer.ID ? false : true;
                    layerView.Repetitions = relatedLayerJob.Repetitions;
                    layerView.LayerOrder = relatedLayerJob.LayerOrder;
                    layerView.PrintModeName = GetPrintModeName(printerID, relatedLayerJob.Settings, cali);
                    pcb.SetXml(cali.PaperTypeID, cali.Hardware, relatedLayerJob.Settings);
                }

                // The paper size from the selection overrides whatever the settings XML carried.
                pcb.Media.PaperSize = paperSizeID;

                layerView.PrintLayerModesPropertyEditor.PropertyObject = PrinterProperties.GetHardwarePage(pcb, false);
                layerView.PrintLayerModesPropertyEditor.Tag = pcb;

                // The main layer's horizontal mirror setting decides whether the whole panel shows
                // reverse print mode.
                if (layerView.InternalLayerString == "devu:MainLayer")
                {
                    _printLayersView.IsReversePrintmode = pcb.CurrentPrintmodeConfigurationForCaliset.HorizontalMirror;
                }

                // Controls are enabled according to whether a model job exists, then Login is
                // called for each layer.
                layerView.EnableForModelContext(relatedLayerJob != null);
                layerView.Login();
            }

            this._printLayersView.UpdateView();
        }

        /// <summary>
        /// Rebuilds the panel from the printer's possible layers. It records the printer first, so
        /// the next refresh for the same printer takes the cheaper UpdateView path.
        /// </summary>
        private void RebuildCompleteView(ref Guid printerID, ref Guid paperSizeID, IColorProcessCalibration cali)
        {
            _lastPrinterID = printerID;

            _printLayersView.Clear();
            _printLayersView.Enabled = true;
            int minOrder = 0;

            PrinterBase printer = _printerPool.GetPrinter(printerID);
            // Whether the primer layer is offered depends on the printer's current configuration
            // having primer ink.
            IList<string> layerStringCollection = ExtractPossibleLayers(printer.CurrentInstanceConfigurationForCaliset.HasPrimerInk());

            ILayerJob mainLayer = ExtractMainLayer();

            for (int count = 0; count < layerStringCollection.Count; count++)
            {
                PrintLayerView layerView = new PrintLayerView();
                layerView.InternalLayerString = layerStringCollection[count];
                // Each view starts with the UI default order for its layer string; the order is
                // replaced by the job's order when a model job exists.
                layerView.LayerOrder = InkColorDomainFactory.GetUIDefaultLayerOrder(layerStringCollection[count]);

                layerView.Init(this);
                layerView.LayerID = layerStringCollection[count];
                layerView.ID = Guid.Empty;

                ILayerJob relatedModelLayerJob = ExtractRelatedLayerJobFromModel(layerStringCollection[count]);

                QUARORIO.CP.Printer.PrinterCalisetBinding pcb = _printerTypePool.CreatePrinterCalisetBindingFromType(cali.PrinterTypeID);

                // A layer without a job starts inactive and gets a new random ID. The main layer
                // keeps Guid.Empty, which Remove later relies on to recognise it.
                if (relatedModelLayerJob == null)
                {
                    if (layerView.LayerID != "devu:MainLayer")
                    {
                        layerView.PrintLayerActivate = false;
                        layerView.ID = Guid.NewGuid();
                    }
                    else
                    {
                        layerView.PrintLayerActivate = true;
                    }

                    layerView.PrintModeName = GetPrintModeName(printerID, cali.Settings, cali);
                    pcb.SetXml(cali.PaperTypeID, cali.Hardware, cali.Settings);
                }
                else
                {
                    layerView.ID = relatedModelLayerJob.ID;
                    // Same activation rule as in UpdateView: a job related to the main layer is
                    // shown as inactive.
                    layerView.PrintLayerActivate = relatedModelLayerJob.RelatedTo == mainLayer.ID ? false : true;
                    layerView.Repetitions = relatedModelLayerJob.Repetitions;
                    layerView.LayerOrder = relatedModelLayerJob.LayerOrder;

                    if (minOrder > layerView.LayerOrder)
                    {
                        minOrder = layerView.LayerOrder;
                    }

                    layerView.PrintModeName = GetPrintModeName(printerID, relatedModelLayerJob.Settings, cali);
                    pcb.SetXml(cali.PaperTypeID, cali.Hardware, relatedModelLayerJob.Settings);
                }

                pcb.Media.PaperSize = paperSizeID;

                layerView.PrintLayerModesPropertyEditor.PropertyObject =
                    PrinterProperties.GetHardwarePage(pcb, false);
                layerView.PrintLayerModesPropertyEditor.Tag = pcb;

                if (layerView.InternalLayerString == "devu:MainLayer")
                {
                    _printLayersView.IsReversePrintmode = pcb.CurrentPrintmodeConfigurationForCaliset.HorizontalMirror;
                }

                layerView.EnableForModelContext(relatedModelLayerJob != null);
                layerView.Login();

                this._printLayersView.AddLayer(layerView);
            }
        }

        /// <summary>
        /// Scans all jobs of the current data root and returns the first with LayerOrder 0, or null
        /// when none has that order.
        /// </summary>
        private ILayerJob ExtractMainLayer()
        {
            IList<ILayerJob> layerJobList = new List<ILayerJob>();
            this._layerModelAccessor.CollectLayerJobs(layerJobList, this._selectionProvider.DataRoot);

            foreach (ILayerJob job in layerJobList)
            {
                if (job.LayerOrder == 0)
                {
                    return job;
                }
            }
            return null;
        }

        private void SetOrderForDeactivatedLayers(int lastActivatedOrder)
        {
            int minOrder = lastActivatedOrder;

            foreach (PrintLayerView print in _printLayersView.Layers)
            {
                if (print.PrintLayerActivate == false && print.ID != Guid.Empty)
                {
                    minOrder--;
                    print.LayerOrder = minOrder;
                }
            }
            _printLayersView.UpdateView();
        }

        /// <summary>
        /// Maps a layer string to its job. The main-layer string goes to the order-0 job. Any other
        /// string returns the first job having a channel with a ColorValForLayer whose Ink equals
        /// the string, or null when no channel matches.
        /// </summary>
        private ILayerJob ExtractRelatedLayerJobFromModel(string layerID)
        {
            if (layerID == "devu:MainLayer")
            {
                return ExtractMainLayer();
            }

            IList<ILayerJob> layerJobList = new List<ILayerJob>();
            this._layerModelAccessor.CollectLayerJobs(layerJobList, this._selectionProvider.DataRoot);

            foreach (ILayerJob job in layerJobList)
            {
                if (job.Channels != null)
                {
                    foreach (IChannel channel in job.Channels)
                    {
                        if (channel.ColorDefinition != null && channel.ColorDefinition.ColorVal != null)
                        {
                            // OfType skips non-layer color values, so ordinary ink channels in the
                            // same job are ignored.
                            if (channel.ColorDefinition.ColorVal.OfType<ColorValForLayer>()
                                .Where(colVal => Convert.ToString(((ColorValForLayer)colVal).Ink) == layerID).ToList().Count > 0)
                            {
                                return job;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by job ID over a freshly collected list. It returns null when the ID is
        /// not in the model.
        /// </summary>
        private ILayerJob ExtractRelatedLayerJobFromModel(Guid layerElementID)
        {
            IList<ILayerJob> layerJobList = new List<ILayerJob>();
            this._layerModelAccessor.CollectLayerJobs(layerJobList, this._selectionProvider.DataRoot);

            foreach (ILayerJob job in layerJobList)
            {
                if (job.ID == layerElementID)
                {
                    return job;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the layer strings the model offers for the current data root. When the query
        /// fails, the list is emptied and the result logged, so only the main layer remains.
        /// </summary>
        private IList<string> ExtractPossibleLayers(bool hasPrimer)
        {
            IList<string> list = new List<string>();
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult rs = this._layerModelAccessor.GetLayerJobsOptions(ref list, this._selectionProvider.DataRoot);

            if (!rs.Succeeded)
            {
                list.Clear();
                Logging.LogResult(rs);               
            }

            // The main layer is always appended, so it is the last view RebuildCompleteView adds.
            list.Add("devu:MainLayer");
            
            // The primer entry is dropped when the printer has no primer ink.
            if (!hasPrimer)
                list.Remove("devu::primer");

            return list;
        }

        /// <summary>
        /// Builds a separate binding for the printer type, applies paper type, hardware and the
        /// given settings XML, and returns the recommended calibration-set prefix of the resulting
        /// print mode as the display name.
        /// </summary>
        private string GetPrintModeName(Guid printerID, string settings, IColorProcessCalibration colorProcess)
        {
            PrinterCalisetBinding pcb = PrinterUtil.BuildPrinterCalisetBinding(_printerTypePool, colorProcess.PrinterTypeID, colorProcess);
            pcb.Media.PaperType = colorProcess.PaperTypeID;
            pcb.SetXml(colorProcess.Hardware, settings);
            return pcb.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();
        }

        private void RefreshPropertyGrid(QUARORIO.CP.Printer.PrinterCalisetBinding pcb, PropertyEditor propertyEditor)
        {
            QUARORIOPropertyPage ppp = PrinterProperties.GetHardwarePage(pcb, false);
            if (ppp != null)
            {
                propertyEditor.PropertyObject = ppp;
                return;
            }
            propertyEditor.PropertyObject = null;
        }

        /// <summary>
        /// printLayerSettings must be a PrinterCalisetBinding; any other type makes the cast throw.
        /// Only the hardware and settings XML are copied into the new job, and the ID, order and
        /// channels are left for the caller to set.
        /// </summary>
        private LayerJob ExtractLayer(object printLayerSettings)
        {
            PrinterCalisetBinding pcb = (PrinterCalisetBinding)printLayerSettings;

            LayerJob relatedLayerJob = new LayerJob()
            {
                PrinterAdvanced = pcb.GetHardwareXml(),
                Settings = pcb.GetSettingsXml(),
            };
            return relatedLayerJob;
        }

        /// <summary>
        /// Errors are shown as a modal message box with the result's user message only.
        /// </summary>
        private void OnError(QUARORIO.CPTypes.QuarorioResult.IQuarorioResult res)
        {
            MessageBox.Show(res.UserMessage);
        }

        #endregion
    }
}
