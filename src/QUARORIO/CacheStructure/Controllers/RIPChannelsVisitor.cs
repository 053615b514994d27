using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Db;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Matches the rip channels of every ripped image to its image channels: each channel after
    /// the four process channels gets a spot rip channel (screened like the first rip channel),
    /// rip channels without image channel are removed. With a database the stored preview of a
    /// changed image is reset, so it is made again with the new channels.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class RIPChannelsVisitor : IVisitorLauncher<IJobElement>
    {
        private const int ProcessChannelCount = 4;
        private readonly IDbCommon _db;

        internal RIPChannelsVisitor(IDbCommon db)
        {
            _db = db;
        }

        public IQuarorioResult Start(IJobElement jobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this + ".Start()");
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("jobElement"));
            }

            try
            {
                foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(jobElement))
                {
                    IRipProperties rip = image.RipProperties;
                    if (rip == null || rip.RipChannels.Count == 0 || !ImageTool.IsRipCandidate(image))
                    {
                        continue;
                    }

                    if (MatchRipChannels(rip, image.Channels != null ? image.Channels.Count : 0))
                    {
                        SyncReflector.DoSync(image);
                        if (_db != null)
                        {
                            _db.SetPreview(image.ID, null, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns true when rip channels were added or removed.
        /// </summary>
        private static bool MatchRipChannels(IRipProperties rip, int imageChannelCount)
        {
            int wanted = Math.Max(imageChannelCount, ProcessChannelCount);
            bool changed = false;

            while (rip.RipChannels.Count > wanted)
            {
                rip.RemoveRipScreenSetChannel(rip.RipChannels.Count - 1);
                changed = true;
            }
            while (rip.RipChannels.Count < wanted)
            {
                int number = rip.RipChannels.Count - ProcessChannelCount + 1;
                IScreenSetChannel spot = rip.RipChannels[0].GetClonedChannel(true);
                spot.ChannelName = string.Format(QUARORIO.Localized.Resources.Properties.Resources.SpotColorName, number);
                spot.ShowColor = Color.Pink;
                rip.AddRipScreenSetChannel(spot);
                changed = true;
            }
            return changed;
        }
    }
}
