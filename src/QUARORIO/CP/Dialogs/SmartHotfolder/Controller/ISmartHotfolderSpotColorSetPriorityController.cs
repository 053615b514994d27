/*
 * Controller for spot color set priorities: after Init, its update methods copy view edits into
 * the model for a row button, a group activation, or gradation.
 */
using QUARORIO.Controls;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;

namespace QUARORIO.CP.Dialogs.SmartHotfolder.Controller
{
    public interface ISmartHotfolderSpotColorSetPriorityController
    {
        void Init();

        void UpdateModelFromView(object rowItem, QUARORIOCustomTablePosButtonEventArgs e);

        void UpdateModelFromView(GroupedSpotSetItemActivationType groupedActivationType);

        void UpdateModelFromViewWithGradation(object rowItem);
    }
}
