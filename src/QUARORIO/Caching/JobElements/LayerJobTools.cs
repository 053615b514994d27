using System;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Layers;
using QUARORIO.XmlClasses;
using QUARORIO.Caching.Managers;

namespace QUARORIO.Caching.JobElements
{
    internal class LayerJobTools
    {
        /// <summary>
        /// First gives unordered layers their ink default order, then shifts ordered chains so that
        /// each related layer follows its parent.
        /// </summary>
        internal static void UpdateLayerOrder(IJob job)
        {
            foreach (var jobElement in job.ReadOnlyChildsList)
            {
                if (jobElement.Channels != null)
                {
                    // Update layers that havent been given a layer order.
                    var layer = jobElement as ILayerJob;
                    // Layers whose order is exactly 0 are skipped and keep 0.
                    if (layer != null && layer.LayerOrder != default(int))
                    {
                        foreach (IChannel channel in jobElement.Channels)
                        {
                            // Assumes the first colour value of every channel is a
                            // ColorValForLayer; any other type gives a null, and the access then
                            // fails.
                            string ink = (channel.ColorDefinition.ColorVal[0] as QUARORIO.CPTypes.ColorDefinition.ColorValForLayer).Ink;
                            // Only the first channel can apply, because after that the order is no
                            // longer int.MinValue.
                            if (int.MinValue == layer.LayerOrder)
                            {
                                layer.LayerOrder = InkColorDomainFactory.GetUIDefaultLayerOrder(ink);
                            }
                        }
                    }
                }
            }

            // Reset Layer order order. Updating related layer orders.
            int count = 0;
            int shift = 0;
            // Only root layers, those with RelatedTo equal to Guid.Empty, are walked in order;
            // their related layers are placed relative to them.
            foreach (ILayerJob pjob in job.LayerJobCollection.Where(x => x.RelatedTo == Guid.Empty).OrderBy(x => x.LayerOrder))
            {
                // Adds the number of related layers of all previous roots. For example, roots at 10
                // and 11, with the first having two related layers: those become 11 and 12, and
                // the second root moves to 13.
                shift += count;
                pjob.LayerOrder += shift;
                count = 0;
                foreach (Guid related in pjob.RelatedLayers)
                {
                    var relatedLayer = job.LayerJobCollection.FirstOrDefault(x => x.ID == related);
                    if (null != relatedLayer)
                    {                        
                        // Related layers get parent+1, parent+2 and so on, in list order.
                        relatedLayer.LayerOrder = pjob.LayerOrder + ++count;
                    }
                    else
                    {
                        // A missing related layer is only logged; the count is not increased for
                        // it.
                        Logging.LogMessage(string.Format("Missing related layer '{0}' on layer '{1}'", related, pjob.ID));
                    }
                }
            }
        }
    }
}
