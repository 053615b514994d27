using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CacheStructure.Utilities;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Completes the rip settings of the images of a frame that are ripped: the screen set is
    /// checked (an unknown one is replaced by the first set of the pool) and an image without rip
    /// channels gets the four process channels (cyan, magenta, yellow, black) of the screen set.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class RipVisitor : IVisitorLauncher<IFrame>
    {
        private readonly IScreenSetPool _screenSetPool;

        private RipVisitor(IScreenSetPool screenSetPool)
        {
            _screenSetPool = screenSetPool;
        }

        internal static RipVisitor Create(IScreenSetPool screenSetPool)
        {
            return new RipVisitor(screenSetPool);
        }

        public IQuarorioResult Start(IFrame frame)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this + ".Start()");
            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("frame"));
            }
            if (_screenSetPool == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("screenSetPool"));
            }

            foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(frame))
            {
                if (image.RipProperties == null || !ImageTool.IsRipCandidate(image))
                {
                    continue;
                }
                UpdateScreenSet(image.RipProperties);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private void UpdateScreenSet(IRipProperties ripProperties)
        {
            IScreenSet screenSet = _screenSetPool.GetScreenSet(ripProperties.ScreenSet);
            if (screenSet == null)
            {
                foreach (IScreenSet set in _screenSetPool.ScreenSetList)
                {
                    screenSet = set;
                    break;
                }
            }
            if (screenSet == null)
            {
                return;
            }

            ripProperties.ScreenSet = screenSet.SetID;
            if (ripProperties.RipChannels.Count == 0 && screenSet.ScreenChannelList.Count >= 4)
            {
                Color[] colors = { Color.Cyan, Color.Magenta, Color.Yellow, Color.Black };
                for (int i = 0; i < 4; i++)
                {
                    IScreenSetChannel channel = screenSet.ScreenChannelList[i].GetClonedChannel(true);
                    channel.ShowColor = colors[i];
                    channel.ChannelName = colors[i].Name;
                    ripProperties.InsertRipScreenSetChannel(i, channel);
                }
            }
        }
    }
}
