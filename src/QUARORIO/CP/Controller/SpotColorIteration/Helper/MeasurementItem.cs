using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// A measured image of an iteration job (by frame) and the spot colours expected from it.
    /// </summary>
    public class MeasurementItem
    {
        public MeasurementItem(Guid frameId, string imageName, List<IColorDefinitionAdmin> spotColors)
        {
            FrameId = frameId;
            ImageName = imageName;
            SpotColorMeasurements = spotColors.ConvertAll(s => new SpotColorMeasurementItem(s));
        }

        public Guid FrameId { get; private set; }

        public string ImageName { get; private set; }

        public List<SpotColorMeasurementItem> SpotColorMeasurements { get; private set; }
    }
}
