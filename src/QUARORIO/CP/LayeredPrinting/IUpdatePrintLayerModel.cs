/*
 * Edits the print layer model. A layer's settings can be changed or reset to defaults, the layer
 * can be moved with a position button, its repetitions can be set, and layers can be added or
 * removed, each returning a result. ShowMainLayerSettings displays the main layer.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Controls;

namespace QUARORIO.CP.LayeredPrinting
{
    internal interface IUpdatePrintLayerModel
    {
        IQuarorioResult Change(System.Guid layerElementID, object printLayerSettings, bool defaultSettings);
        IQuarorioResult ChangeOrder(System.Guid layerElementID, QUARORIOCustomTablePosButtonEventArgs.PosButton order);
        IQuarorioResult ChangeRepetitions(System.Guid layerElementID, int repetitions);
        IQuarorioResult Add(string layerElementID, object printLayerSettings);
        IQuarorioResult Remove(System.Guid layerElementID, object printLayerSettings);
        void ShowMainLayerSettings();
    }
}
