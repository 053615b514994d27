using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// Adds a user defined media size from the printer dialog: the size is edited as in
    /// EditPaperSizeDialog and stored through the media size controller; NewSize is its ID.
    /// A size the database refuses is reported and not taken.
    /// </summary>
    public class AddRemovePaperSizesDialog
    {
        private IMediaSizeDialogController _controller;

        /// <summary>
        /// ID of the size added, Guid.Empty until one is added.
        /// </summary>
        public Guid NewSize { get; private set; }

        public void Init(IMediaSizeDialogController controller)
        {
            _controller = controller;
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            // Millimetre is the unit of new sizes, as in the paper properties page.
            PaperSizeSettings paperSize = new PaperSizeSettings(Guid.NewGuid(), string.Empty, true, 0.0d, 0.0d, new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617"));
            paperSize.UserDefined = true;

            // Names already used, for a unique name as on the paper properties page.
            List<string> usedNames = _controller.CPSystem.SystemPools.PaperPool.GetAllPaperSizeSettings().Select(s => s.Name).ToList();
            using (EditPaperSizeDialog dialog = new EditPaperSizeDialog(_controller.CPSystem, ref paperSize, usedNames, true))
            {
                while (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    string error = _controller.AddPaperSizeSettings(paperSize);
                    if (string.IsNullOrEmpty(error))
                    {
                        NewSize = paperSize.ID;
                        return DialogResult.OK;
                    }
                    MessageBox.Show(owner, error, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return DialogResult.Cancel;
        }
    }
}
