/*
 * Gathers, transfers and rewrites the spot colors that an export job's channels take from spot
 * color databases, and holds helpers and checks that run on the same job.
 * GetRequiredDBSpotColorsForJob builds a lookup of database path, set name and spot names.
 * TransferSpotColors sends each spot through the transfer object and records its new name under a
 * backslash-free key. UpdateSpotColorSourceInJob then renames channels by that key and points them
 * at the destination, so these three run in that order on shared dictionaries. The other methods
 * walk the tree in _importExportJob to gather elements, round sizes, flag calibration archiving or
 * call job manager visitors.
 */
using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Collections.Generic;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.BasicTypes.Types;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
using QUARORIO.Controls;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools;

namespace QUARORIO.ExportImport
{
    #region QuarorioExportImportJob

    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob
    {
        /// <summary>
        /// Builds a three-level lookup: normalized database path, then set name, then the distinct
        /// spot names used from that set. It never returns a failure; a channel that does not
        /// qualify is skipped. Any exception raised while reading a channel passes to the caller.
        /// </summary>
        private IQuarorioResult GetRequiredDBSpotColorsForJob(out IDictionary<string, IDictionary<string, IList<string>>> spotColorsLUT)
        {
            // A new dictionary is assigned before any work, so the caller gets an empty lookup
            // when the job has no frames or no qualifying channels.
            spotColorsLUT = new Dictionary<string, IDictionary<string, IList<string>>>();

            // Only top-level frames are searched: the image returned for each frame and the
            // enabled strips directly in it; nested images are not collected here.
            foreach (IJobElement imageItem in _importExportJob.ReadOnlyChildsList)
            {
                // Elements at the top level that are not frames contribute nothing.
                if (imageItem is IFrame)
                {
                    IImage image = FrameTool.TryToGetImage(imageItem as IFrame);
                    // The frame's image channels come first, then the channels of each enabled
                    // strip, so one pass covers both. A strip that is not enabled adds no
                    // channels.
                    List<IChannel> frameChannels = new List<IChannel>();
                    if (image != null)
                    {
                        frameChannels.AddRange(image.Channels);
                    }
                    foreach (IJobElement frameItem in (imageItem as IFrame).ReadOnlyChildsList)
                    {
                        if (frameItem is IStrip && (frameItem as IStrip).Enable)
                        {
                            frameChannels.AddRange((frameItem as IStrip).Channels);
                        }
                    }
                    if (frameChannels.Count > 0)
                    {
                        IEnumerator<IChannel> enumerator = frameChannels.GetEnumerator();
                        enumerator.Reset();
                        while (enumerator.MoveNext())
                        {
                            IChannel channel = enumerator.Current;

                            // Only enabled channels that hold an original spot color with no
                            // database type set are collected. UpdateSpotColorSourceInChannels
                            // uses the same three-part test but does not check Enabled.
                            if (channel.Enabled)
                            {
                                ChannelType chType = channel.ColorDefinition.ChannelColor;
                                ColorDefinition.colorType colorType = channel.ColorDefinition.ColorType;
                                QUARORIO.CPTypes.SpotColors.SpotDbType dbType = channel.ColorDefinition.SpotColorDbType;

                                if (chType == ChannelType.SpotColor && colorType == ColorDefinition.colorType.Original && dbType == QUARORIO.CPTypes.SpotColors.SpotDbType.NotDefined)
                                {
                                    // The path is normalized before use as a key, so paths that
                                    // differ only by doubled backslashes fall into one entry. A
                                    // null path stays null and is skipped by the empty check
                                    // below.
                                    string dbPath = channel.ColorDefinition.SpotColorDbPath != null ? DeleteUnwantedBackslashes(channel.ColorDefinition.SpotColorDbPath) : null;
                                    string dbSetName = channel.ColorDefinition.SpotColorDbSetName;
                                    string spotName = channel.ColorDefinition.ColorName;
                                    // Names beginning with the "Multi ICC: " prefix are skipped.
                                    // The comparison lowercases both sides, so "MULTI ICC: x" is
                                    // skipped as well.
                                    if (!spotName.ToLower().StartsWith("Multi ICC: ".ToLower()))
                                    {
                                        // All three parts must be present. A channel missing its
                                        // path, set or name is left out of the lookup and so gets
                                        // no transfer.
                                        if (!string.IsNullOrEmpty(dbPath) && !string.IsNullOrEmpty(dbSetName) && !string.IsNullOrEmpty(spotName))
                                        {
                                            // Adds the spot under an existing path and set,
                                            // creates the set under an existing path, or creates
                                            // both levels. A spot that is already listed for the
                                            // same path and set is not added again, so each triple
                                            // appears once.
                                            if (spotColorsLUT.ContainsKey(dbPath))
                                            {
                                                if (spotColorsLUT[dbPath].ContainsKey(dbSetName))
                                                {
                                                    if (!spotColorsLUT[dbPath][dbSetName].Contains(spotName))
                                                    {
                                                        spotColorsLUT[dbPath][dbSetName].Add(spotName);
                                                    }
                                                }
                                                else
                                                {
                                                    IList<string> spotList = new List<string>();
                                                    spotList.Add(spotName);
                                                    spotColorsLUT[dbPath].Add(dbSetName, spotList);
                                                }
                                            }
                                            else
                                            {
                                                IList<string> spotList = new List<string>();
                                                spotList.Add(spotName);
                                                IDictionary<string, IList<string>> dbSetSpots = new Dictionary<string, IList<string>>();
                                                dbSetSpots.Add(dbSetName, spotList);
                                                spotColorsLUT.Add(dbPath, dbSetSpots);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Transfers every collected spot and fills uniqueSpotPathToNewNameLUT with the name each
        /// spot receives. Any failure ends the whole transfer with an exception instead of a failed
        /// result, so a returned result is always success.
        /// </summary>
        private IQuarorioResult TransferSpotColors(IInteropSpotColorTransfer spotTransfer, IDictionary<string, IDictionary<string, IList<string>>> spotColorsLUT, IDictionary<string, string> uniqueSpotPathToNewNameLUT)
        {
            foreach (KeyValuePair<string, IDictionary<string, IList<string>>> pair in spotColorsLUT)
            {
                string dbPath = pair.Key;
                IDictionary<string, IList<string>> spotDbSetPair = pair.Value;
                foreach (KeyValuePair<string, IList<string>> spotItem in spotDbSetPair)
                {
                    string dbSetName = spotItem.Key;
                    IList<string> spotColors = spotItem.Value;
                    foreach (string spotColor in spotColors)
                    {
                        string newName;
                        // The new name is checked before result.Succeeded. A call that returns no
                        // name throws at once, and Cleanup runs only on the path where a name came
                        // back but the result failed.
                        IQuarorioResult result = spotTransfer.Transfer(dbPath, dbSetName, spotColor, out newName);
                        if (string.IsNullOrEmpty(newName))
                        {
                            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.UnknownError, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                        }

                        // The key joins path, set and spot with no separator and then drops every
                        // backslash. For example, "C:\db\a.sdb" with set "S1" and spot "Red" gives
                        // "C:dba.sdbS1Red". Because all backslashes are removed, the raw path read
                        // in UpdateSpotColorSourceInChannels yields the same key as the normalized
                        // path used here.
                        string key = dbPath + dbSetName + spotColor;
                        key = key.Replace(@"\", "");
                        // A key that is already present throws. This covers two different triples
                        // that produce the same joined string once backslashes are removed.
                        if (!uniqueSpotPathToNewNameLUT.ContainsKey(key))
                        {
                            uniqueSpotPathToNewNameLUT.Add(key, newName);
                        }
                        else
                        {
                            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.UnknownError, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                        }

                        // On failure the transfer error is logged, Cleanup is called, and its own
                        // failure is logged too. The method then throws regardless of whether
                        // Cleanup succeeded.
                        if (!result.Succeeded)
                        {
                            QuarorioResultLogging.Log(result, ColorProofProductThread.ExportImportTool);
                            result = spotTransfer.Cleanup();
                            if (!result.Succeeded)
                            {
                                QuarorioResultLogging.Log(result, ColorProofProductThread.ExportImportTool);
                            }
                            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.UnknownError, QuarorioExportImportResource.QuarorioExportImportJob_PrepareSpotColorSettings_SpotColorSettingsExportFailed);
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Repoints the job at the destination spot database and set, then renames matching
        /// channels through the lookup that TransferSpotColors filled.
        /// </summary>
        private IQuarorioResult UpdateSpotColorSourceInJob(string destinationSpotDBFile, string destinationSpotSet, IDictionary<string, string> uniqueSpotPathToNewNameLUT)
        {
            List<ISpotSetItem> spotSets = new List<ISpotSetItem>();
            // The destination database and set become the first spot set entry in the job.
            SpotSetItem currentSpotDB = new SpotSetItem(0, true, QUARORIO.Localized.Resources.Properties.Resources.Custom, destinationSpotDBFile, destinationSpotSet, false, string.Empty, QUARORIO.CPTypes.SpotColors.SpotDbType.NotDefined, Guid.Empty);
            spotSets.Add(currentSpotDB);
            // The job's existing items are prepared first, then only active items of the ICC spot
            // database type are kept after the new entry. Every other item is dropped when the
            // list replaces SpotSetItems.
            ExportImportSystem.SpotSetTool.PrepareSpotSetItems(_importExportJob.SpotSetItems);
            foreach (ISpotSetItem item in _importExportJob.SpotSetItems)
            {
                if (item.Active && item.SpotSetType == QUARORIO.CPTypes.SpotColors.SpotDbType.ICCSpotDB)
                {
                    spotSets.Add(item);
                }
            }
            _importExportJob.SpotSetItems = spotSets;

            // Unlike the collection step, the images here are frame children that are IImage.
            // Enabled strips are handled the same way as in collection.
            foreach (IJobElement imageItem in _importExportJob.ReadOnlyChildsList)
            {
                if (imageItem is IFrame)
                {
                    foreach (IJobElement frameItem in (imageItem as IFrame).ReadOnlyChildsList)
                    {
                        if (frameItem is IImage)
                        {
                            UpdateSpotColorSourceInChannels(destinationSpotDBFile, destinationSpotSet, uniqueSpotPathToNewNameLUT, (frameItem as IImage).Channels);
                        }
                        else if (frameItem is IStrip)
                        {
                            IStrip stripItem = frameItem as IStrip;
                            if (stripItem.Enable)
                            {
                                UpdateSpotColorSourceInChannels(destinationSpotDBFile, destinationSpotSet, uniqueSpotPathToNewNameLUT, stripItem.Channels);
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies the rename to each channel that holds an original spot color with no database
        /// type. A channel whose key is not in the lookup keeps its name, but it is still pointed
        /// at the destination file and set. This includes enabled-flag-off, "Multi ICC: " and
        /// incomplete channels that were never collected.
        /// </summary>
        private void UpdateSpotColorSourceInChannels(string destinationSpotDBFile, string destinationSpotSet, IDictionary<string, string> uniqueSpotPathToNewNameLUT, IEnumerable<IChannel> channels)
        {
            IEnumerator<IChannel> enumerator = channels.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                IChannel channel = enumerator.Current;
                ChannelType chType = channel.ColorDefinition.ChannelColor;
                ColorDefinition.colorType colorType = channel.ColorDefinition.ColorType;
                QUARORIO.CPTypes.SpotColors.SpotDbType dbType = channel.ColorDefinition.SpotColorDbType;
                if (chType == ChannelType.SpotColor && colorType == ColorDefinition.colorType.Original && dbType == QUARORIO.CPTypes.SpotColors.SpotDbType.NotDefined)
                {
                    // The raw SpotColorDbPath is used here. Removing every backslash makes the key
                    // agree with the one built from the normalized path during transfer.
                    string key = channel.ColorDefinition.SpotColorDbPath + channel.ColorDefinition.SpotColorDbSetName + channel.ColorDefinition.ColorName;
                    key = key.Replace(@"\", "");
                    if (uniqueSpotPathToNewNameLUT.ContainsKey(key))
                    {
                        channel.ColorDefinition.ColorName = uniqueSpotPathToNewNameLUT[key];
                    }
                    channel.ColorDefinition.SpotColorDbPath = destinationSpotDBFile;
                    channel.ColorDefinition.SpotColorDbSetName = destinationSpotSet;
                    // The set's display name is set to the same value as the set name.
                    channel.ColorDefinition.SpotColorDbSetUIName = destinationSpotSet;
                }
            }
        }

        /// <summary>
        /// Collapses each doubled backslash into one, but keeps a leading pair so that a network
        /// path stays a network path. For example, "\\srv\\db" becomes "\\srv\db", and "C:\\db"
        /// becomes "C:\db". Replace works on pairs that do not overlap, so four backslashes in a
        /// row become two. A string with no doubled backslash is returned unchanged.
        /// </summary>
        private static string DeleteUnwantedBackslashes(string aString)
        {
            if (aString.Contains(@"\\"))
            {
                if (aString.StartsWith(@"\\"))
                {
                    aString = @"\" + aString.Replace(@"\\", @"\");
                }
                else
                {
                    aString = aString.Replace(@"\\", @"\");
                }
            }
            return aString;
        }

        /// <summary>
        /// Sets _archiveCalibrationFiles when the job's calibration container exists and was not
        /// created under the standard creator ID. It never clears the flag, and a missing container
        /// leaves the flag unchanged.
        /// </summary>
        private void PrepareEmbeddedCalibrationSettings()
        {
            CaliContainer calibrationContainer = ExportImportSystem.SystemDB.Entities.CaliContainer.Get(_importExportJob.ColorProcess.CaliContainerID);

            if (calibrationContainer != null && calibrationContainer.Creator != Standard.QUARORIOCreatorID)
            {
                _archiveCalibrationFiles = true;
            }   
        }

        /// <summary>
        /// Collects images from the whole job tree, depth first, with parents before their
        /// children, in child-list order.
        /// </summary>
        protected List<IImage> GetAllImagesFromExportJob()
        {
            List<IImage> images = new List<IImage>();
            foreach (IJobElement ele in _importExportJob.ReadOnlyChildsList)
            {
                images.AddRange(GetAllImagesFromExportJob(ele));
            }

            return images;
        }

        /// <summary>
        /// An element that is both an image and a child container is added first and then searched,
        /// so images nested inside it are gathered too.
        /// </summary>
        private IEnumerable<IImage> GetAllImagesFromExportJob(IJobElement jobElement)
        {
            List<IImage> images = new List<IImage>();
            if (jobElement is IImage)
            {
                images.Add((IImage)jobElement);
            }
            var imgAsChilds = jobElement as IChilds;
            if (imgAsChilds != null)
            {
                foreach (IJobElement img in imgAsChilds.ReadOnlyChildsList)
                {
                    images.AddRange(GetAllImagesFromExportJob(img));
                }
            }

            return images;
        }

        /// <summary>
        /// Collects job strips from the whole tree in the same depth-first order as the image
        /// search. An element is added because it is a job strip, whatever its Enable state.
        /// </summary>
        private List<IJobStrip> GetAllJobStripsFromExportJob()
        {
            List<IJobStrip> jobStrips = new List<IJobStrip>();
            foreach (IJobElement ele in _importExportJob.ReadOnlyChildsList)
            {
                jobStrips.AddRange(GetAllJobStripsFromExportJob(ele));
            }

            return jobStrips;
        }

        private IEnumerable<IJobStrip> GetAllJobStripsFromExportJob(IJobElement jobElement)
        {
            List<IJobStrip> jobStrips = new List<IJobStrip>();
            if (jobElement is IJobStrip)
            {
                jobStrips.Add((IJobStrip)jobElement);
            }
            var elementsAsChilds = jobElement as IChilds;
            if (elementsAsChilds != null)
            {
                foreach (IJobElement ele in elementsAsChilds.ReadOnlyChildsList)
                {
                    jobStrips.AddRange(GetAllJobStripsFromExportJob(ele));
                }
            }

            return jobStrips;
        }

        /// <summary>
        /// Rounds the layout width and height of every element in the tree to two decimals, by way
        /// of RoundLayoutValues on each top-level element.
        /// </summary>
        private void RoundJobsLayoutValues()
        {
            foreach (IJobElement jobElement in _importExportJob.ReadOnlyChildsList)
            {
                RoundLayoutValues(jobElement);
            }
        }

        /// <summary>
        /// Calls the job manager's internal measurement visitor once for the whole job when any
        /// top-level frame directly holds an internal measurement strip. It returns early when no
        /// export system is set.
        /// </summary>
        protected void CheckInternalMeasurementDeviceStrips()
        {
            if (ExportImportSystem == null)
            {
                return;
            }

            bool anyMeasureInternalStrips = false;

            // check if any frame with resources and image contain internal measurement device strips
            foreach (IJobElement imageItem in _importExportJob.ReadOnlyChildsList)
            {
                if (imageItem is IFrame)
                {
                    foreach (IJobElement frameItem in (imageItem as IFrame).ReadOnlyChildsList)
                    {
                        // For an element that is a job strip, only MeasureInternal is tested and
                        // Enable is not. A plain strip counts only when it is also enabled.
                        if (frameItem is IJobStrip)
                        {
                            if (!(frameItem as IJobStrip).MeasureInternal)
                            {
                                continue;
                            }

                            anyMeasureInternalStrips = true;
                            break;
                        }
                        else if (frameItem is IStrip)
                        {
                            IStrip strip = frameItem as IStrip;
                            if (strip.Enable && strip.MeasureInternal)
                            {
                                anyMeasureInternalStrips = true;
                                break;
                            }
                        }
                    }
                }

                // The first match ends both loops, because one match is enough to call the
                // visitor.
                if (anyMeasureInternalStrips)
                {
                    break;
                }
            }

            if (anyMeasureInternalStrips)
            {
                // A visitor failure is logged and not rethrown, so the export continues.
                IQuarorioResult result = ExportImportSystem.JobManager.VisitInternalMDStrips(_importExportJob);
                if (!result.Succeeded)
                {
                    QuarorioResultLogging.Log(result, ColorProofProductThread.Processing);
                }
            }
        }

        /// <summary>
        /// Finds frames whose internal measurement strip is disabled, recomputes layout sizes on a
        /// clone, and runs auto placement on the real job when a recomputed size differs.
        /// </summary>
        protected void CheckJobImageStripLayoutCorrectness()
        {
            var measureStrips = new List<Tuple<int, double, double>>();

            bool frameHasMeasureStrip = false;
            int i = 0;
            // The clone is taken before the size visitor runs. This leaves the real job's layout
            // untouched unless auto placement is actually needed.
            IJob jobClone = (IJob)_importExportJob.Clone();
            foreach (IJobElement imageItem in _importExportJob.ReadOnlyChildsList)
            {
                frameHasMeasureStrip = false;

                if (imageItem is IFrame)
                {
                    IFrame frame = (IFrame)imageItem;

                    foreach (IJobElement frameItem in frame.ReadOnlyChildsList)
                    {
                        if (frameItem is IStrip)
                        {
                            IStrip strip = frameItem as IStrip;
                            if (strip.MeasureInternal && !strip.Enable)
                            {
                                frameHasMeasureStrip = true;
                                break;
                            }
                        }
                    }

                    if (frameHasMeasureStrip)
                    {
                        // Records the frame's index with its current width and height. The index
                        // counts every top-level element, not only frames, so it selects the same
                        // position in the clone's child list.
                        measureStrips.Add(new Tuple<int, double, double>(i, frame.Layout.Width, frame.Layout.Height));
                    }
                }

                i++;
            }
            
            // if no measurement strips are missing then do not proceed with auto re-placement
            if (measureStrips.Count > 0)
            {
                ExportImportSystem.JobManager.CallLayoutSizeVisitor(jobClone);
                foreach (var measureStrip in measureStrips)
                {
                    var frame = (IFrame)jobClone.ReadOnlyChildsList[measureStrip.Item1];

                    // Sizes are compared after Math.Round, so differences below the rounding step
                    // are ignored. For example, widths 210.2 and 210.4 both round to 210 and
                    // match, while 210.4 and 210.6 give 210 and 211 and trigger placement.
                    if(Math.Round(measureStrip.Item2) != Math.Round(frame.Layout.Width) ||
                        Math.Round(measureStrip.Item3) != Math.Round(frame.Layout.Height))
                    {
                        // let process server do auto placement when measurement strips are missing
                        ExportImportSystem.JobManager.AutoPlacement(_importExportJob, CuttingOptimization.None, AutoPlacementMode.MaximumUse, null);
                        // One mismatch is enough, because auto placement covers the whole job, so
                        // any frames left unchecked are not compared.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Hands each top-level frame to the job manager's image strip visitor. For an embedded
        /// job, a frame is handed over only when it has an enabled verification strip. Failures are
        /// logged, and the loop goes on to the next frame.
        /// </summary>
        protected void CheckJobImageStrips()
        {
            if (ExportImportSystem == null)
            {
                return;
            }

            foreach (IJobElement imageItem in _importExportJob.ReadOnlyChildsList)
            {
                if (imageItem is IFrame)
                {
                    bool isVerificationFrame = false;
                    foreach (IJobElement frameItem in (imageItem as IFrame).ReadOnlyChildsList)
                    {
                        if (frameItem is IStrip)
                        {
                            IStrip stripItem = frameItem as IStrip;
                            if (stripItem.Enable)
                            {
                                // The flag ends true exactly when some enabled strip is a
                                // verification strip, because the loop breaks on the first match.
                                // A later non-verification strip therefore cannot reset it.
                                isVerificationFrame = stripItem.TypeOfStrip == StripType.Verification;
                                if (isVerificationFrame)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    
                    // if the resource that shall be transferred is an embedded job and there is at least one verification frame then the color conversion shall be done
                    if (!_importExportJob.IsEmbedded || isVerificationFrame)
                    {
                        IQuarorioResult result = ExportImportSystem.JobManager.VisitJobImageStrips(imageItem);
                        if (!result.Succeeded)
                        {
                            QuarorioResultLogging.Log(result, ColorProofProductThread.Processing);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the job manager's job strip visitor over the whole job, unless there is no export
        /// system or the job is embedded. A failure is logged only.
        /// </summary>
        private void CheckJobStrips()
        {
            if (ExportImportSystem == null)
            {
                return;
            }

            // Do not check job strips in case of embedded jobs as the embedded jobs do not support job strips
            if (_importExportJob.IsEmbedded)
            {
                return;
            }

            IQuarorioResult result = ExportImportSystem.JobManager.VisitJobStrips(_importExportJob);
            if (!result.Succeeded)
            {
                QuarorioResultLogging.Log(result, ColorProofProductThread.Processing);
            }
        }

        /// <summary>
        /// Rounds this element's width and height to two decimals and then recurses into its
        /// children. A zero size is left as it is. An element without a layout is not rounded, but
        /// its children are still visited.
        /// </summary>
        private void RoundLayoutValues(IJobElement jobElement)
        {
            if (jobElement.Layout != null)
            {
                if (jobElement.Layout.Width != 0)
                {
                    jobElement.Layout.Width = Rounder.Round(jobElement.Layout.Width, 2);
                }
                if (jobElement.Layout.Height != 0)
                {
                    jobElement.Layout.Height = Rounder.Round(jobElement.Layout.Height, 2);
                }
            }
            var elementAsChilds = jobElement as IChilds;
            if (elementAsChilds != null)
            {
                foreach (IJobElement child in elementAsChilds.ReadOnlyChildsList)
                {
                    RoundLayoutValues(child);
                }
            }
        }
    }
    #endregion
}
