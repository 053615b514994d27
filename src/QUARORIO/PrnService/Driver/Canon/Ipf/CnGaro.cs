/*
 * Builds the byte streams sent to the printer around one raster page. StartImage writes a PJL
 * header with resolution, paper size and margins, then the binary setup: image format, resolution,
 * start of raster and compression mode. EndPage closes the raster, resets the printer and returns
 * to the PJL level. All settings are captured from the page's hardware settings in the
 * constructor. Subclasses change the header through WriteUserDefined and the raster setup through
 * WriteGaroData. Every escape command starts with the Control byte, and text is written as ASCII
 * through a BinaryWriter.
 */
using System;
using System.IO;
using System.Text;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.CpAction;
using QUARORIO.CPTypes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnGaro
    {
        protected const byte Control = 0x1B;
        protected const long mMinPaperLength = 2032; // = 8 Inch in 0.1 mm

        protected ICapPrintmode _printMode;
		protected PaperSize _paperSize;
        protected PageMargins _pageMargins;
		protected PaperOrientation _orientation;        
        protected bool _userDefined;
        protected bool _isRoll;        
        protected ICnData _tableData;
        protected byte _machineID;

        /// <summary>
        /// WriteImageFormat sends this table for 1-bit output with 11 channels. CMYK8c, CMYK7c and
        /// CMYK4c are sent for 8, 7 and 4 channels.
        /// </summary>
        byte[] CMYK11c = new byte[]
		{0x1B, 0x2A, 0x76, 0x31, 0x34, 0x57, //GaroMagicID "\033*v14W" (Start Config)
		 0x05,			// Size of Config 5
		 0x0B,			// CMYK_11ch
		 0x00,			// none
		 0x01,0x01,0x01,0x01,0x01,0x01,	// RefcircleMode
		 0x01,0x01,0x01,0x01,0x01
		};


		byte[] CMYK8c = new byte[]
		{0x1B, 0x2A, 0x76, 0x31, 0x34, 0x57, //GaroMagicID "\033*v14W" (Start Config)
		 0x05,			// Size of Config 5
		 0x08,			// CMYK_8ch
		 0x00,			// none
		 0x00,0x00,0x00, // OutChannel Ratio
		 0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01	// RefcircleMode
		};

		byte[] CMYK7c = new byte[]
		{0x1B, 0x2A, 0x76, 0x31, 0x34, 0x57, //GaroMagicID "\033*v14W" (Start Config)
		 0x05,			// Size of Config 5
		 0x07,			// CMYK_7ch
		 0x00,			// none
		 0x00,0x00,0x00, // OutChannel Ratio
		 0x01,0x01,0x01,0x01,0x01,0x01,0x01	// RefcircleMode
		 ,0x00			// FluorecentMode
		};

		byte[] CMYK4c = new byte[]
		{0x1B, 0x2A, 0x76, 0x31, 0x30, 0x57, //GaroMagicID "\033*v10W" (Start Config)
		 0x05,			// Size of Config 5
		 0x04,			// CMYK_4ch
		 0x00,			// none
		 0x00,0x00,0x00, // OutChannel Ratio
		 0x01,0x01,0x01,0x01,	// RefcircleMode
		};


		/// <summary>
		/// Sent when OutputBitDepth is 8. RGB10 is sent for any depth other than 1 or 8.
		/// </summary>
		byte[] RGB8 = new byte[]
		{0x1B, 0x2A, 0x76, 0x36, 0x57, //GaroMagicID "\033*v6W" (Start Config)
		 0x02,			// Size of Config 2
		 0x03,			// RGB
		 0x00,			// none
		 0x08,			// RGB bitdepth
		 0x08,
		 0x08
		};

		byte[] RGB10 = new byte[]
		{0x1B, 0x2A, 0x76, 0x36, 0x57, //GaroMagicID "\033*v6W" (Start Config)
		 0x02,			// Size of Config 2
		 0x03,			// RGB
		 0x00,			// none
		 0x0A,			// RGB bitdepth
		 0x0A,
		 0x0A
		};


        /// <summary>
        /// The paper argument is not stored. HwPageSettings must be a CnCpPrintJobPageHwSettings;
        /// otherwise the cast yields null and reading MachineID throws NullReferenceException.
        /// </summary>
        public CnGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table)
        {

            _printMode = printMode;
            _tableData = table;

            _paperSize = page.HwPageSettings.PaperSize; 
            _pageMargins = page.HwPageSettings.PageMargins; 
            _orientation = page.HwPageSettings.PaperOrientation; 
            _userDefined = page.HwPageSettings.UserDefined;
            _isRoll = page.HwPageSettings.IsRoll;
            _machineID = (page.HwPageSettings as CnCpPrintJobPageHwSettings).MachineID;
        }


        /// <summary>
        /// Replaces outData with the complete header. The pixel rows that follow are not written
        /// here.
        /// </summary>
        public void StartImage(ref Byte[] outData)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.ASCII))
            {
                long resX = _printMode.HorizontalResolution;
                long resY = _printMode.VerticalResolution;
                
                WriteEnterGaroConfig(writer);

                writer.Write(StringToCharArray("@PJL\r\n"));
                writer.Write(StringToCharArray("@PJL RESET\r\n"));
                writer.Write(StringToCharArray("@PJL SET HRESOLUTION={0}\r\n", resX));
                writer.Write(StringToCharArray("@PJL SET VRESOLUTION={0}\r\n", resY));
                writer.Write(StringToCharArray("@PJL SET PAPER=CUSTOM\r\n"));
                // Sizes and margins are multiplied by 10 and truncated to a whole number. For
                // example, a width of 210.07 becomes 2100.
                writer.Write(StringToCharArray("@PJL SET PAPERWIDTH={0}\r\n", (long)(_paperSize.Width * 10.0)));
                writer.Write(StringToCharArray("@PJL SET PAPERLENGTH={0}\r\n", (long)(_paperSize.Height * 10.0)));
                writer.Write(StringToCharArray("@PJL SET TOPMARGIN={0}\r\n", (long)(_pageMargins.Top * 10.0)));
                writer.Write(StringToCharArray("@PJL SET BOTTOMMARGIN={0}\r\n", (long)(_pageMargins.Bottom * 10.0)));
                writer.Write(StringToCharArray("@PJL SET LEFTMARGIN={0}\r\n", (long)(_pageMargins.Left * 10.0)));
                writer.Write(StringToCharArray("@PJL SET RIGHTMARGIN={0}\r\n", (long)(_pageMargins.Right * 10.0)));
                writer.Write(StringToCharArray("@PJL SET BANNER=OFF\r\n"));
			    writer.Write(StringToCharArray("@PJL SET ROLLMEDIA_CENTER=0\r\n"));
                // Runs between the PJL lines and the binary part, so subclasses can add PJL
                // settings.
                WriteUserDefined(writer);

                // WriteGaroData starts with ESC %0A, which switches from the PJL text to the
                // binary commands.
                WriteGaroData(writer);
                
                stream.Flush();
                // ToArray returns the whole buffer whatever the stream position is.
                outData = stream.ToArray();
            }            
        }


        public void EndPage(ref Byte[] outData)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.ASCII))
            {
                this.WriteEndRaster(writer);
                this.WriteReset(writer);
                // Ending with the %-12345X exit sequence leaves the printer at the PJL level, so
                // the next StartImage header is read correctly.
                WriteEnterGaroConfig(writer);
                
                stream.Flush();
                outData = stream.ToArray();
            }
        }

        protected virtual void WriteUserDefined(BinaryWriter writer)
        {
			// SAVE_PAPER is ON only for a paper that is not user defined and is on a roll.
			// User-defined paper and cut sheets both get OFF.
			if (_userDefined)
			{
				writer.Write(StringToCharArray("@PJL SET SAVE_PAPER=OFF\r\n"));
			}
			else
			{
				string tmp = _isRoll ? "ON" : "OFF";
				writer.Write(StringToCharArray("@PJL SET SAVE_PAPER={0}\r\n", tmp));
			}			
        }
    
        /// <summary>
        /// The order matters. The reset follows entry into binary mode, processing tables come
        /// before the format and resolution, and the compression command is the last thing before
        /// the pixel rows.
        /// </summary>
        protected virtual void WriteGaroData(BinaryWriter writer)
        {
            WriteEnterGaro(writer);
            WriteReset(writer);

            WriteProcessingTables(writer);

            WriteNegativeMotion(writer);
            WriteImageFormat(writer);
            WriteResolution(writer);
            WriteStartRaster(writer);

            WritePackBits(writer);
        }
        
        protected void WriteEnterGaroConfig(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("%-12345X"));
        }

        protected void WriteEnterGaro(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("%0A"));
        }

        protected void WriteResolution(BinaryWriter writer)
        {
            long resX = _printMode.HorizontalResolution;
            long resY = _printMode.VerticalResolution;
			// Equal resolutions use the single ESC *t<n>R command. Unequal ones send X and Y
			// separately; for 600 by 1200 the output is ESC $r600X followed by ESC $r1200Y.
			if( resX == resY )
			{
				writer.Write((byte)Control);
				writer.Write(StringToCharArray("*t{0}R", resX));
			}
			else
			{
				writer.Write((byte)Control);
				writer.Write(StringToCharArray("$r{0}X", resX));
				writer.Write((byte)Control);
				writer.Write(StringToCharArray("$r{0}Y", resY));
			}
        }

        protected void WritePackBits(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("*b2M"));
        }

        protected void WriteNegativeMotion(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("&a1N"));
        }

        protected void WriteStartRaster(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("*r1A"));
        }

        protected void WriteReset(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            // With the ASCII encoding, this char is written as the single byte 'E'.
            writer.Write('E');
        }

        protected void WriteEndRaster(BinaryWriter writer)
        {
            writer.Write((byte)Control);
            writer.Write(StringToCharArray("*rC"));
        }

        protected void WriteImageFormat(BinaryWriter writer)
        {
            // 1-bit output picks a CMYK table by channel count, and any channel count other than
            // 4, 7, 8 or 11 throws. 8-bit output uses RGB8, and every other depth uses RGB10.
            if (_printMode.OutputBitDepth == 1)
            {
                switch (_printMode.ChannelCount.OutputChannels) 
                {
                    case 4:
                        writer.Write(CMYK4c);
                        break;
                    case 7:
                        writer.Write(CMYK7c);
                        break;
                    case 8:
                        writer.Write(CMYK8c);
                        break;
                    case 11:
                        writer.Write(CMYK11c);
                        break;
                    default:
                        throw new Exception("Wrong channel");
                }  
            }
            else if (_printMode.OutputBitDepth == 8)
            {
                writer.Write(RGB8);
            }
            else
            {
                writer.Write(RGB10);
            }
        }       

        protected void WriteProcessingTables(BinaryWriter writer)
        {
            // Processing tables are sent only for output deeper than 1 bit.
            if (_printMode.OutputBitDepth == 1) return;            

            foreach(byte[] data in _tableData.TableList)
            {
                WriteData(writer, data);
            }
        }


        protected void WriteData(BinaryWriter writer, byte[] data)
        {
            // Null or empty blocks are skipped, so no zero-length command is emitted.
            if (data == null || data.Length == 0) return;
            writer.Write((byte)Control);
            // The length goes out as decimal ASCII. A 300-byte block is sent as ESC $b300W
            // followed by the 300 raw bytes.
            writer.Write(StringToCharArray("$b{0}W", data.Length));

            writer.Write(data);
        }

        /// <summary>
        /// The BinaryWriter encodes these characters with its ASCII encoding, so characters outside
        /// ASCII become '?'.
        /// </summary>
        protected static char[] StringToCharArray(string s)
        {
            return s.ToCharArray();
        }

        protected static char[] StringToCharArray(string format, params object[] args)
        {
            return (string.Format(format, args).ToCharArray());
        }
    }
}
