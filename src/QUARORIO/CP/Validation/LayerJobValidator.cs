/*
 * Checks the layer jobs of a root job, where layer order 0 is the main layer. Create supplies the
 * ink, printer type, printer and calibration pools, and RootJob must be set before Validate.
 * Validate adds one result bound to the root job and runs three checks. An unrelated, non-primer
 * layer sharing an ink with the main print settings adds an error. The first layer whose inks do
 * not match its own print settings adds an error. Faults in the layer order sequence are only
 * logged. Print inks come from a printer type binding and the ink pool's capabilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.BasicTypes.Types;
namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Error item that defaults to the layer list header group, Error rank and priority 1; callers
    /// here set Rank and Description through the initializer.
    /// </summary>
    [Serializable]
    class LayerJobError<T> : ErrorBase<T>
             where T : Caching.Interfaces.IElement
    {
        public LayerJobError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.LAYERS_LIST_HEADER;
            _msgRank = MsgRank.Error;
            _description = "internal message: layer job error";
            _priority = 1;
            _item = item;
        }
    }
    class LayerJobValidator : IValidator<IJobElement>
    {
        private IJob _rootJob;
        private IInkPool _inkPool;
        private UpdateGroup _currentUpdateGroup = UpdateGroup.LAYERS_LIST_HEADER;
        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        private ICaliContainerPool _caliContainerPool;
        private IJobTreeAccessor _jobTreeAccess;
        /// <summary>
        /// Private so that instances come only from Create, which sets all pools and the job tree
        /// accessor.
        /// </summary>
        private LayerJobValidator () { }
        public static LayerJobValidator Create(IInkPool inkPool, IPrinterTypePool printerTypePool, IPrinterPool printerPool, ICaliContainerPool caliContainerPool)
        {
            return new LayerJobValidator
            {
                _inkPool = inkPool,
                _printerTypePool = printerTypePool,
                _printerPool = printerPool,
                _caliContainerPool = caliContainerPool,
                _jobTreeAccess = JobTreeAccessorFactory.CreateJobTreeAccessor()
            };
        }
        #region IValidator<IJobElement> Members

        /// <summary>
        /// A null element returns an error before anything is added. Otherwise the result entry,
        /// bound to the root job, is added before any check, so callers always receive it.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            IValidatorResult<IJobElement> valResult = null;
            valResult = new ValidationResult<IJobElement>(_rootJob, UpdateGroup.LAYERS_LIST_HEADER);
            valResults.Add(valResult);
            // Every check below needs the root job and these pools; if any is null only the empty
            // result remains.
            if (_rootJob != null && _printerPool != null && _inkPool != null && _caliContainerPool != null)
            {
                IList<ILayerJob> localLayerJobs = new List<ILayerJob>();
                // The accessor's result becomes the return value. A failure or an empty layer list
                // skips all checks.
                result = _jobTreeAccess.GetLayerJobs(_rootJob, ref localLayerJobs);
                if (result.Succeeded && localLayerJobs.Count > 0)
                {
                    // Null when no layer with order 0 exists; every other layer then counts as
                    // unrelated.
                    ILayerJob mainLayer = localLayerJobs.FirstOrDefault(x => x.LayerOrder == 0);
                    // Built from the root job's own color process settings. It runs outside the
                    // try below, so an InvalidOperationException from the binding goes up to the
                    // caller.
                    var printInks = CollectInksForPrintSettings(_rootJob.ColorProcess.PaperTypeID, _rootJob.ColorProcess.Hardware, 
                        _rootJob.ColorProcess.Settings, _rootJob.ColorProcess.PrinterAdvanced);
                    foreach (var layerJob in localLayerJobs)
                    {
                        // The main layer, primer layers and layers listed as related to the main
                        // layer are exempt from the overlap check.
                        if (layerJob.LayerOrder != 0 && !IsPrimerLayer(layerJob.Channels))
                        {
                            if (!AreLayersRelated(layerJob.ID, mainLayer))
                            {
                                var inkLayerCollection = CollectLayerJobInks(layerJob);
                                var hasCommonElement = false;
                                // Any equal ink string between the layer and the main print inks
                                // counts as an overlap.
                                foreach (var layerInk in inkLayerCollection)
                                {
                                    foreach (var printInk in printInks)
                                    {
                                        if (layerInk == printInk)
                                        {
                                            hasCommonElement = true;
                                        }
                                    }
                                    if (hasCommonElement)
                                    {
                                        break;
                                    }
                                }
                                if (hasCommonElement)
                                {
                                    // The message lists every main print ink, joined with the
                                    // localized separator, not only the shared ones. Example:
                                    // print inks a and b give "A<separator>B" in their UI names.
                                    var inkNames = string.Empty;
                                    foreach (var item in printInks)
                                    {
                                        if (!string.IsNullOrEmpty(inkNames))
                                        {
                                            inkNames += Localized.Resources.Properties.Resources.ColorMode_Separator;
                                        }
                                        inkNames += InkColorDomainFactory.GetUIStringForDomainComponent(item);
                                    }
                                    var errorItem = new LayerJobError<IJobElement>(_rootJob)
                                    {
                                        Rank = MsgRank.Error,
                                        Description = String.Format(Localized.Resources.Properties.Resources.ErrMsg_PrintLayer_ColorModeIntesection, inkNames)
                                    };
                                    valResult.errors.Add(errorItem);
                                    // Only the first overlapping layer is reported.
                                    break;
                                }
                            }
                        }
                    }
                    // Runs for every layer, including the main layer, which always passes. The
                    // first failure is reported with that layer's first ink.
                    foreach (var layerJob in localLayerJobs)
                    {
                        string ink;
                        if (!IsLayerPrintInkCorrectForLayer(layerJob, 
                            AreLayersRelated(layerJob.ID, mainLayer), out ink))
                        {
                            var errorItem = new LayerJobError<IJobElement>(_rootJob)
                            {
                                Rank = MsgRank.Error,
                                Description =
                                    String.Format(
                                        Localized.Resources.Properties.Resources.
                                            ErrMsg_PrintLayer_WrongColorMode, 
                                            InkColorDomainFactory.GetUIStringForDomainComponent(ink))
                            };
                            valResult.errors.Add(errorItem);
                            break;
                        }
                    }
                    // The order check only logs; any exception in it is logged and never reaches
                    // valResult or the returned result.
                    try
                    {
                        var primerLayer = localLayerJobs.FirstOrDefault(x => IsPrimerLayer(x.Channels));
                        // Sorted orders are faulty when 0 is missing, 0 is the only layer, a
                        // primer layer is not the lowest, or neighbours' absolute values differ by
                        // anything other than 1. Example: -1,0,1 passes; 0,2 fails; -2,0 fails;
                        // 0,0,1 fails.
                        var orderNumbersList = localLayerJobs.Select(x => x.LayerOrder).OrderBy(x => x).ToList();
                        var hasErrors = false;
                        if (!orderNumbersList.Contains(0))
                            hasErrors = true;
                        if (orderNumbersList.Contains(0) && orderNumbersList.Count == 1)
                            hasErrors = true;
                        if (primerLayer != null && orderNumbersList[0] != primerLayer.LayerOrder)
                            hasErrors = true;
                        for (int i = 0; i < orderNumbersList.Count - 1; i++)
                        {
                            if (Math.Abs(Math.Abs(orderNumbersList[i]) - Math.Abs(orderNumbersList[i + 1])) != 1)
                                hasErrors = true;
                        }
                        if (hasErrors)
                        {
                            string errorMsg = "internal message: wrong Layer Order: ";
                            for (int i = 0; i < orderNumbersList.Count; i++)
                            {
                                errorMsg += orderNumbersList[i];
                                errorMsg += "   -";
                                // Each order is logged with the first channel name of the first
                                // layer having that order, or "main" when that layer has no
                                // channels.
                                var layerJob = localLayerJobs.FirstOrDefault(x => x.LayerOrder == orderNumbersList[i]);
                                if (layerJob != null)
                                {
                                    if (layerJob.Channels != null && layerJob.Channels.Count > 0)
                                        errorMsg += String.Format(" {0} ", layerJob.Channels.First().ChannelName);
                                    else
                                        errorMsg += " main ";
                                }
                            }
                            Logging.LogMessage(errorMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// True only when curID is in the main layer's RelatedLayers; with no main layer every
        /// layer counts as unrelated.
        /// </summary>
        private bool AreLayersRelated(Guid curID, ILayerJob mainLayer)
        {
            if (mainLayer == null)
                return false;
            foreach (var relLayerID in mainLayer.RelatedLayers)
            {
                if (relLayerID == curID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A primer layer has exactly one channel, named exactly "devu::primer" (case-sensitive);
        /// null or multi-channel collections give false.
        /// </summary>
        private bool IsPrimerLayer(ICollection<IChannel> channels)
        {
            if (channels != null)
            {
                if (channels.Count == 1)
                {
                    var enumerator = channels.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        if (enumerator.Current.ChannelName == "devu::primer")
                            return true;
                    }
                    
                }
            }
            return false;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.AfterConvert; }
        }
        #endregion
        /// <summary>
        /// Represents the job that should be validated.
        /// </summary>
        internal IJob RootJob
        {
            set { _rootJob = value; }
        }

        /// <summary>
        /// Represents the current update group that contains all paragraphs/validation elements that should be validated.
        /// </summary>
        internal UpdateGroup CurrentUpdateGroup
        {
            set { _currentUpdateGroup = value; }
        }

        /// <summary>
        /// The main layer and layers related to it pass with an empty ink. Any other layer is
        /// compared with inks computed from its own Settings and PrinterAdvanced, but the root
        /// job's paper type and hardware. The out ink is the layer's first ink, or empty when it
        /// has none.
        /// </summary>
        private bool IsLayerPrintInkCorrectForLayer(ILayerJob layerJob, bool isRelatedToMain, out string ink)
        {
            var result = false;
            ink = string.Empty;
            if (layerJob.LayerOrder == 0 || isRelatedToMain)
            {
                result = true;
            }
            else
            {
                var inkForPrintCollection = CollectInksForPrintSettings(_rootJob.ColorProcess.PaperTypeID, _rootJob.ColorProcess.Hardware, layerJob.Settings, layerJob.PrinterAdvanced);
                var inkForLayerCollection = CollectLayerJobInks(layerJob);
                if (IsCompatibleLayer(inkForPrintCollection, inkForLayerCollection))
                {
                    result = true;
                }
                if (inkForLayerCollection == null || inkForLayerCollection.Count <= 0)
                {
                    ink = string.Empty;
                }
                else
                {
                    ink = string.IsNullOrEmpty(inkForLayerCollection[0]) ? string.Empty : inkForLayerCollection[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Both lists must hold exactly one ink. They match when equal, or when one is devu::white
        /// and the other devu::gloss. Example: layer white with print gloss gives true; two inks on
        /// either side give false.
        /// </summary>
        private bool IsCompatibleLayer(IList<string> inkForPrintCollection, IList<string> inkForLayerCollection)
        {
            if (inkForLayerCollection.Count == 1 && inkForPrintCollection.Count == 1) //workaround for the library gloss/white problem
            {
                if ((inkForPrintCollection[0] == inkForLayerCollection[0]) || 
                    (inkForLayerCollection[0] == "devu::white" && inkForPrintCollection[0] == "devu::gloss")
                    || (inkForLayerCollection[0] == "devu::gloss" && inkForPrintCollection[0] == "devu::white"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty list for the main layer. Otherwise it gathers the Ink of every
        /// ColorValForLayer value of each channel, in order, skipping channels without a color
        /// definition or color values.
        /// </summary>
        private IList<string> CollectLayerJobInks(ILayerJob layerJob) 
        {
            List<string> inks = new List<string>();
            if (layerJob.LayerOrder != 0)
                //first we collect all inks identificators for the given layer job
                foreach (QUARORIO.Caching.JobElements.Channel channel in layerJob.Channels)
                {
                    if (channel.ColorDefinition != null)
                    {
                        if (channel.ColorDefinition.ColorVal != null)
                        {
                            foreach (ColorVal colVal in channel.ColorDefinition.ColorVal)
                            {
                                if (colVal is ColorValForLayer)
                                {
                                    inks.Add((colVal as ColorValForLayer).Ink);
                                }
                            }
                        }
                    }
                }
            return inks;
        }
        /// <summary>
        /// Resolves the printer type from the root job's printer and applies the paper type,
        /// hardware and settings XML to a new binding. A rejected XML throws
        /// InvalidOperationException. Chromatic inks come before grayscale inks, and a failed
        /// capability query returns an empty list.
        /// </summary>
        private IList<string> CollectInksForPrintSettings(Guid paperTypeID, string hardwareXml, string settingsXml, string printerAdvanced) 
        {
            List<string> inks = new List<string>();
            var printerTypeID = _printerPool.GetPrinterTypeID(_rootJob.Printer);
            var binding = _printerTypePool.CreatePrinterCalisetBindingFromType(printerTypeID);
            if (!binding.SetXml(paperTypeID, hardwareXml, settingsXml))
                throw new InvalidOperationException();
            IList<string> chromaticInks = new List<string>();
            IList<string> grayscaleInks = new List<string>();
            //Check the collected inks
            if (_inkPool.GetCapabilitiesForPrinter(binding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain, ref chromaticInks, ref grayscaleInks).Succeeded)
            {
                foreach (string ink in chromaticInks)
                {
                    inks.Add(ink);
                }
                foreach (string ink in grayscaleInks)
                {
                    inks.Add(ink);
                }
            }
            return inks;
        }
    }
}
