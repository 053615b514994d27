/*
 * Holds one printer column's ID, name, state and image, and owns that image. Assigning a different
 * image disposes the previous one, and Dispose releases the current one. A caller must therefore
 * not dispose an image after handing it over.
 */
using System;
using System.Drawing;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class PrinterContainer : Interfaces.IPrinterContainer, IDisposable
    {
        #region Fields

        private Guid _id;
        private Image _prnImage;
        private string _printerName;
        private QuarorioControlConstants.OverviewWorkFlowState _state;

        #endregion Fields

        #region Constructors

        public PrinterContainer()
        {

        }

        #endregion Constructors

        #region Properties

        public Guid PrinterID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Image PrinterImage
        {
            get { return _prnImage; }
            set
            {
                // Reassigning the same instance is skipped, because disposing it first would leave
                // the container holding a dead image.
                if (!ReferenceEquals(_prnImage, value))
                {
                    if (_prnImage != null)
                    {
                        _prnImage.Dispose();
                    }
                    // Assigning null disposes the old image and leaves the container empty.
                    _prnImage = value;
                }
            }
        }

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        public QuarorioControlConstants.OverviewWorkFlowState State
        {
            get { return _state; }
            set { _state = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The field is not cleared, so PrinterImage still returns the disposed image after this
        /// runs.
        /// </summary>
        public void Dispose()
        {
            if (_prnImage != null)
            {
                _prnImage.Dispose();
            }
        }

        #endregion Methods
    }
}
