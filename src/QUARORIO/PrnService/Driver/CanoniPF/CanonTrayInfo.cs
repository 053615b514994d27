/*
 * Holds one tray's description and its loaded medium as plain public fields, which the constructor
 * empties or zeroes. From those fields it derives whether the tray is in use, is a roll, or feeds
 * short edge first. The tray-type and orientation codes are static fields that the static
 * constructor sets once. PrintDebugInfo writes every public field to the debug output. This DEBUG
 * define keeps that output compiled, since Debug.Print calls are dropped when DEBUG is not
 * defined.
 */
#define DEBUG

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;

    public class CanonTrayInfo
    {
        static int TrayTypeUnknown;

        static int TrayTypeCasette;

        static int TrayTypeManual;

        static int TrayTypeRoll;

        static int TrayOrientationShortEdgeFeed;

        static int TrayOrientationLongEdgeFeed;

        public string TrayName;

        public int TrayNumber;

        public int TrayType;

        public int TrayOrientation;

        public int TrayAlias;

        public int MediumType;

        public int MediumOrientation;

        public int MediumSizeId;

        public int MediumSizeWidth;

        public int MediumSizeHeight;

        public int MediumTypeEx;

        public bool IsInUse
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = false;
                // A tray counts as in use only when MediumType is above 1 and a size is known,
                // either through a non-zero size id or through a positive width and a positive
                // height. For example, MediumType 2, size id 0, width 600 and height 0 gives
                // false.
                if (MediumType > 1)
                    if (MediumSizeId != 0 | ((MediumSizeHeight > 0) & (MediumSizeWidth > 0)))
                        result = true;
                return result;
            }
        }

        public bool IsRoll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return TrayType == TrayTypeRoll;
            }
        }

        public bool IsPortrait
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // This reads TrayOrientation, while PrintDebugInfo labels MediumOrientation with
                // the same code.
                return TrayOrientation == TrayOrientationShortEdgeFeed;
            }
        }

        static CanonTrayInfo()
        {
            TrayOrientationLongEdgeFeed = 2;
            TrayOrientationShortEdgeFeed = 1;
            TrayTypeRoll = 5;
            TrayTypeManual = 4;
            TrayTypeCasette = 2;
            TrayTypeUnknown = 0;
        }

        public CanonTrayInfo()
        {
            // The name starts empty rather than null and every code starts at 0, so IsInUse stays
            // false until MediumType and a size are filled in.
            TrayName = string.Empty;
            TrayNumber = 0;
            TrayType = TrayTypeUnknown;
            TrayOrientation = 0;
            TrayAlias = 0;
            MediumType = 0;
            MediumTypeEx = 0;
            MediumOrientation = 0;
            MediumSizeId = 0;
            MediumSizeHeight = 0;
            MediumSizeWidth = 0;
        }

        public void PrintDebugInfo()
        {
            Debug.Print("TrayName        = {0}", new object[] { TrayName });
            Debug.Print("TrayNumber      = {0}", new object[] { TrayNumber });
            Debug.Print("TrayType        = {0}", new object[] { TrayType });
            Debug.Print("TrayOrientation = {0}", new object[] { TrayOrientation });
            Debug.Print("TrayAlias       = {0}", new object[] { TrayAlias });
            Debug.Print("MediumType        = 0x{0:x}        MediumTypeEx = 0x{1:x}", new object[] { MediumType, MediumTypeEx });
            string orientation;
            // Any value other than 1, including the unset 0, is printed as long edge.
            if (MediumOrientation == TrayOrientationShortEdgeFeed)
            {
                orientation = "short edge";
            }
            else
            {
                orientation = "long edge";
            }
            Debug.Print("MediumOrientation = {0}", new object[] { orientation });
            Debug.Print("MediumSizeID      = 0x{0:x}", new object[] { MediumSizeId });
            Debug.Print("MediumSizeWidth   = {0}", new object[] { MediumSizeWidth });
            Debug.Print("MediumSizeHeight  = {0}", new object[] { MediumSizeHeight });
            string inUse;
            if (IsInUse)
            {
                inUse = "YES";
            }
            else
            {
                inUse = "NO";
            }
            Debug.Print("InUse\t\t\t\t= {0}", new object[] { inUse });
            GC.KeepAlive(this);
        }
    }
}
