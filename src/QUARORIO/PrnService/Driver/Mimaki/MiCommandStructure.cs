using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Each nested class maps one command byte-for-byte: Sequential layout with Pack = 1 leaves no
    /// padding, so field order and sizes are the wire format and must not be reordered or retyped.
    /// </summary>
    public class MiCommandStructure
    {
        /*Printer model
         * JV 33 TS34-1800
         */

        /*Semantics of the command - Initialization of plotting setup - Q@
         * -indicates whether to start plotting an image.
         * -no response
         */

        /*Command table
         Command header | Command length | Payload | |
         ---------------|----------------|---------|-|
         51 40          | 00             | Q@      |
         */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class Init
        {
            /// <summary>
            /// SizeConst must match the command string length; the two ASCII letters form the
            /// command header.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("Q@");
            /// <summary>
            /// Length byte counts only the payload after header and length; zero here because Init
            /// carries no data.
            /// </summary>
            byte _length = 0x00;

            public Init() { }
        }

        /*Semantics of the command - End of plotting
         * - indicates the end of plotting
         * - no response
         */

        /*Command header | Command length |  Payload | |
         --------------- |----------------|----------|-|
         51 45           | 00             |QE        |
         */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class End
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QE");
            byte _length = 0x00;

            public End() { }
        }

        /* Semantics of the command - Setting the plot range -QS
         * - set the position of the plot range on the media
         * - no response
         */

        /*Command header | Command length | Payload | | height | | width | |
         --------------- |----------------|---------|-|--------|-|-------|-|
         51 53           | 08             | QS      | | 4 bytes| | 4 bytes| |
         */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class PageSize
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QS");
            /// <summary>
            /// Payload is two 4-byte ints, 4 + 4 = 8, so the length byte is 0x08.
            /// </summary>
            byte _length = 0x08;
            public int height;
            public int width;

            public PageSize() { }
        }

        /*Semantics of the command - Media Feed amount adjustment - QA
         * - sets the media feed amount and feed direction
         * - no response
         */

        /*Command header | Command length | Payload | |  direction | |  level | |
         --------------- |----------------|---------|-|------------|-|--------|-|
         51 41           | 05             | QA      | | 1 byte     | | 4 bytes| |
         */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MediaFeedAmountAdjust
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QA");
            /// <summary>
            /// Payload is 1-byte direction plus 4-byte level, giving 5 bytes, matching the length byte
            /// 0x05; changing either side changes what the printer reads.
            /// </summary>
            byte _length = 0x05;
            public sbyte direction;
            public int level;
            public MediaFeedAmountAdjust() { }
        }

        /*Semantics of the command - Image position
         * - set the feed direction and coordinate range
         * - no response
         */

        /*Command header |  direction | | Command length | | absolute | | coordinate | |
         ---------------|------------|-|----------------|-|----------| |------------|-|
         51 (Q)         |  1 byte    | | 05             | | 1 byte   | |   4 bytes  | |
         */

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class ImagePosition
        {
            /// <summary>
            /// Only a single header letter here; the second header byte is the direction character
            /// that follows.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 1)]
            byte[] _command = Encoding.ASCII.GetBytes("Q");
             /// <summary>
             /// The direction character is sent as one byte.
             /// </summary>
            public byte direction;
            /// <summary>
            /// Payload after the length is 1 + 4 = 5 bytes: the absolute flag and the coordinate.
            /// </summary>
            byte _length = 0x05;
            public byte isabsolute ;
            public int coordinate;

            public ImagePosition(){ }
        }

        /*
            51 50 | Command length |  Payload | | Dot Size | | Meas. X R | | Meas. Y R | | band divi| |Hig Speed| |Bi-dir | |Overp| |Logi Seek| |Wav Shap|
            51 50 | 0B             |  QP      |-|  1 byte  |-| 2 bytes   |-|2 bytes    |-| 1 byte   |-| 1 byte  |-| 1 byte|-| 1 byte|-|1 byte|-| 1 byte  |
        */

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class PlotMethod
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QP");
            /// <summary>
            /// Payload sizes 1+2+2+1+1+1+1+1+1 add up to 11, matching the length 0x0B.
            /// </summary>
            byte _length = 0x0B;
            public byte dotsize;
            public short x_resolution;
            public short y_resolution;
            public byte banddivision;
            public byte highspeed;
            public sbyte bidir;
            public sbyte overpainting;
            public sbyte logicalseek;
            public byte waveshape;
        }
        /*
            51 43 | Command length |  Payload | | Refresh | | AutoCut | | DryPerSc | |DryPerFi|  | ColPtn | |AbsorFan | | Usa LM | |  LM  |  | Usa RM | | RM |
            51 43 | 0B             |  QC      |-|  1 byte |-|  1 byte |-|  1 byte  |-| 2 bytes  |- | 1 byte  |-|  1 byte |-| 1 byte |-| 1 byte |-| 1 byte |-| 1 byte |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class PlotCondition
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QC");
            /// <summary>
            /// Payload sizes 1+1+1+2+1+1+1+1+1+1 add up to 11, matching 0x0B.
            /// </summary>
            byte _length = 0x0B;
            public sbyte refreshlevel;
            public sbyte autocut;
            public sbyte dryperscan;
            public short dryperfile;
            public sbyte colorpattern;
            public sbyte absorptionfan;
            public sbyte usableleftmargin;
            public byte leftmargin;
            public sbyte usablerightmargin;
            public byte rightmargin;
        }
        
        /*
            51 4B | Command length |  Payload | | Pre Htr Temp 1 | | Pre Htr Temp 2 | | Pre Htr Temp 3 |  | StandBy Tm SM | | StandBy Tm MinI | | ST OFFTm SM | | ST OFFTm MinI |
            51 4B | 07             |  QK      |-|  1 byte        |-|  1 byte        |-|  1 byte        |-| 1 byte        |-| 1 byte          |-| 1 byte      |-| 1 byte        | 
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class HeaterTemperature
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QK");
            /// <summary>
            /// Seven 1-byte fields give the length 0x07.
            /// </summary>
            byte _length = 0x07;
            public sbyte preheattemperature1;
            public sbyte preheattemperature2;
            public sbyte preheattemperature3;
            public sbyte stendbytimesettingmode ;
            public sbyte stendbytimeminincrement ;
            public sbyte setOFFtimesettingmode ;
            public sbyte setOFFtimeminincrement ;
        }

        /*
            51 48 | Command length |  Payload | | HeadUnit| |
            51 48 | 01             |  QH      |-|  1 byte | |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class HeadUnit
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QH");
            byte _length = 0x01;
            public byte headunit;
        }

        /*
            50 42 | Command length |  Payload | | HighSpeed| |
            50 42 | 01             |  PB      |-|  1 byte  | |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class HighSpeedProcessing
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PB");
            byte _length = 0x01;
            public byte highspeed;
        }

        /*
            50 4C | Command length |  Payload | | Mode | | Level | | Operat| | Character |
            50 4C | 04             |  PL      |-|  1 byte | |1 byte| |1byte| |1 byte |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class OverPlotting
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PL");
            byte _length = 0x04;
            public sbyte mode;
            public sbyte level;
            public sbyte operation;
            public sbyte characteristic;
        }

        /*
            50 4F | Command length |  Payload | | PwOFF | | Timer| |
            50 4F | 03             |  PO      |-|  1 byte | |2 bytes| |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class PowerOff
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PO");
            /// <summary>
            /// One byte flag plus a 2-byte timer gives 3.
            /// </summary>
            byte _length = 0x03;
            public byte poweroff;
            public short timer;
        }

         /*
            50 50 | Command length |  Payload | | Prefeed| | Method| | Speed| |
            50 50 | 03             |  PP      |-|  1 byte | |1 byte| |1byte| |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MediaFeedSettings
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PP");
            byte _length = 0x03;
            public sbyte prefeed;
            public sbyte method;
            public sbyte speed;
        }

        /*
            50 52 | Command length |  Payload | | Double Sided printing | |
            50 52 | 01             |  PR      |-|  1 byte               | |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class DoubleSidedPrinting
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PR");
            byte _length = 0x01;
            public byte doublesided;
        }

        /*
            50 44 | Command length |  Payload |BitPerPixel| | DotSizeLarge | | DotSizeMiddle | | DotSizeSmall | |
            50 44 | 04             |  PD      | 1 byte    | |1 byte        | |1 byte         | |1 byte        | |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class DotSizeSettings
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PD");
            byte _length = 0x04;
            public byte bitPerPixel;
            public byte dotSizeLarge;
            public byte dotSizeMiddle;
            public byte dotSizeSmall;
        }

        /*
            51 54 | Command length |  Payload | Flat printing direction | Flat. X size|
            51 54 | 05             |  QT      | 1 byte                  | 4 bytes     |
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class FlatPrintDirection
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QT");
            /// <summary>
            /// One direction byte plus a 4-byte X size gives 5.
            /// </summary>
            byte _length = 0x05;
            public byte flatprintdirection;
            public int flatXsize;
        }
        /*
            51 56 | Command length |  Payload | UV Drying | UV Irrad | UV Irrad 2-4
            51 56 | 05             |  QV      | 1 byte    | 1 byte   | 3 bytes
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class UVIRradiation
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("QV");
            /// <summary>
            /// Five 1-byte fields give 5; the last three are never set by MiCommands, so they go
            /// out as zero.
            /// </summary>
            byte _length = 0x05;
            public sbyte uvdrying;
            public sbyte uvirradiation;
            public byte  uvirradiation2;
            public byte  uvirradiation3;
            public byte  uvirradiation4;
        }

        /*
            50 46 | Command length |  Payload | MediaFeed | Resolution | MediaFeedDistance
            50 46 | 07             |  PF      | 0x01      | 2 bytes    | 4 bytes
        */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MediaFeeding
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
            byte[] _command = Encoding.ASCII.GetBytes("PF");
            /// <summary>
            /// Flag byte, 2-byte resolution and 4-byte distance total 7.
            /// </summary>
            byte _length = 0x07;
            public byte performMediaFeed;
            public short mediaFeedResolution;
            public int mediaFeedDistance;
        }
    }
}
