using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using System.Windows.Forms.DataVisualization.Charting;
using QUARORIO.Localized.Resources.Properties;
using Size = System.Drawing.Size;

namespace QUARORIO.Preview
{
    /// <summary>
    /// Shared state for the preview reading and display. It is a struct, so passing or assigning it
    /// copies the values. Changes must be made on the stored field, not on a copy.
    /// </summary>
    public struct TctrlControl
    {
        public Size OriginalPictureSize;                // Size of the images, not the same as picture size
        public Size ScaledPictureSize;                   // Size of the scaled images (for current zoomfactor)
        public int NumberOfChannels;                     // Number of channels in the image

        public Point VisibleTopLeft;                     // Left top corner of the displayed portion of the image (in scaled coordinate system)
        public PointF VisibleTopLeftF;                    // VisibleTopLeft but with float coordinates

        public Point PixelOffset;                        // amount of pixel the image has been scrolled
        public Size DisplayedPictureSize;               // size of the image area as shown
        public Size DisplayedImageSize;                 // size of the image as shown

        public double  PreviousScaleFactor;              // scalefactor set for the previous display
        public double  NextScaleFactor;                  // scalefactor set for screen update, used for scaling the image

        public Point TopLeftSelected;                    // proper structure, but now two separate integers for easier handling
        public Point BottomRightSelected;                // proper structure, but now two separate integers for easier handling

        public ReadThreadState ReadThreadStatus;         // the current status o the thread, used to check if the thread is available for use
        public ReadThreadState GoToState;                // the next state to go to, used after termination on previous active session

        public int PreviousRead;                         // tells the program what to do with the old portion of already read blocks - no use for this variable for mere screen update, but used for programmed expansion
        public bool ReadThreadTerminate;                 // tells the program to run the thread or dispatch for termination
        public bool ReadFromDisk;
        public bool Error;                               // tells the system if an error has occured during one of the read operations
        public bool NewOperation;                        // signals that the ReadThread has got a task to perform

        public TctrlControl(Size AOriginalPictureSize, Size AScaledPictureSize, int ANumberOfChannels,
                            Point AVisibleTopLeft, PointF AVisibleTopLeftF, Point APixelOffset, Size ADisplayedPictureSize, Size ADisplayedImageSize,
                            double APreviousScaleFactor, double ANextScaleFactor, Point ATopLeftSelected,
                            Point ABottomRightSelected, ReadThreadState AReadThreadStatus, ReadThreadState AGoToState, int APreviousRead,
                            bool AReadThreadTerminate, bool AReadFromDisk, bool AError, bool ANewOperation)
        {
            OriginalPictureSize = AOriginalPictureSize;
            ScaledPictureSize = AScaledPictureSize;
            NumberOfChannels = ANumberOfChannels;
            VisibleTopLeft = AVisibleTopLeft;
            VisibleTopLeftF = AVisibleTopLeftF;
            PixelOffset = APixelOffset;
            DisplayedPictureSize = ADisplayedPictureSize;
            DisplayedImageSize = ADisplayedImageSize;
            PreviousScaleFactor = APreviousScaleFactor;
            NextScaleFactor = ANextScaleFactor;
            TopLeftSelected = ATopLeftSelected;
            BottomRightSelected = ABottomRightSelected;
            ReadThreadStatus = AReadThreadStatus;
            GoToState = AGoToState;
            PreviousRead = APreviousRead;
            ReadThreadTerminate = AReadThreadTerminate;
            ReadFromDisk = AReadFromDisk;
            Error = AError;
            NewOperation = ANewOperation;
        }

        /// <summary>
        /// Copies field by field. Every field must be listed, or a copy leaves it at its default.
        /// </summary>
        public TctrlControl(TctrlControl copy)
        {
            OriginalPictureSize = copy.OriginalPictureSize;
            ScaledPictureSize = copy.ScaledPictureSize;
            NumberOfChannels = copy.NumberOfChannels;
            VisibleTopLeft = copy.VisibleTopLeft;
            VisibleTopLeftF = copy.VisibleTopLeftF;
            PixelOffset = copy.PixelOffset;
            DisplayedPictureSize = copy.DisplayedPictureSize;
            DisplayedImageSize = copy.DisplayedImageSize;
            PreviousScaleFactor = copy.PreviousScaleFactor;
            NextScaleFactor = copy.NextScaleFactor;
            TopLeftSelected = copy.TopLeftSelected;
            BottomRightSelected = copy.BottomRightSelected;
            ReadThreadStatus = copy.ReadThreadStatus;
            GoToState = copy.GoToState;
            PreviousRead = copy.PreviousRead;
            ReadThreadTerminate = copy.ReadThreadTerminate;
            ReadFromDisk = copy.ReadFromDisk;
            Error = copy.Error;
            NewOperation = copy.NewOperation;

        }

    }
}
