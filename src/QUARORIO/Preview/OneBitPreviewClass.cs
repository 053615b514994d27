/*
 * Builds 1-bit preview images from a COM preview engine obtained through IInterop. Each engine
 * call runs on a new MTA thread that is joined with a timeout, and the results come back through
 * shared fields: _previewEngine, _imagesize, _preview and _heavyPoint. The expected order is Init
 * to acquire the engine, then SetImageData with the XML description, then SetChannelID, which
 * resolves the channel's image file and re-initialises the engine on it. GetNextOneBitPreviewImage
 * then fetches the next crop and renders it. GetOneBitPreviewImageWithZoom renders the last
 * fetched buffers again, with or without 2x zoom.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.IO;

using BasicTools.Logging;
using QUARORIO.CPInterop;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Preview
{
    public class OneBitPreviewClass: IDisposable
    {
        /// <summary>
        /// Guid.Empty means no channel is selected, and SetImagePath then leaves the path empty.
        /// </summary>
        private Guid        _channelId = System.Guid.Empty;
        /// <summary>
        /// XML text that SetImagePath parses for the original resolution, the channels and the
        /// image files.
        /// </summary>
        private string      _imageData;
        private string      _imagePath = string.Empty;
        /// <summary>
        /// _interop supplies the engine in Init, which stores the result in _previewEngine; every
        /// later engine call goes through that field.
        /// </summary>
        private IInterop    _interop;
        private IReadPreview _previewEngine;
        /// <summary>
        /// Read from Preview/Images/OrgResolution in SetImagePath and written nowhere else.
        /// </summary>
        private double      _origResolution;
        /// <summary>
        /// Byte count of the last fetched preview. Zero means nothing is available, and rendering
        /// then returns null.
        /// </summary>
        private int         _imagesize             = 0;
        private byte[]      _preview               = null;
        private byte[]      _heavyPoint            = null;
        private bool        _disposed              = false;
      
        /// <summary>
        /// Only stores the interop; the engine is not acquired until Init runs.
        /// </summary>
        public OneBitPreviewClass(IInterop interop)
        {   
            _interop = interop;
        }

        /// <summary>
        /// Returns true whenever the thread starts, even if no engine was obtained. Join's result
        /// is not checked, so after the 2-second wait the thread may still be running.
        /// </summary>
        public bool Init()
        {
            try
            {
                // Bugfix 30.9.2013
                // Getting problems with Com Interop communication:
                // Interop Interface is created as MTA interface but fails as soon as the 
                // current thread is marked as STA thread!
                Thread thrd = new Thread(new ThreadStart(COMInitThread));
                thrd.SetApartmentState(ApartmentState.MTA);
                thrd.Start();
                thrd.Join(2000);

                return true;
            }
            catch(Exception e)
            {
                GenericTrace.StaticTrace("OneBitPreviewClass", e, "Init: " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Fills _previewEngine only once; later calls keep the existing engine. A null from
        /// GetIReadPreview leaves the field null.
        /// </summary>
        private void COMInitThread()
        {
            try
            {
            if (_previewEngine == null)
                if (_interop != null)
                {
                    IReadPreview preview = _interop.HFTools.GetIReadPreview();
                    if (preview != null) _previewEngine = preview;
                }
            }
            catch (Exception e)
            {
                GenericTrace.StaticTrace("OneBitPreviewClass", e, "COMInitThread: " + e.ToString());
            }
        }

        /// <summary>
        /// Only stores the XML. It is parsed when SetChannelID runs, so it must be set before that
        /// call.
        /// </summary>
        public bool SetImageData(string imageData)
        {
            _imageData = imageData;
            return true;
        }

        /// <summary>
        /// Resolves the file path first, because the reset thread passes _imagePath to the engine.
        /// Returns false when there is no engine.
        /// </summary>
        public bool SetChannelID(Guid channelID)
        {
            _channelId = channelID;
            SetImagePath();
            return ResetPreviewEngineImagePath();
        }

        /// <summary>
        /// Fetches a new crop from the engine and renders it. Any exception is logged and turned
        /// into a null image.
        /// </summary>
        public Image GetNextOneBitPreviewImage(bool useZoom)
        {
            Image bmp;
            try
            {
                bmp =  GetNextOneBitPreview(useZoom);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                bmp = null;
            }
            return bmp;
        }

        /// <summary>
        /// Re-renders the buffers from the last fetch without calling the engine, for example to
        /// toggle zoom.
        /// </summary>
        public Image GetOneBitPreviewImageWithZoom(bool useZoom)
        {
            Image bmp;
            try
            {
                bmp = GetOneBitPreviewWithZoom(useZoom);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                bmp = null;
            }
            return bmp;
        }

        /// <summary>
        /// Returns true once the thread has been started and joined, even if the engine calls
        /// failed inside it or ran past the 5-second wait.
        /// </summary>
        private bool ResetPreviewEngineImagePath()
        {
            try
            {
                if (_previewEngine != null)
                {
                    // Bugfix 30.9.2013
                    // Getting problems with Com Interop communication:
                    // Interop Interface is created as MTA interface but fails as soon as the 
                    // current thread is marked as STA thread!
                    Thread thrd = new Thread(new ThreadStart(ResetPreviewThread));
                    thrd.SetApartmentState(ApartmentState.MTA);
                    thrd.Start();
                    thrd.Join(5000);

                    return true;
                }
                else
                    return false;
            }
            catch(Exception e)
            {
                GenericTrace.StaticTrace("OneBitPreviewClass", e, "ResetPreviewEngineImagePath: " + e.ToString());
                return false;
            }
        }

        private void ResetPreviewThread()
        {
            try
            {
                // The previous one-bit preview is freed before the engine is initialised on the
                // new path, which may be empty.
                _previewEngine.FreeOnebitPreview();
                _previewEngine.InitOneBitPreview(_imagePath);
            }
            catch (Exception e)
            {
                GenericTrace.StaticTrace("OneBitPreviewClass", e, "ResetPreviewThread: " + e.ToString());
            }
        }

        /// <summary>
        /// Clears the path first, so it stays empty when input is missing, nothing matches, or
        /// parsing throws.
        /// </summary>
        private void SetImagePath()
        {
            _imagePath = string.Empty;
            try
            {
                if ((_imageData != null) && (_channelId != Guid.Empty))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(_imageData);

                    XmlNode orgSize = doc.SelectSingleNode("Preview/Images/OrgResolution");
                    // A missing OrgResolution node makes this line throw. The catch below then
                    // leaves _imagePath empty.
                    _origResolution = XmlConvert.ToDouble(orgSize.InnerText);

                    XmlNodeList list = doc.SelectNodes("Preview/Images/Channels");

                    if (list != null)
                    {
                        foreach (XmlNode node in list)
                        {
                            XmlNode idNode = node.SelectSingleNode("idChannel");
                            if (idNode != null)
                            {
                                // Channel ids are parsed as Guids, so any textual form of the same
                                // Guid matches. A malformed id throws and ends the whole search.
                                Guid id = new Guid(idNode.InnerText);
                                if (id == _channelId)
                                {
                                    // bei FlightTest liefert idFile den Guid des Parent-Files
                                    // in File-Node muss im Attribute treffer übereinstimmen
                                    XmlNode idFileNode = node.SelectSingleNode("Parts/idFile");
                                    if (idFileNode != null)
                                    {
                                        XmlNodeList files = doc.SelectNodes("Preview/Images/Files");
                                        if (files != null)
                                        {
                                            foreach (XmlNode subNode in files)
                                            {

                                                XmlNode idFileChannelNode = subNode.SelectSingleNode("FileChannels/idFileChannel");
                                                // File ids, by contrast, are compared as raw
                                                // strings. Only the first idFileChannel under each
                                                // Files node is checked.
                                                if (idFileChannelNode != null && idFileChannelNode.InnerText == idFileNode.InnerText)
                                                {
                                                    XmlNode imagePathNode = subNode.SelectSingleNode("filepathname");
                                                    // A match whose file does not exist on disk is
                                                    // skipped, and the search goes on with later Files
                                                    // nodes.
                                                    if ((imagePathNode != null) && (File.Exists(imagePathNode.InnerText)))
                                                    {
                                                        _imagePath = imagePathNode.InnerText;
                                                       
                                                        break;
                                                    }
                                                }
                                            }
                                            // Ends the channel loop once a path is found, so the
                                            // first channel with an existing file wins.
                                            if (!string.IsNullOrEmpty(_imagePath))
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }            
            }
            catch (Exception e)
            {
                Logging.LogException(e);          
            }
        }

        private Image GetNextOneBitPreview(bool useZoom)
        {
            if (_previewEngine != null)
            {
                try
                {
                    // Bugfix 30.9.2013
                    // Getting problems with Com Interop communication:
                    // Interop Interface is created as MTA interface but fails as soon as the 
                    // current thread is marked as STA thread!
                    Thread thrd = new Thread(new ThreadStart(GetPreviewThread));
                    thrd.SetApartmentState(ApartmentState.MTA);
                    thrd.Start();
                    // Rendering reads whatever the fetch thread has left in the fields after at
                    // most 60 seconds.
                    thrd.Join(60000);

                    Image bmp = GetOneBitPreviewWithZoom(useZoom);

                    return bmp;
                }   
                catch(Exception e)
                {
                    GenericTrace.StaticTrace("OneBitPreviewClass", e, "GetNextOneBitPreview: " + e.ToString());
                    return null;
                }
            }
            else return null;
        }

        private void GetPreviewThread()
        {
            try
            {
                // These fields are reset before the call, so a throwing engine leaves _imagesize
                // at 0 and rendering returns null. _heavyPoint is only replaced by a successful
                // call.
                _imagesize = 0;
                _preview = null;

                _imagesize = _previewEngine.GetNextOneBitPreviewCrop(out _preview, out _heavyPoint);
            }
            catch (Exception e)
            {
                GenericTrace.StaticTrace("OneBitPreviewClass", e, "GetPreviewThread: " + e.ToString());
            }
        }
 
        /// <summary>
        /// Treats each buffer as a square 1-bit image. The preview becomes the base picture, and
        /// every pixel that is white in the _heavyPoint image is painted light green.
        /// </summary>
        private Image GetOneBitPreviewWithZoom(bool useZoom)
        {
            if (_imagesize > 0)
            {
                // The side length comes from the bit count. For example, 512 bytes give 4096 bits
                // and a 64x64 image; the cast truncates non-square counts.
                int size = (int)Math.Sqrt(_imagesize * 8);              

                byte[] blackbuffer = GetScaledBuffer(_heavyPoint, useZoom, size);
                byte[] whiteBuffer = GetScaledBuffer(_preview, useZoom, size);
                using (Bitmap bmCMYK = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    bmCMYK.SetResolution(92.9f, 92.9f);
                    // schwarze Linien auf Bitmap
                    System.Drawing.Imaging.BitmapData bmpData = bmCMYK.LockBits(new Rectangle(0, 0, size, size), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format1bppIndexed );

                 
                    // Copies exactly _imagesize bytes starting at Scan0. The bits are converted to
                    // the 24bpp pixels when UnlockBits runs.
                    Marshal.Copy(blackbuffer, 0, bmpData.Scan0, _imagesize);
                    bmCMYK.UnlockBits(bmpData);

                    using (Bitmap bm = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    {
                        bm.SetResolution(92.9f, 92.9f);
                        //Zeilen auf Bitmap
                        bmpData = bm.LockBits(new Rectangle(0, 0, size, size), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format1bppIndexed );

                        Marshal.Copy(whiteBuffer, 0, bmpData.Scan0, _imagesize);
                         bm.UnlockBits(bmpData);

                        Color cRGBCMYK;

                        for (int i = 0; i < size; i++)
                            for (int j = 0; j < size; j++)
                            {                          
                                cRGBCMYK = bmCMYK.GetPixel(i, j);

                                // With the default 1-bit palette, a set bit unlocks as white, so R
                                // is 255 only for marked pixels.
                                if (cRGBCMYK.R == 255)
                                {
                                    bm.SetPixel(i, j, Color.LightGreen);
                                }
                            }
                                               
                        var pxlFormat = bm.PixelFormat;
                        // Returns a clone because bm is disposed when the using block ends.
                        return bm.Clone(new Rectangle(0, 0, size, size), pxlFormat);                        

                    }
                }
            }
            else return null;
        }

        /// <summary>
        /// With zoom, this enlarges the top-left quarter of the image 2x into a buffer of the same
        /// length. Without zoom, it returns the input array itself.
        /// </summary>
        private byte[] GetScaledBuffer(byte[] orgSizeBuffer, bool useZoom, int previewSize)
        {
            if (useZoom)
            {

                byte[] scaledBuffer = new byte[orgSizeBuffer.Length];

                int halfheigth = 0;
                // Bytes per row. For a 512-byte, 64-pixel image this is 512 / 64 = 8.
                int lineheigth = orgSizeBuffer.Length / previewSize;

                // Only the first half of the bytes is read, which with 8-byte rows is the top 32
                // rows.
                for (int count = 0; count < orgSizeBuffer.Length / 2; count++)
                {
                    // Source row index. Each source row r is written to output rows 2r and 2r+1.
                    halfheigth = count / lineheigth;

                    // Only the left half of each row is used. Each source byte becomes two
                    // adjacent output bytes, which fills the full row width.
                    if (count % lineheigth < lineheigth / 2)
                    {
                        // Erstes Byte codieren
                        byte orgData = orgSizeBuffer[count];
                        // Each pixel bit of this nibble is doubled: bit 0 goes to bits 0–1, bit 1
                        // to bits 2–3, bit 2 to bits 4–5 and bit 3 to bits 6–7. For example, the
                        // nibble 0xA becomes 0xCC.
                        byte lastHalf = (byte)((((byte)orgData) & 0xF0) >> 4);
                        byte lastbit = (byte)(((byte)lastHalf) & 0x01);
                        byte newByte1 = lastbit;
                        lastbit <<= 1;
                        newByte1 |= lastbit;
                        lastbit = (byte)(((byte)lastHalf) & 0x02);
                        lastbit <<= 1;
                        newByte1 |= lastbit;
                        lastbit <<= 1;
                        newByte1 |= lastbit;
                        lastbit = (byte)(((byte)lastHalf) & 0x04);
                        lastbit <<= 2;
                        newByte1 |= lastbit;
                        lastbit <<= 1;
                        newByte1 |= lastbit;
                        lastbit = (byte)(((byte)lastHalf) & 0x08);
                        lastbit <<= 3;
                        newByte1 |= lastbit;
                        lastbit <<= 1;
                        newByte1 |= lastbit;
                        // Zweites Byte codieren
                        byte firstHalf = (byte)(((byte)orgData) & 0x0F);
                        lastbit = (byte)(((byte)firstHalf) & 0x01);
                        byte newByte2 = lastbit;
                        lastbit <<= 1;
                        newByte2 |= lastbit;
                        lastbit = (byte)(((byte)firstHalf) & 0x02);
                        lastbit <<= 1;
                        newByte2 |= lastbit;
                        lastbit <<= 1;
                        newByte2 |= lastbit;
                        lastbit = (byte)(((byte)firstHalf) & 0x04);
                        lastbit <<= 2;
                        newByte2 |= lastbit;
                        lastbit <<= 1;
                        newByte2 |= lastbit;
                        lastbit = (byte)(((byte)firstHalf) & 0x08);
                        lastbit <<= 3;
                        newByte2 |= lastbit;
                        lastbit <<= 1;
                        newByte2 |= lastbit;

                        // Writes the two bytes at column 2c of row 2r and again of row 2r+1, which
                        // doubles the pixels vertically as well as horizontally.
                        scaledBuffer[lineheigth * (2 * halfheigth) + 2 * (count % lineheigth)] = newByte1;
                        scaledBuffer[lineheigth * (2 * halfheigth) + 2 * (count % lineheigth) + 1] = newByte2;
                        scaledBuffer[lineheigth * (2 * halfheigth + 1) + 2 * (count % lineheigth)] = newByte1;
                        scaledBuffer[lineheigth * (2 * halfheigth + 1) + 2 * (count % lineheigth) + 1] = newByte2;
                    }
                }

                return scaledBuffer;
            }
            else
                return orgSizeBuffer;
        }

    

        #region IDisposable Members
        /// <summary>
        /// The COM object is released only on explicit Dispose; the finalizer path skips it.
        /// _disposed makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_previewEngine != null)
                        Marshal.ReleaseComObject(_previewEngine);                   
                    
                }
                // No unmanaged resources here
                _disposed = true;
            }
        }

        ~OneBitPreviewClass()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because everything has been released and the finalizer
            // would only call Dispose(false).
            GC.SuppressFinalize(this);
        }
        
        #endregion
    }
}
