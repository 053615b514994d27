/*
 * Builds a comparison of the imported and existing spot sets for one smart hotfolder rule detail
 * and hands it to a view. The constructor stores its inputs and builds the model once, so
 * UpdateViewFromModel only shows the state at construction time. GenerateModel picks the imported
 * and existing spot set lists by matching detail IDs. It renumbers existing priorities in place on
 * the passed entities, then asks GetIndicesToHighlight which sorted positions differ. When the
 * viewed imported detail has no spot sets, the imported list is built from the spot color pool
 * instead.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.ExportImportGUI.SmartHotfolder
{
    using CPTypes = QUARORIO.CPTypes.Classes;

    public class SmartHFRuleDetailSpotSetsDifferencesController
    {
        #region Fields
        private CPTypes.SmartHotfolderRuleDetailsEntity _detailToView;
        private List<CPTypes.SmartHotfolderRuleDetailsEntity> _importedDetails;
        private List<CPTypes.SmartHotfolderRuleDetailsEntity> _existingDetails;
        private SmartHFRuleDetailSpotSetsDifferencesView _view;
        private SmartHFRuleDetailSpotSetsDifferencesModel _model;
        private ISpotColorPool _spotColorPool;
        #endregion

        #region Constructors
        public SmartHFRuleDetailSpotSetsDifferencesController(
            CPTypes.SmartHotfolderRuleDetailsEntity detailToView,
            List<CPTypes.SmartHotfolderRuleDetailsEntity> importedDetails,
            List<CPTypes.SmartHotfolderRuleDetailsEntity> existingDetails,
            SmartHFRuleDetailSpotSetsDifferencesView view,
            ISpotColorPool spotColorPool)
        {
            // Only detailToView is checked; importedDetails is read without a null check in
            // GenerateModel, so it must be non-null, while existingDetails may be null.
            if (detailToView == null)
            {
                throw new ArgumentNullException("detailToView");
            }

            this._detailToView = detailToView;
            this._importedDetails = importedDetails;
            this._existingDetails = existingDetails;
            this._view = view;
            this._spotColorPool = spotColorPool;
            // Must run last, because GenerateModel reads every field assigned above.
            this._model = GenerateModel();
        }
        #endregion

        #region Public API
        /// <summary>
        /// Sends the model built in the constructor; calling this again re-sends the same model.
        /// </summary>
        public void UpdateViewFromModel()
        {
            _view.Update(_model);
        }
        #endregion

        #region Private methods
        private SmartHFRuleDetailSpotSetsDifferencesModel GenerateModel()
        {
            SmartHFRuleDetailSpotSetsDifferencesModel model = null;

            // If the viewed imported detail has no spot sets, the imported side is rebuilt from
            // the pool for this rule.
            if (_importedDetails.Any(x => x.ID == _detailToView.ID && x.SpotSets.Count == 0))
            {
                // Keeps pool spot sets that have at least one detail not marked Removed; Distinct
                // uses the spot set type's own equality.
                var spotSets = _spotColorPool.Get()
                    .Where(x => x.GetDetails()
                    .Any(y => y.ActivationStatus != ActivationStatus.Removed))
                    .Distinct();

                if (spotSets != null)
                {
                    // Generated priorities run from 1 in pool order, so pool sets A, B and C get
                    // 1, 2 and 3.
                    int count = 1;
                    var importedData = new List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity>();
                    List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity> existingData = null;

                    if (_existingDetails != null)
                    {
                        // Uses the first existing detail with the viewed ID; its priorities are
                        // compared as stored, because this branch does not renumber them.
                        var existingDetail = _existingDetails.FirstOrDefault(x => x.ID == _detailToView.ID);
                        if (existingDetail != null)
                        {
                            existingData = existingDetail.SpotSets;
                        }
                    }

                    foreach (var spotSet in spotSets)
                    {
                        // Every generated entry starts inactive, so any active existing entry at
                        // the same position is highlighted.
                        importedData.Add(new CPTypes.SmartHotfolderRuleDetailSpotSetEntity
                        {
                            Active = false,
                            Name = spotSet.Name,
                            Priority = count++
                        });
                    }

                    model = new SmartHFRuleDetailSpotSetsDifferencesModel(
                        importedData,
                        existingData,
                        GetIndicesToHighlight(importedData, existingData));
                }
            }
            else
            {
                // Takes the first imported detail with the viewed ID; if none matches, model stays
                // null and the existing-only branch below runs.
                foreach (var importedDetail in _importedDetails)
                {
                    if (importedDetail.ID == _detailToView.ID)
                    {
                        List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity> existingData = null;
                        if (_existingDetails != null)
                        {
                            foreach (var existingDetail in _existingDetails)
                            {
                                if (existingDetail.ID == _detailToView.ID)
                                {
                                    existingData = existingDetail.SpotSets;
                                    break;
                                }
                            }
                        }

                        if (existingData != null)
                        {
                            // Renumbers existing priorities to their rank, changing the shared
                            // entities. For example, 5, 10 and 20 become 1, 2 and 3, so they line
                            // up with imported positions. OrderBy sorts everything before the
                            // loop, so rewriting Priority does not change the order being walked.
                            int priority = 1;
                            foreach (var item in existingData.OrderBy(x => x.Priority))
                            {
                                item.Priority = priority++;
                            }
                        }

                        model = new SmartHFRuleDetailSpotSetsDifferencesModel(
                            importedDetail.SpotSets,
                            existingData,
                            GetIndicesToHighlight(importedDetail.SpotSets, existingData));

                        break;
                    }
                }
            }

            // Reached when no imported detail carries the viewed ID. The imported side is then
            // null, and GetIndicesToHighlight returns no indices.
            if (model == null && _existingDetails != null)
            {
                foreach (var existingDetail in _existingDetails)
                {
                    if (existingDetail.ID == _detailToView.ID)
                    {
                        List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity> importedData = null;
                        foreach (var importedDetail in _importedDetails)
                        {
                            if (importedDetail.ID == _detailToView.ID)
                            {
                                importedData = importedDetail.SpotSets;
                                break;
                            }
                        }

                        // Same in-place rank renumbering as above, so existing priorities start at
                        // 1.
                        int priority = 1;
                        foreach (var item in existingDetail.SpotSets.OrderBy(x => x.Priority))
                        {
                            item.Priority = priority++;
                        }

                        model = new SmartHFRuleDetailSpotSetsDifferencesModel(
                            importedData,
                            existingDetail.SpotSets,
                            GetIndicesToHighlight(importedData, existingDetail.SpotSets));

                        break;
                    }
                }
            }

            // When imported data exists and nothing differs, the existing side is dropped, so the
            // view gets only the imported list.
            if (model.IndicesToHighlight.Count == 0 &&  model.ImportedData != null && model.ImportedData.Count > 0)
            {
                model.ExistingData = null;
            }

            return model;
        }

        /// <summary>
        /// Compares the two lists position by position after sorting each by Priority, and returns
        /// the zero-based positions that differ.
        /// </summary>
        private List<int> GetIndicesToHighlight(List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity> importedItems,
            List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity> existingItems)
        {
            var indicesToHighlight = new List<int>();
            // A missing or empty side yields no highlights, even if the other side has items.
            if ((importedItems == null) ||
                (existingItems == null) ||
                (importedItems.Count == 0) ||
                (existingItems.Count == 0))
            {
                return indicesToHighlight;
            }

            // Sorted copies leave the callers' lists in their original order.
            var sortedImportedItems = new List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity>(importedItems.OrderBy(x => x.Priority));
            var sortedExistingItems = new List<CPTypes.SmartHotfolderRuleDetailSpotSetEntity>(existingItems.OrderBy(x => x.Priority));

            // Compares the shared prefix up to the shorter list's length, then highlights every
            // extra position of the longer list. For example, with 2 imported and 4 existing items
            // where only the second differs by name, the result is 1, 2, 3.
            if (sortedImportedItems.Count <= sortedExistingItems.Count)
            {
                int i;
                for (i = 0; i < sortedImportedItems.Count; i++)
                {
                    // A position differs if any one of Active, Priority or Name differs; Name uses
                    // string equality, which is ordinal and case-sensitive.
                    if ((sortedImportedItems[i].Active != sortedExistingItems[i].Active) ||
                        (sortedImportedItems[i].Priority != sortedExistingItems[i].Priority) ||
                        (sortedImportedItems[i].Name != sortedExistingItems[i].Name))
                    {
                        indicesToHighlight.Add(i);
                    }
                }

                // i continues from the end of the loop above, so only the trailing existing items
                // are added.
                for (; i < sortedExistingItems.Count; i++)
                {
                    indicesToHighlight.Add(i);
                }
            }
            else
            {
                // Mirror of the branch above for the case where the imported list is longer.
                int i;
                for (i = 0; i < sortedExistingItems.Count; i++)
                {
                    if ((sortedExistingItems[i].Active != sortedImportedItems[i].Active) ||
                        (sortedExistingItems[i].Priority != sortedImportedItems[i].Priority) ||
                        (sortedExistingItems[i].Name != sortedImportedItems[i].Name))
                    {
                        indicesToHighlight.Add(i);
                    }
                }

                // Adds every trailing imported position that has no existing counterpart.
                for (; i < sortedImportedItems.Count; i++)
                {
                    indicesToHighlight.Add(i);
                }
            }

            return indicesToHighlight;
        }
        #endregion
    }
}
