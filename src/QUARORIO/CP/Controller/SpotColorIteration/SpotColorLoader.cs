/*
 * Loads spot colours through one loader thread shared by all instances, then builds the filtered
 * list the wizard shows. StartAsyncLoading clears the current list and starts the thread with this
 * object as its ISpotColorLoaderThreadParams. Through that interface the object supplies the
 * database connector and spot set tool, records load results and forwards status and progress to
 * the base class. ReloadFilteredSpotColorsIntern marks each colour as enabled or disabled based on
 * its type, its db3 file and the chart. It preselects colours, limited to three when a dummy is
 * available. It keeps the colours that match the controller's filter. ReloadFilteredSpotColors
 * repeats that filtering on the cached results, or reloads if the last load failed.
 */
namespace QUARORIO.CP.Controller.SpotColorIteration
{
    using global::BasicTools.Logging;
    using Caching.Interfaces;
    using QUARORIO.CP.Wizard.SpotColorIteration;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.SpotColorIteration;
    using global::QUARORIO.CP.SpotColors;
    using global::QUARORIO.CPTypes;
    using global::QUARORIO.CPTypes.System;
    using System;
    using System.Collections.Generic;
    using System.IO;

    [Log("SpotColorIteration")]
    internal class SpotColorLoader : SpotColorIterationBase, ISpotColorLoaderThreadParams
    {
        #region Fields

        /// <summary>
        /// Static, so every loader instance shares this thread and its AllSpotColors list, and
        /// loaded colours outlive any single instance.
        /// </summary>
        private static SpotColorLoaderThread _loaderThread = new SpotColorLoaderThread();

        private IQuarorioResult _lastLoadingResult;
        /// <summary>
        /// -1 means there is no preselection limit. The constructor sets it to 3 when the
        /// controller has a dummy available.
        /// </summary>
        private int _activeDummySpots = -1;
        private List<ISpotColorItem> _spotColorItems = new List<ISpotColorItem>();

        #endregion

        #region Constructors

        public SpotColorLoader(SpotColorIterationController controller)
            : base(controller)
        {
            if (controller.IsDummyAvailable)
            {
                _activeDummySpots = 3;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the current filtered list. A reload replaces this list instead of changing it,
        /// so a reference taken earlier keeps the old contents.
        /// </summary>
        public List<ISpotColorItem> SpotColorItems
        {
            get { return _spotColorItems; }
        }

        public List<Helper.SpotColorItem> AllSpotColorItems
        {
            get { return _loaderThread.AllSpotColors; }
        }

        #endregion

        #region method: LoadSpotSets

        /// <summary>
        /// Starts loading the spot colors.
        /// </summary>
        public void StartAsyncLoading()
        {
            Trace(TraceLevels.Info, "StartAsyncLoading");
            _spotColorItems.Clear();
            _loaderThread.Start(this);
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            _loaderThread.Cancel();
        }

        /// <summary>
        /// Reloads the filtered spot sets.
        /// </summary>
        public void ReloadFilteredSpotColors(bool resetSelection)
        {
            // There are three cases. Before any load result, the list is simply emptied and no
            // event is raised. After a failed load, the colours are loaded again. After a
            // successful load, the cached colours are filtered again and success is reported.
            if (_lastLoadingResult == null)
            {
                _spotColorItems = new List<ISpotColorItem>();
            }
            else if (!_lastLoadingResult.Succeeded)
            {
                StartAsyncLoading();
            }
            else
            {
                ((ISpotColorLoaderThreadParams)this).ReloadFilteredSpotColorsIntern(_loaderThread.AllSpotColors, resetSelection);
                base.OnLoadSpotColorsStatusChanged(QuarorioResultFactory.GetSuccess());
            }
        }
        /// <summary>
        /// Reads the selection from every loaded colour, including colours the current filter hides
        /// from SpotColorItems.
        /// </summary>
        public List<Helper.SpotColorItem> GetSelectedSpotSetItems() {
            List<Helper.SpotColorItem> items = new List<Helper.SpotColorItem>();
            foreach (var item in _loaderThread.AllSpotColors){
                if(item.IsSelected)
                    items.Add(item as Helper.SpotColorItem);
            }
            return items;
        }

        public override string ToString()
        {
            SpotColorDetail spotColorDetail = Controller.SpotColorDetail;
            return "Loading " + spotColorDetail.SelectedSpotColor;
        }

        #endregion

        #region ISpotSetLoaderThreadParams Members
        IDb3Connector ISpotColorLoaderThreadParams.Connector
        {
            get { return CPSystem.SystemPools.SpotDb3Connector;}
        }

        ISpotSetTool ISpotColorLoaderThreadParams.SpotSetTool
        {
            get { return CPSystem.SpotSetTool; }
        }

        
        void ISpotColorLoaderThreadParams.OnLoadSpotColorsStatusChanged(QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result)
        {
            // Every result, including warnings, is kept for ReloadFilteredSpotColors. Only
            // non-warning results are passed on to the base class.
            _lastLoadingResult = result;

            if (!result.IsWarning)
            {
                base.OnLoadSpotColorsStatusChanged(result);
            }
        }

        void ISpotColorLoaderThreadParams.OnLoadingSpotColorsProgressChanged(int progress, string message)
        {
            base.OnLoadingSpotColorsProgressChanged(progress, message);
        }

        /// <summary>
        /// Rebuilds SpotColorItems from the given colours. It also updates each colour's Patches
        /// text and its disabled and selected flags. It stops early with an empty list when there
        /// is no chart template or no colours.
        /// </summary>
        void ISpotColorLoaderThreadParams.ReloadFilteredSpotColorsIntern(List<Helper.SpotColorItem> spotColors, bool resetSelection)
        {
            List<ISpotColorItem> result = new List<ISpotColorItem>();

            Trace(TraceLevels.Info, "ReloadFilteredSpotColors");

            if (Controller.Chart == null || Controller.Chart.ChartTemplate== null)
            {
                Trace(TraceLevels.Warning, "Chart Template not available");
                _spotColorItems = result;
                return;
            }
            if (spotColors == null || spotColors.Count == 0)
            {
                Trace(TraceLevels.Warning, "SpotColors not available");
                _spotColorItems = result;
                return;
            }

            // Holds the lock on the colour list while the items are examined and changed, so other
            // code that locks the same list cannot change it in the meantime.
            lock (spotColors)
            {
                // A local copy of the limit, so every reload starts counting again. With a limit
                // of 3 and resetSelection on, the first three supported colours are selected and
                // later ones are cleared. Full-tone and gradient colours share the count. With -1,
                // every supported colour is selected.
                int temporaryDummyCount = _activeDummySpots;

                foreach (Helper.SpotColorItem spotColorItem in spotColors)
                {
                    IColorDefinitionAdmin colorDef = spotColorItem.ColorDefinition;
                    bool isDb3File = File.Exists(colorDef.SpotColorDbPath);
                    // A full-tone colour is supported only if its db3 file exists and the chart is
                    // a full-tone chart.
                    if (isDb3File && spotColorItem.IsFullTone)
                    {
                        if (Controller.Chart.IsFullToneType)
                        {
                            spotColorItem.Patches = Localized.Resources.Properties.Resources.SciwSpotColorFulltoneType;
                            spotColorItem.IsDisabled = false;
                            // When resetSelection is false, a supported colour keeps the selection
                            // the user last gave it.
                            if (resetSelection)
                            {
                                if (temporaryDummyCount < 0 || temporaryDummyCount > 0)
                                {
                                    spotColorItem.IsSelected = true;
                                }
                                else
                                {
                                    spotColorItem.IsSelected = false;
                                }

                                if (temporaryDummyCount > 0)
                                    temporaryDummyCount--;
                            }
                        }
                        else
                        {
                            spotColorItem.Patches = string.Format(Localized.Resources.Properties.Resources.SciwSpotColorNotSupportedType, Localized.Resources.Properties.Resources.SciwSpotColorFulltoneType);
                            spotColorItem.IsDisabled = true;
                            spotColorItem.IsSelected = false;
                        }
                    }
                    else if (isDb3File && spotColorItem.IsGradient)
                    {
                        // A gradient colour needs a gradient chart whose template field count
                        // equals its StuetzpunktNumber. For example, 11 fields and 11 match, while
                        // 11 fields and 6 disable the colour.
                        if (Controller.Chart.IsGradientType && Controller.Chart.ChartTemplate.Fields.Length == spotColorItem.StuetzpunktNumber)
                        {
                            spotColorItem.Patches = Localized.Resources.Properties.Resources.SciwSpotColorGradientType;
                            spotColorItem.IsDisabled = false;
                            if (resetSelection)
                            {
                                if (temporaryDummyCount < 0 || temporaryDummyCount > 0)
                                {
                                    spotColorItem.IsSelected = true;
                                }
                                else
                                {
                                    spotColorItem.IsSelected = false;
                                }

                                if (temporaryDummyCount > 0)
                                    temporaryDummyCount--;
                            }
                        }
                        else
                        {
                            spotColorItem.Patches = string.Format(Localized.Resources.Properties.Resources.SciwSpotColorNotSupportedType, Localized.Resources.Properties.Resources.SciwSpotColorGradientType);
                            spotColorItem.IsDisabled = true;
                            spotColorItem.IsSelected = false;
                        }
                    }
                    else
                    {
                        // Colours with no db3 file, or of unknown type, are not supported, so like
                        // the other unsupported colours they are disabled and not selected.
                        // The error is traced only when the file is missing.
                        TraceIf(!isDb3File, TraceLevels.Error, "DB3 File does not exist: " + colorDef.SpotColorDbPath);
                        spotColorItem.Patches = string.Format(Localized.Resources.Properties.Resources.SciwSpotColorNotSupportedType, Localized.Resources.Properties.Resources.SciwSpotColorUnknownType);
                        spotColorItem.IsDisabled = true;
                        spotColorItem.IsSelected = false;
                    }

                    // The filter runs after the state updates, so hidden colours still get fresh
                    // flags. Disabled colours that match are listed too, with the reason shown in
                    // Patches. A null or empty filter keeps every colour.
                    if (string.IsNullOrEmpty(Controller.SpotColorFilter) ||
                        colorDef.SpotColorDbSetName.ToLower().Contains(Controller.SpotColorFilter) ||
                        colorDef.ColorName.ToLower().Contains(Controller.SpotColorFilter))
                    {
                        result.Add(spotColorItem);
                    }
                }
            }
            // Assigns a new list instead of changing the old one in place.
            _spotColorItems = result;
        }

        #endregion
    }

}
