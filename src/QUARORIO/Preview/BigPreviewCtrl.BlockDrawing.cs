using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using QUARORIO.Preview.Mixed;
using QUARORIO.BasicTypes.Types;
using Size = System.Drawing.Size;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.Preview
{
    /// <summary>
    /// Summary description for CtrlBigPreview.
    /// </summary>
    public partial class BigPreviewCtrl : UserControl
    {
        #region Class COMInitParams
        private class COMInitParams
        {
            private int _pictureWidth;
            private int _pictureHeight;
            private int _useCache;

            /// <summary>
            /// Constructor for COM Init Parameters
            /// </summary>
            /// <param name="pictureWidth">control pictureWidth int</param>
            /// <param name="pictureHeight">control pictureHeight int</param>
            /// <param name="useCache">bool reference for useCache boolean</param>
            public COMInitParams(int pictureWidth, int pictureHeight, int useCache)
            {
                _pictureWidth = pictureWidth;
                _pictureHeight = pictureHeight;
                _useCache = useCache;
            }

            public int PictureWidth
            {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _pictureWidth; }
                set { _pictureWidth = value; }
            }

            public int PictureHeight
            {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _pictureHeight; }
                set { _pictureHeight = value; }
            }

            public int UseCache
            {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _useCache; }
                set { _useCache = value; }
            }
        }
        #endregion

        public enum OperationModes
        { // types of operation:
            ReadCache = 0,                          // Cache mode only, important in SCC operation
            ReadOriginal = 1,                       // ReadFrom file only, usefull for CheckIn tool
            ReadOriginalWriteCache = 2,             // Reader+Writer, sets the file to destination path and creates cache - used in create proof
        }

        #region class TCriticalSection
        public class TCriticalSection
        { // object to hold TMutex between threads
        }
        #endregion

        #region Custom Events & delegates

        public delegate void OnChangeZoomHandler(object sender, OnChangeZoomArgs e);
        public class OnChangeZoomArgs : EventArgs
        {
            public float prevZoom;
            public float currZoom;

            #region Construtor

            internal OnChangeZoomArgs(float prevZoom, float currZoom)
            {
                this.prevZoom = prevZoom;
                this.currZoom = currZoom;
            }

            #endregion
        }

        public delegate void OnChangeChannelsHandler(object sender, OnChangeChannelsArgs e);
        public class OnChangeChannelsArgs : EventArgs
        {
            public int channelIndex;
            public bool channelState;

            #region Construtor

            internal OnChangeChannelsArgs(int channelIndex, bool channelState)
            {
                this.channelIndex = channelIndex;
                this.channelState = channelState;
            }

            #endregion
        }

        #endregion

        #region Private methods
        ///
        /// <summary>
        /// Draws background, in color, semirtransparent or texture
        /// </summary>
        ///
        private void DrawBackgroundOn(Graphics graphics, int x0, int y0, int w, int h)
        {
            Color colorBG = Color.White;
            if (_bgMode == BackgroundModeType.ColoredClear)
                colorBG = _bgColor;

            if (_opaqueBackground)
            {
                SolidBrush solidBrush = new SolidBrush(colorBG);
                // fix after testing on 0828
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.FillRectangle(solidBrush, x0, y0, w, h);
                solidBrush.Dispose();
            }
            else
            {
                // The texture is copied rather than blended, so each block starts from a fresh
                // checkerboard.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                // A new copy of the texture resource is made on every call and disposed at the end
                // of this branch.
                System.Drawing.Bitmap tmpBit = new Bitmap(QUARORIO.CPTools.Controls.Properties.Resources.background);

                Brush br = new TextureBrush(tmpBit);

                graphics.FillRectangle(br, x0, y0, w, h);

                if (_bgMode == BackgroundModeType.ColoredClear)
                {
                    // SourceOver lets the alpha of the chosen colour decide how much of the
                    // checkerboard stays visible. A fully opaque colour hides it completely.
                    graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    SolidBrush solidBrush = new SolidBrush(colorBG);
                    graphics.FillRectangle(solidBrush, x0, y0, w, h);
                    solidBrush.Dispose();
                }

                br.Dispose();
                tmpBit.Dispose();
            }
        }
        #endregion Private methods

        #region Enums
        private enum BigPreviewActions
        {
            WAIT = 0,
            INIT = 1,
            QUICKSHOW = 2,
            FULLSHOW = 3,
        }

        // EventTypes contains all reference which may happen on irregular basis during life time
        // of threads
        private enum EventTypes
        {
            AccessGrantedEvent,             // syncronization seed in
            RequestFinalizationEvent,       // MUST not be cut, used to server for request to cleanup
            NewActionEvent,                 // if cut, VERY VERY BADDD! 
            CancelThread,                   // context not cutting thread itself, its not allowed to do so 
        }
        #endregion

        // Control display area
        private void UpdatePictureBoxImage(Bitmap visibleBitmap)
        {
            pictureBox1.Image = visibleBitmap;
        }

        /// <summary>
        /// Reads one block of the image, 16 pixel rows high, and draws it into its place on the
        /// display. Returns true only when the renderer has no more blocks (it returns null). An
        /// exception leaves the result false and sets both error flags instead.
        /// </summary>
        private bool ReadBlockEx(int topLeftSelectedX, int topLeftSelectedY,
            int bottomRightSelectedX,
            int pixelOffsetX, int pixelOffsetY,
            int visibleWidth, int visibleHeight, double nextScaleFactor, int blockIndex)
        {
            bool done = false;
            Bitmap mergedBitmap = null;

            try
            {
                mergedBitmap = _iPreviewRenderer.ReadBlockEx(topLeftSelectedX, topLeftSelectedY,
                    bottomRightSelectedX,
                    nextScaleFactor, blockIndex);

                if (mergedBitmap != null)
                {
                    // Only 16 rows are taken from the block. The source starts at the horizontal
                    // scroll offset, and the width is visibleWidth + 1.
                    _srcRect = new Rectangle(pixelOffsetX, 0,
                        visibleWidth + 1, 16);    // selects part of the image
                    // Block n lands at row n * 16 + 1 minus the vertical scroll offset. For
                    // example, block 3 with pixelOffsetY 5 is drawn at y = 44. The +1 on both x
                    // and y leaves a one-pixel margin.
                    _destRect = new Rectangle(1, (blockIndex * 16) + 1 - pixelOffsetY,
                        visibleWidth + 1, 16);// selects position for the image on the predefined shape

                    DrawBitmapBlock(mergedBitmap, _srcRect, _destRect, GraphicsUnit.Pixel);
                }
                else
                    // last block reached -> stop
                    done = true;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                // A thread abort is logged but shown to no one. Any other error also opens a
                // message box.
                if (e.GetType() != typeof (ThreadAbortException)) 
                    MessageBox.Show(e.ToString(), Resources.Preview_Error_ReadBlock);
                _ctrlControl.Error = true;
                _errorFLG = true;
            }

            // The bitmap from the renderer is disposed here whether or not drawing succeeded, so
            // DrawBitmapBlock must not keep a reference to it.
            if (mergedBitmap != null)
                mergedBitmap.Dispose();

            return done;
        }

        /// <summary>
        /// Draws the bitmap into the viewable parts of the control
        /// </summary>
        /// <param name="mergedBitmapA">Bitmap to be drawn</param>
        /// <param name="srcRect">Rectangle selection source</param>
        /// <param name="destRect">Rectangle destination</param>
        /// <param name="geoBase">GraphicsUnit.Pixel</param>
        ///
        private void DrawBitmapBlock(Bitmap mergedBitmapA, Rectangle srcRect, Rectangle destRect, GraphicsUnit geoBase)
        {
            try
            {
                _graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                DrawBackgroundOn(_graphics, destRect.X, destRect.Y, destRect.Width, destRect.Height);

                _graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                _graphics.DrawImage(mergedBitmapA, destRect, srcRect, geoBase);
            }
            catch (Exception ex)
            {
                // Drawing errors are only logged. The block is left out of the display and reading
                // continues.
                Logging.LogException(ex);
            }
        }
    }
}
