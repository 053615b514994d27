using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Channels.Controllers
{
    /// <summary>
    /// Picks the channels controller for the dialog's selection: the open color one when the
    /// first selected image is proofed against an open color standard, else the plain one. A
    /// controller whose Init fails is not handed out (null), and the view then shows nothing.
    /// </summary>
    internal class ChannelsViewControllerFactory : IChannelsViewControllerFactory
    {
        public IChannelsController CreateChannelsViewController(IDialogController<IJobElement> dialogController, Control parentControl)
        {
            if (dialogController == null)
            {
                return null;
            }

            IList<IImage> images = new List<IImage>();
            IList<IJobElement> selection = new List<IJobElement>();
            if (dialogController.SelectionProvider.GetSelection(ref selection).Succeeded && selection != null)
            {
                foreach (IJobElement element in selection)
                {
                    foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(element))
                    {
                        images.Add(image);
                    }
                }
            }

            IChannelsManager modelUpdater = QUARORIO.CacheStructure.JobManagers.ChannelsManager.Create(dialogController.CPSystem, images);
            ChannelsViewController controller;
            if (QUARORIO.CacheStructure.JobManagers.ChannelsManager.IsOpenColorContext(images))
            {
                controller = new OpenColor_ChannelsViewController(new OpenColor_ChannelColorViewController(modelUpdater, dialogController.SelectionProvider));
            }
            else
            {
                controller = new ChannelsViewController(new ChannelColorViewController(modelUpdater, dialogController.SelectionProvider));
            }

            if (!controller.Init(dialogController, parentControl).Succeeded)
            {
                return null;
            }
            return controller;
        }
    }
}
