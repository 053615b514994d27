/*
 * Builds preview profile tasks for an MCP colour service. It resolves a cached service for each
 * database connection, checks that the server answers and that the project has colours, and
 * matches the image's enabled channel colours against the supported names. The sorted result is
 * then wrapped with output settings taken from the job or from the caller. Every step returns a
 * result, and the chain stops at the first failure with the out task left null. Without the
 * OpenColor license, a service is created only for a connection whose host resolves to this
 * machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.McpProxy;
using QUARORIO.McpProxy.Definitions;

namespace QUARORIO.Factories
{
    public class McpTaskFactory
    {
        /// <summary>
        /// Used only for the license check when a new service is created.
        /// </summary>
        private IProductInfo _productInfo;
        /// <summary>
        /// Holds one service per distinct connection string, created on first use and kept for the
        /// factory's lifetime. Keys are compared exactly, so "db:1" and "DB:1" get separate
        /// services.
        /// </summary>
        private IDictionary<string, McpService> _mcpServices = new Dictionary<string, McpService>();

        public McpTaskFactory(IProductInfo productInfo)
        {
            _productInfo = productInfo;
        }

        /// <summary>
        /// Job variant: the printer ICC and paper tint simulation come from the job, and the task
        /// ID is the hash code of image.ID written as text. Missing inks are always reported
        /// through the hasChannelMapping overload of GetProfileColors.
        /// </summary>
        public IQuarorioResult CreatePreviewTask(IImage image, MxnStandardProperties mxnProperties, IJob job, bool hasChannelMapping, out CPMcpProfileTask previewTask)
        {
            previewTask = null;
            McpService service;
            IQuarorioResult quarorioRes = GetOrCreateService(mxnProperties, out service);
            if (!quarorioRes.Succeeded) return quarorioRes;

            McpColors supportedColors;
            quarorioRes = GetMcpColors(service, mxnProperties.OpenColorProjectId, out supportedColors);
            if (!quarorioRes.Succeeded) return quarorioRes;

            List<string> profileColors;
            quarorioRes = GetProfileColors(supportedColors, image, hasChannelMapping, out profileColors);
            if (!quarorioRes.Succeeded) return quarorioRes;

            var preserveColorOrder = ChannelOrder.GetPreserveColorOrder4Val(image.LastChannelOrderCreationMethod);

            var tags = ImageXMPUtilities.GetCreationMetadata(image);
            previewTask = new CPMcpProfileTask(service, mxnProperties.OpenColorProjectId, profileColors, job.ColorProcess.PrinterICC, image.ID.GetHashCode().ToString(), true, job.PaperTintSimulation, preserveColorOrder, tags);
            // quarorioRes here holds the success result from GetProfileColors.
            return quarorioRes;
        }

        /// <summary>
        /// Caller variant: the output profile and paper tint are passed in, and the task ID is
        /// image.ID as text. The provider decides which channels are searched, and
        /// isOnlyPreviewRequired suppresses the missing-ink error.
        /// </summary>
        public IQuarorioResult CreatePreviewTask(IImage image, MxnStandardProperties mxnProperties, IChannelMappingProvider channelMappingProvider, string outputProfileForPreview, bool paperTintSimulation, bool isOnlyPreviewRequired, out CPMcpProfileTask previewTask)
        {
            previewTask = null;
            McpService service = null;
            IQuarorioResult quarorioRes = GetOrCreateService(mxnProperties, out service);
            if (!quarorioRes.Succeeded) return quarorioRes;

            McpColors supportedColors;
            quarorioRes = GetMcpColors(service, mxnProperties.OpenColorProjectId, out supportedColors);
            if (!quarorioRes.Succeeded) return quarorioRes;

            List<string> profileColors;
            quarorioRes = GetProfileColors(supportedColors, image, channelMappingProvider, isOnlyPreviewRequired, out profileColors);
            if (!quarorioRes.Succeeded) return quarorioRes;

            var preserveColorOrder = ChannelOrder.GetPreserveColorOrder4Val(image.LastChannelOrderCreationMethod);

            var tags = ImageXMPUtilities.GetCreationMetadata(image);
            previewTask = new CPMcpProfileTask(service, mxnProperties.OpenColorProjectId, profileColors, outputProfileForPreview, image.ID.ToString(), true, paperTintSimulation ,preserveColorOrder, tags);
            return quarorioRes;
        }

        /// <summary>
        /// Validates the properties, then returns the cached service for the connection string,
        /// creating and caching it on first use. An empty connection or an empty project ID fails
        /// before any lookup or license check.
        /// </summary>
        private IQuarorioResult GetOrCreateService(MxnStandardProperties mxnProperties, out McpService mcpService)
        {
            mcpService = null;
            if (_mcpServices == null || mxnProperties == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.ErrorArgumentIsNull);
            }

            if (string.IsNullOrEmpty(mxnProperties.DatabaseConnection) || mxnProperties.OpenColorProjectId == Guid.Empty)
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            }

            if (!_mcpServices.ContainsKey(mxnProperties.DatabaseConnection))
            {
                // Without the license, the host part of the connection must be this machine.
                // "dbserver:5000" is checked as "dbserver", and a string without a colon is
                // checked whole. A failed check returns the error and caches nothing, so the check
                // runs again on the next call.
                if (!_productInfo.IsLicenseAvailable(Licenses.OpenColor) && !string.IsNullOrEmpty(mxnProperties.DatabaseConnection))
                {
                    string hostCheck = mxnProperties.DatabaseConnection;
                    if (mxnProperties.DatabaseConnection.Contains(":"))
                    {
                        var tmpSplit = mxnProperties.DatabaseConnection.Split(':');
                        if (tmpSplit.Length > 0)
                            hostCheck = tmpSplit[0];
                        
                    }
                    if (!IsLocalIpAddress(hostCheck))
                    {
                        return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.QUARORIOStandardSettingsDialog_Error_CP2OC);
                    }
                }
                // A service is created only after the checks pass. Later calls with the same
                // connection skip both the license check and the host check.
                McpService tmpService = new McpService(mxnProperties.DatabaseConnection);
                _mcpServices.Add(mxnProperties.DatabaseConnection, tmpService);
            }
            mcpService = _mcpServices[mxnProperties.DatabaseConnection];
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Returns true if any address the host resolves to is a loopback address or equals one of
        /// this machine's own addresses. Any exception, such as a failed DNS lookup, is swallowed
        /// and yields false, so the caller treats the host as remote.
        /// </summary>
        private bool IsLocalIpAddress(string host)
        {
            try
            {
                // get host IP addresses
                IPAddress[] hostIPs = Dns.GetHostAddresses(host);
                // get local IP addresses
                IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());

                // test if any host IP equals to any local IP or to localhost
                foreach (IPAddress hostIP in hostIPs)
                {
                    // is localhost
                    if (IPAddress.IsLoopback(hostIP)) return true;
                    // is local address
                    foreach (IPAddress localIP in localIPs)
                    {
                        if (hostIP.Equals(localIP)) return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// GetProjects is called with an empty argument only as a connectivity probe: an empty or
        /// null reply is reported as no service connection. A null colour set is reported as wrong
        /// parameters, and an empty one as no connection. On success, supportedColors is guaranteed
        /// to be non-null and non-empty for the callers.
        /// </summary>
        private IQuarorioResult GetMcpColors(McpService service, Guid openColorProjectId, out McpColors supportedColors)
        {
            supportedColors = null;
            if (openColorProjectId == Guid.Empty) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            if (service == null) return QuarorioResultFactory.GetError(QuarorioResultType.ResultFailed);

            string serverStatus = service.GetProjects(String.Empty);
            if (string.IsNullOrEmpty(serverStatus)) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_NoServiceConnection);

            supportedColors = service.GetColors(openColorProjectId);
            if (supportedColors == null) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            if (supportedColors.IsEmpty) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_NoServiceConnection);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Provider variant: collects the service's supported colour names and picks the enabled,
        /// named channels that the provider does not exclude. ColorspaceFromChannels then builds
        /// the matched list. Unless only a preview is needed, the method fails with the names of
        /// all unmatched inks. The list is sorted into print order and must be non-empty, with no
        /// blank entries.
        /// </summary>
        private IQuarorioResult GetProfileColors(McpColors supportedColors, IImage image, IChannelMappingProvider channelMappingProvider, bool isOnlyPreviewRequired, out List<string> colorList)
        {
            colorList = null;
            if (image == null) return QuarorioResultFactory.GetError(QuarorioResultType.ErrorArgumentIsNull);
            if (image.Channels == null) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);

            if (supportedColors == null || image.Channels == null)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            if (supportedColors.IsEmpty)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_NoServiceConnection);

            // Supported names are gathered in the order exact match, alternative, raster fallback,
            // and duplicates are kept.
            var lstMcpCol = new List<McpColor>();
            lstMcpCol.AddRange(supportedColors.ColorsExactMatch);
            lstMcpCol.AddRange(supportedColors.ColorsAlternative);
            lstMcpCol.AddRange(supportedColors.ColorsRasterFallback);

            List<string> lstSupportedColors = new List<string>();
            foreach (McpColor curMcpCol in lstMcpCol)
            {
                lstSupportedColors.Add(curMcpCol.Name);
            }

            //fill the channel list with all the enabled channels color names
            Dictionary<string, IChannel> channelColorNames = new Dictionary<string, IChannel>();
            foreach (IChannel curChannel in image.Channels)
            {
                if (curChannel.Enabled && curChannel.ColorDefinition != null && !string.IsNullOrEmpty(curChannel.ColorDefinition.ColorName) && !string.IsNullOrEmpty(curChannel.ChannelName))
                {
                    //the same multi ICC spot colour should be searched only once
                    if (channelMappingProvider.PreventSearchingOnOpenColorServer(curChannel.ChannelName))
                    {
                        // Channels the provider marks are skipped entirely, so they are neither
                        // sent to the service nor reported as missing.
                        continue;
                    }

                    string channelColor = curChannel.ColorDefinition.ColorName;

                    //kind of optimization
                    if (!(channelColorNames.ContainsKey(channelColor.ToUpper())))
                    {
                        // Keys are upper-cased colour names, and the first channel wins: "Reflex
                        // Blue" and "REFLEX BLUE" give one key, REFLEX BLUE, mapped to whichever
                        // of the two channels came first.
                        channelColorNames.Add(channelColor.ToUpper(), curChannel);
                    }
                }
            }

            //check if all the channel colors are in the supported color list
            List<string> finalSupportedColorsList = new List<string>();
            // The keys are passed as a new list, so this call cannot change the dictionary itself;
            // the matched names end up in finalSupportedColorsList.
            ColorspaceFromChannels.FillListOfSupportedColorsAndRenameChannelColorNamesIfNeeded(image, channelMappingProvider, lstSupportedColors, finalSupportedColorsList, new List<string>(channelColorNames.Keys));

            //report missing inks only if not just a preview is required
            if (!isOnlyPreviewRequired)
            {
                //if there are colors in the job channels which are not supported in the
                //OC profile, return an error naming them
                var unsupportedColors = channelColorNames.Keys.Where(item => !finalSupportedColorsList.Any(supportedColor => String.Compare(supportedColor, channelColorNames[item].ColorDefinition.ColorName, StringComparison.InvariantCultureIgnoreCase) == 0));
                // unsupportedColors is a deferred query that runs again for each Count(), First()
                // and foreach. A key counts as unsupported when its channel's original colour name
                // matches no entry in the final list, ignoring case. A single missing ink gives a
                // message naming just that ink.
                if (unsupportedColors.Count() == 1)
                {
                    //error message for a single ink missing from OC profile
                    return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.MCP_OpenColorProfileMissingInks, channelColorNames[unsupportedColors.First()].ColorDefinition.ColorName));
                }
                else if (unsupportedColors.Count() > 1)
                {
                    //add all the ink names in the list seperated by the comma
                    string missingColors = string.Empty;
                    // Several missing inks are joined with ", ". The counter leaves out the
                    // separator after the last one, for example "Orange, Green, Violet".
                    int totalMissingColors = unsupportedColors.Count();
                    int totalMissingColorsCounter = 1;
                    foreach (var missingColor in unsupportedColors)
                    {
                        missingColors += channelColorNames[missingColor].ColorDefinition.ColorName;
                        if (totalMissingColorsCounter < totalMissingColors) { missingColors += ", "; }
                        totalMissingColorsCounter++;
                    }
                    return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.MCP_OpenColorProfileMissingInks, missingColors));
                }
            }

            //get the list of all the colors of all the enabled channels that is supported
            //and sort them by their print order

            ColorspaceFromChannels.SortColorNamesByPrintOrder(image.Channels, finalSupportedColorsList);

            // Rejects an empty list or one that holds a blank name, even after the missing-ink
            // step has passed or been skipped.
            if (finalSupportedColorsList == null || finalSupportedColorsList.Count == 0 || finalSupportedColorsList.Exists(c => string.IsNullOrEmpty(c)))
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            }

            colorList = finalSupportedColorsList;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Flag variant: with hasChannelMapping set, only channels whose colour name starts with
        /// "Multi ICC: " take part, under the name after the prefix. Without the flag, every
        /// enabled channel with a colour name takes part. If any channel colour is missing from the
        /// matched list, the method fails and names the first missing colour.
        /// </summary>
        private IQuarorioResult GetProfileColors(McpColors supportedColors, IImage image, bool hasChannelMapping, out List<string> colorList)
        {
            colorList = null;
            if (image == null) return QuarorioResultFactory.GetError(QuarorioResultType.ErrorArgumentIsNull);
            if (image.Channels == null) return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);

            // supportedColors is not checked for null or empty here. The only shown caller runs
            // GetMcpColors first, and its success rules out both cases.
            var lstMcpCol = new System.Collections.Generic.List<McpColor>();
            lstMcpCol.AddRange(supportedColors.ColorsExactMatch);
            lstMcpCol.AddRange(supportedColors.ColorsAlternative);
            lstMcpCol.AddRange(supportedColors.ColorsRasterFallback);

            var lstSupportedColors = new System.Collections.Generic.List<string>();
            foreach (var curMcpCol in lstMcpCol)
            {
                lstSupportedColors.Add(curMcpCol.Name);
            }

            //fill the channel list with all the enabled channels color names
            var channelColorNames = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var curChannel in image.Channels)
            {
                if (curChannel.Enabled && curChannel.ColorDefinition != null)
                {
                    string channelColor = curChannel.ColorDefinition.ColorName;
                    if (hasChannelMapping)
                    {
                        // The prefix must start at index 0. "Multi ICC: Orange" becomes "Orange",
                        // while any other name becomes empty and the channel is dropped by the
                        // next check.
                        if (!string.IsNullOrEmpty(channelColor) && channelColor.IndexOf("Multi ICC: ") == 0)
                        {
                            channelColor = channelColor.Substring("Multi ICC: ".Length);
                        }
                        else
                        {
                            channelColor = string.Empty;
                        }
                    }
                    if (!string.IsNullOrEmpty(channelColor) && !(channelColorNames.ContainsKey(channelColor.ToUpper())))
                    {
                        // Each upper-cased key maps to the first original spelling seen, and that
                        // spelling is the one used in the error message.
                        channelColorNames.Add(channelColor.ToUpper(), channelColor);
                    }                    
                }
            }

            //check if all the channel colors are in the supported color list
            var finalSupportedColorsList = new System.Collections.Generic.List<string>();
            ColorspaceFromChannels.FillListOfSupportedColorsAndRenameChannelColorNamesIfNeeded(image, null, lstSupportedColors, finalSupportedColorsList, new System.Collections.Generic.List<string>(channelColorNames.Keys));
            // A difference in count means some key was not matched. The loop finds the first key,
            // in enumeration order, whose upper-cased form matches no final entry, and names it in
            // its original spelling.
            if (channelColorNames.Count != finalSupportedColorsList.Count)
            {
                var missingColor = string.Empty;
                foreach (var colorUpper in channelColorNames.Keys)
                {
                    if (string.IsNullOrEmpty(finalSupportedColorsList.Find(s => s.ToUpper() == colorUpper)))
                    {
                        missingColor = channelColorNames[colorUpper];
                        break;
                    }
                }
                var key = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_ColorIsMissing, missingColor);
                return QuarorioResultFactory.GetCustomError(key);
            }

            //get the list of all the colors of all the enabled channels that is supported
            //and sort them by their print order
            ColorspaceFromChannels.SortColorNamesByPrintOrder(image.Channels, finalSupportedColorsList);
            // The same final check as in the provider variant: the list must be non-empty, with no
            // blank names.
            if (finalSupportedColorsList == null || finalSupportedColorsList.Count == 0 || finalSupportedColorsList.Exists(c => string.IsNullOrEmpty(c)))
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_McpCreate_WrongParams);
            }

            colorList = finalSupportedColorsList;
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
