using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// The measured images of an iteration (by frame id) and their spot colours. It is finished
    /// when every spot colour has a result, or when it was set finished.
    /// </summary>
    public class MeasurementCollection
    {
        private readonly Dictionary<Guid, MeasurementItem> _items = new Dictionary<Guid, MeasurementItem>();
        private bool _forcedFinished;

        public void Add(Guid frameId, MeasurementItem item)
        {
            _items.Add(frameId, item);
        }

        public void Clear()
        {
            _items.Clear();
            _forcedFinished = false;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsFinished
        {
            get { return _forcedFinished || SpotColorMeasurements.All(s => s.IsFinished); }
            set { _forcedFinished = value; }
        }

        /// <summary>
        /// The spot colours of all images.
        /// </summary>
        public List<SpotColorMeasurementItem> SpotColorMeasurements
        {
            get { return _items.Values.SelectMany(i => i.SpotColorMeasurements).ToList(); }
        }

        public List<SpotColorMeasurementItem> SpotColorMeasurementsInTolerance
        {
            get { return SpotColorMeasurements.FindAll(s => s.IsInTolerance); }
        }

        public List<SpotColorMeasurementItem> SpotColorMeasurementsNotInTolerance
        {
            get { return SpotColorMeasurements.FindAll(s => !s.IsInTolerance); }
        }

        public bool HasSpotColorMeasurementsNotInTolerance
        {
            get { return SpotColorMeasurements.Exists(s => !s.IsInTolerance); }
        }

        /// <summary>
        /// The spot colour with this name and set; one without a result comes first when the
        /// colour is in more than one image. Null when there is none.
        /// </summary>
        public SpotColorMeasurementItem GetItem(string spotName, string setName)
        {
            List<SpotColorMeasurementItem> found = SpotColorMeasurements.FindAll(s => s.SpotColorName == spotName && s.SpotColorSet == setName);
            return found.Find(s => !s.IsFinished) ?? found.FirstOrDefault();
        }
    }
}
