using System.Windows.Forms;
using QUARORIO.Colors.SpotColors.Dialogs;
using QUARORIO.CP.Controller;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Info page of the spot colour dialog: browses the colours of the spot colour set chosen for
    /// import. The set is (re)loaded each time the page is shown; CleanUp stops a loading still
    /// running when the dialog closes.
    /// </summary>
    public class QuarorioSpotColorInfoCtrl : QuarorioBaseSpotColorControl
    {
        private readonly SpotColorBrowserCtrl _spotColorBrowser = new SpotColorBrowserCtrl();
        private ISpotColorDialogController _controller;

        public QuarorioSpotColorInfoCtrl()
        {
            _spotColorBrowser.Dock = DockStyle.Fill;
            Controls.Add(_spotColorBrowser);
        }

        public void Init(ISpotColorDialogController controller)
        {
            _controller = controller;
        }

        public void LoadSpotSet(ISpotSetItem spotSetItem)
        {
            _spotColorBrowser.Cancel();
            _spotColorBrowser.Init(_controller.SpotColorCache, _controller.Pools.SpotColorPool, _controller.Pools.SpotDb3Connector,
                _controller.SpotSetTool, spotSetItem, _controller.DefaultGamutFile);
        }

        public void CleanUp()
        {
            _spotColorBrowser.Cancel();
        }
    }
}
