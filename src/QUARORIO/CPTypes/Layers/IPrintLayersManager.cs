/*
 * Manages layer jobs. It can add and remove them, change their print settings, repetitions or
 * order, collect them and query options. One GetLayerJobsOptions overload returns a list of
 * possible layer jobs. The other returns a printer, a paper size and a calibration through ref
 * parameters.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Layers
{
    /// <summary>
    /// Every operation returns an IQuarorioResult and works under a root node of type T.
    /// </summary>
    public interface IPrintLayersManager<T>
    {

        IQuarorioResult AddLayerJob(IList<ILayerJob> layersToAdd,T rootNode);

        IQuarorioResult RemoveLayerJob(IList<ILayerJob> layersToRemove, T rootNode);

        IQuarorioResult ChangeLayerJobPrintSettings(IList<ILayerJob> layersToChange, bool defaultSettings, T rootNode);

        IQuarorioResult ChangeLayerJobRepetitions(IList<ILayerJob> layersToChange, T rootNode);
        IQuarorioResult ChangeLayerJobOrder(IList<ILayerJob> layersToChange, T rootNode);
        IQuarorioResult CollectLayerJobs(IList<ILayerJob> collectedLayers, T rootNode);
        IQuarorioResult GetLayerJobsOptions(ref IList<string> possibleLayerJobs, T rootNode);
        IQuarorioResult GetLayerJobsOptions(ref Guid printerID, ref Guid paperSizeID, ref IColorProcessCalibration calibration, T rootNode);
    }
}
