/*
 * Creates the hardware print jobs for a print job, one per layer of its multilayer element, and
 * owns them for enumeration and disposal. Each job comes from the device the printer is connected
 * to, and jobs that implement the layer interface are bound to their layer. When there is no
 * multilayer element or it has no layers, one job is created for the whole print job, so the list
 * is never empty after construction.
 */
using System;
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// Creating HwPrintJob/HwLayerJobs for the PrintJob and add them into a List
    /// </summary>
    public class HwLayerJobList : IEnumerable<IHwPrintJob>, IDisposable
    {
        private List<IHwPrintJob> _hwJobList;
        private bool _disposed;

        public HwLayerJobList(IcpPrintJob printJob, ExecutionContextDual context)
        {
            _hwJobList = new List<IHwPrintJob>();

            if(printJob.MultiLayer != null)
            {
                foreach (IcpLayerJob currentLayer in printJob.MultiLayer.Layers)
                {
                    IHwPrintJob currentJob = printJob.Printer.ConnectedTo.CreateHwPrintJob(context, printJob);

                    // Jobs that are not layer jobs are still added without a layer binding, so a
                    // device without layer support yields one plain job per layer.
                    if (currentJob is IHwLayerJob)
                        ((IHwLayerJob)currentJob).InitLayer(currentLayer);

                    _hwJobList.Add(currentJob);
                }
            }

            // no layers created from multilayer element or multilayer object is null
            if(_hwJobList.Count == 0)
            {
                IHwPrintJob currentJob = printJob.Printer.ConnectedTo.CreateHwPrintJob(context, printJob);
                _hwJobList.Add(currentJob);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The flag makes a second Dispose do nothing; each owned job is disposed and the list
            // cleared, so Count is 0 afterwards.
            if (!this._disposed)
            {
                foreach (IHwPrintJob currentJob in _hwJobList)
                {
                    currentJob.Dispose();
                }
                _hwJobList.Clear();

                _disposed = true;

                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region IEnumerable<IHwPrintJob> Members

        public IEnumerator<IHwPrintJob> GetEnumerator()
        {
            return new CountEnumerator<IHwPrintJob>(_hwJobList);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get
            {
                return this._hwJobList.Count;
            }
        }
    }
}
