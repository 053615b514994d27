/*
 * Builds a list of layer jobs from LayerJob XML elements, expanding each one by its repetition
 * count. After printer matching it orders the layers and flags the final one. ReadXml fills the
 * list. MeetPrinter adapts every layer's settings to the printer, sorts in the direction given by
 * ReverseOrder, and then marks the last entry. Writing back to XML throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [XmlRoot(ElementName="LayerJobs")]
    public class CpMultiLayer: IcpMultiLayer, IXmlSerializable
    {
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader xmlReader)
        {
            // Clearing first means a repeated read replaces the list rather than appending to it.
            _layerJobs.Clear();
            xmlReader.ReadToFollowing("LayerJob");
            CpLayerJob cpLayerJob = null;

            do
            {
                cpLayerJob = new CpLayerJob();
                cpLayerJob.ReadXml(xmlReader.ReadSubtree());
                // With Repetitions 3 the job is added three times, each entry a clone of the one
                // before; with 0 or less it is not added at all.
                int repetitions = cpLayerJob.Repetitions;
                while (repetitions-- > 0)
                {
                    cpLayerJob = (CpLayerJob)cpLayerJob.Clone();
                    this._layerJobs.Add(cpLayerJob);
                }
            }
            while (xmlReader.ReadToNextSibling("LayerJob"));
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException("Writing layer jobs is not supported.");
        }

        #endregion

        private List<IcpLayerJob> _layerJobs = new List<IcpLayerJob>();

        #region IcpMultiLayer Members

        public ICollection<IcpLayerJob> Layers {
            get { return _layerJobs; }
        }

        public bool ReverseOrder {
            get {
                bool horizontal = false;
                bool vertical = false;
                foreach (IcpLayerJob layer in _layerJobs) {
                    horizontal |= layer.HwCalisetSettings.HorizontalMirror;
                    vertical |= layer.HwCalisetSettings.VerticalMirror;
                }
                // True when exactly one mirror direction is set on any layer. One layer mirrored
                // horizontally and none vertically gives true; both directions set gives false.
                return horizontal != vertical;
            }
        }

        public void MeetPrinter( IConfiguredPrinter printer ) {
            foreach (IcpLayerJob layer in _layerJobs) {
                layer.HwCalisetSettings.MeetPrinter(printer);
            }
            // Sorting follows printer matching, so ReverseOrder reads the caliset settings as they
            // stand after that step; the last flag must come after the sort.
            SortLayers();
            SetLastFlag();
        }

        private void SortLayers( ) {
            bool inOrder = !ReverseOrder;
            this._layerJobs.Sort(
                (IcpLayerJob x, IcpLayerJob y) => {
                    // Ascending LayerOrder normally, descending when reversed: orders 0,2,1 become
                    // 0,1,2 or 2,1,0.
                    return inOrder ? x.LayerOrder - y.LayerOrder : y.LayerOrder - x.LayerOrder;
                }
            );
        }


        private void SetLastFlag() {
            IcpLayerJob last = null;
            IEnumerator<IcpLayerJob> enumerator = this._layerJobs.GetEnumerator();
            while (enumerator.MoveNext()) {
                last = enumerator.Current;
            }
            // Only the final element after sorting is flagged, and an empty list flags nothing;
            // the element is cast to CpLayerJob.
            if (last != null) {
                (last as CpLayerJob).LastLayer = true;
            }
        }

        #endregion
    }
}
