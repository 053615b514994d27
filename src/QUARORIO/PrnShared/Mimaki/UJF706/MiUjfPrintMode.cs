/*
 * Describes a UJF-706 print mode read from XML: dot sizes, passes, overprint, high speed and a
 * processing chain version. A color mode assigned after loading selects which named PrintModeFiles
 * set ExternalFiles returns.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    [XmlRoot(ElementName = "PrintMode", Namespace = "Mimaki")]
    public class MiUjfPrintMode : PrintMode
    {

        [XmlElement(Namespace = "PrnTypes")]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution;}
            set { base.HorizontalResolution = value;}
        }

        [XmlElement(Namespace = "PrnTypes")]
        public override int VerticalResolution
        {
            get { return base.VerticalResolution;}
            set { base.VerticalResolution = value;}
        }

        public byte DotSize;
        public byte DotSizeSmall;
        public byte DotSizeMiddle;
        public byte DotSizeLarge;
        public byte Passes;
        public sbyte Overprint;
        public byte HighSpeed;
        public sbyte RefreshLevel;
        public int DpChainVersion;

        public override int OutputChannels
        {
            // Fixed at 0, as is InputChannels below, whatever the base holds.
            get { return 0; }
        }
        
        public override int InputChannels
        {
            get { return 0; }
        }

        [XmlIgnore]
        public bool HighSpeedFlag
        {
            // Only the byte 1 reads as true (2 reads false); setting writes 1 or 0.
            get { return HighSpeed == 1; }
            set { HighSpeed = (byte)(value ? 1 : 0); }
        }

        public override int ProcessingChainVersion(ProofType forProofStyle)
        {
            // Returns the same version for every proof style.
            return DpChainVersion;
        }

        [XmlIgnore]
        public int ResolutionId
        {
            // The horizontal resolution doubles as the resolution id, e.g. 600, which GetPassList
            // and print-mode matching use.
            get { return HorizontalResolution; }
        }

        private MiExternalFiles[] _printModeFiles;

        [XmlElement(ElementName = "PrintModeFiles", Type = typeof(MiExternalFiles))]
        public MiExternalFiles[] PrintModeFiles
        {
            get { return _printModeFiles; }
            set { _printModeFiles = value;}
        }

        [XmlIgnore]
        public override ExternalFiles ExternalFiles
        {
            // Starts from the first PrintModeFiles entry, so the array needs at least one element,
            // then switches to the entry whose name equals the color mode's PrintModeFilesRef.
            // With no color mode set, or one of another type, nothing matches and the first entry
            // is returned; the setter discards input.
            get
            {
                MiExternalFiles externalFiles = _printModeFiles[0];

                MiUjfColorMode mimakiColorMode = _colorMode as MiUjfColorMode;
                int modeFilesIndex = Array.FindIndex(PrintModeFiles, files => mimakiColorMode != null && (files.Name == mimakiColorMode.PrintModeFilesRef));
                if (modeFilesIndex != -1)
                    externalFiles = PrintModeFiles[modeFilesIndex];

                return externalFiles;
            }
            set
            {
            }
        }

        private ICapColorMode _colorMode;

        [XmlIgnore]
        public ICapColorMode ColorMode
        {
            // Write-only; MiCpPrintJobPageCalisetHwSettings sets it on its cloned mode.
            set { _colorMode = value; }
        }
    }
}
