/*
 * Turns printer settings passed as plain arguments into Mimaki command bytes on a caller-supplied
 * BinaryWriter. Each method creates a fresh instance of the matching nested class in
 * MiCommandStructure, whose field initializers already hold the header letters and the payload
 * length byte. It copies its arguments into the public payload fields and passes the object to
 * StructureSerializer.SerializeStructure, then writes the returned bytes. No method keeps state
 * between calls; the caller owns the writer and chooses which commands to emit.
 */
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using System.IO;

namespace QUARORIO.PrnService.Driver.Mimaki
{
	/// <summary>
	/// Static helpers that each serialize one fixed-layout command structure and write its bytes
	/// straight to the given writer; nothing is buffered or validated here, so call order is the
	/// order on the wire.
	/// </summary>
	class MiCommands
	{
        public static void Init(BinaryWriter writer)
        {
            // Init has no settable fields, so its layout yields just the Q@ header and a zero
            // length byte, three bytes in all; End below works the same way with QE.
            var cInint = new MiCommandStructure.Init();
            writer.Write(StructureSerializer.SerializeStructure(cInint));
        }

        public static void End(BinaryWriter writer)
        {
            var cEnd = new MiCommandStructure.End();
            writer.Write(StructureSerializer.SerializeStructure(cEnd));
        }

        public static void PageSize(BinaryWriter writer, int paperSizeHeight, int paperSizeWidth)
        {
            // Height is assigned before width to match the field order, so the parameter order
            // mirrors the wire order; swapping arguments at a call site swaps the two values the
            // printer reads.
            var cPageSize = new MiCommandStructure.PageSize();
            cPageSize.height = paperSizeHeight;
            cPageSize.width = paperSizeWidth;
            writer.Write(StructureSerializer.SerializeStructure(cPageSize));
        }

        public static void ImagePosition(BinaryWriter writer, string direction, bool isabsolute, int coordinate)
        {
            var cImagePosition = new MiCommandStructure.ImagePosition();
            // Only the first character of direction is used. A null string fails with
            // NullReferenceException and an empty one with IndexOutOfRangeException, both before
            // anything is written. A character above 0xFF keeps only its low byte because of the
            // cast.
            cImagePosition.direction = (byte)direction[0];
            // The flag is inverted on the wire: true (absolute) is sent as 0x0 and false
            // (relative) as 0x1.
            cImagePosition.isabsolute = isabsolute ? (byte)0x0 : (byte)0x1;
            // The coordinate follows the flag byte, giving the 1 + 4 byte payload counted by the
            // length 0x05.
            cImagePosition.coordinate = coordinate;
            writer.Write(StructureSerializer.SerializeStructure(cImagePosition));
        }

        public static void MediaFeedAmountAdjust(BinaryWriter writer, sbyte direction, int level)
        {
            var cMediaFeedAmountAdjust = new MiCommandStructure.MediaFeedAmountAdjust();
            // The values go out as given with no range check; direction, being sbyte, can carry
            // negative values.
            cMediaFeedAmountAdjust.direction = direction;
            cMediaFeedAmountAdjust.level = level;
            writer.Write(StructureSerializer.SerializeStructure(cMediaFeedAmountAdjust));
        }

        /// <summary>
        /// Only Left and Right of margins are read; any other members of PageMargins never reach
        /// the printer.
        /// </summary>
        public static void PlotConditions(BinaryWriter writer, sbyte refreshlevel, sbyte autocut, sbyte dryperscan, short dryperfile,
            sbyte colorpattern, sbyte absorptionfan, QUARORIO.PrnShared.Common.CpAction.PageMargins margins)
        {
            var cPlotCondition = new MiCommandStructure.PlotCondition();
            cPlotCondition.refreshlevel = refreshlevel;
            cPlotCondition.autocut = autocut;
            cPlotCondition.dryperscan = dryperscan;
            // dryperfile is the only two-byte field in this payload; it sits between the one-byte
            // dryperscan and colorpattern fields.
            cPlotCondition.dryperfile = dryperfile;
            cPlotCondition.colorpattern = colorpattern;
            cPlotCondition.absorptionfan = absorptionfan;
            // The usable-margin bytes are always sent as zero; only the plain left and right
            // margins carry values.
            cPlotCondition.usableleftmargin = (sbyte)0;
            // Margins are truncated to a single byte, so any value above 255 wraps (for example
            // 300 is sent as 44).
            cPlotCondition.leftmargin = (byte)margins.Left;
            // The usable right margin is forced to zero, matching the left side.
            cPlotCondition.usablerightmargin = (sbyte)0;
            cPlotCondition.rightmargin = (byte)margins.Right;
            writer.Write(StructureSerializer.SerializeStructure(cPlotCondition));
        }

        public static void PlotMethod(BinaryWriter writer, byte dotSize, short resolutionX, short resolutionY, byte banddivision, byte highspeed,
            sbyte bidir, sbyte overpainting, sbyte logicalseek, byte waveshape)
        {
            // Each argument maps to one field in declaration order, and nothing is range-checked,
            // so the caller must supply values the printer accepts.
            var cPlotMethod = new MiCommandStructure.PlotMethod();
            cPlotMethod.dotsize = dotSize;
            cPlotMethod.x_resolution = resolutionX;
            cPlotMethod.y_resolution = resolutionY;
            cPlotMethod.banddivision = banddivision;
            cPlotMethod.highspeed = highspeed;
            cPlotMethod.bidir = bidir;
            cPlotMethod.overpainting = overpainting;
            cPlotMethod.logicalseek = logicalseek;
            cPlotMethod.waveshape = waveshape;            
            writer.Write(StructureSerializer.SerializeStructure(cPlotMethod));
        }
        /// <summary>
        /// A one-byte payload command; HighSpeedProcessing and DoubleSidedPrinting below follow the
        /// same pattern with their own headers.
        /// </summary>
        public static void HeadUnit(BinaryWriter writer, byte headUnit)
        {
            var cHeadUnit = new MiCommandStructure.HeadUnit();
            cHeadUnit.headunit = headUnit;
            writer.Write(StructureSerializer.SerializeStructure(cHeadUnit));
        }

        public static void HeaterTemperature(BinaryWriter writer, sbyte preheatTemperature1,
            sbyte preheatTemperature2, sbyte preheatTemperature3,
            sbyte standByTimeSettingMode, sbyte standByTimeMinIncrement,
            sbyte setOFFtimeSettingMode, sbyte setOFFtimeMinIncrement)
        {
            // The structure's field names spell "stendby", while the parameters spell "standBy";
            // the assignments pair them strictly in order, so the fourth and fifth bytes are the
            // stand-by settings and the last two the OFF-time settings.
            var cHeaterTemperatures = new MiCommandStructure.HeaterTemperature();
            cHeaterTemperatures.preheattemperature1 = preheatTemperature1;
            cHeaterTemperatures.preheattemperature2 = preheatTemperature2;
            cHeaterTemperatures.preheattemperature3 = preheatTemperature3;
            cHeaterTemperatures.stendbytimesettingmode = standByTimeSettingMode;
            cHeaterTemperatures.stendbytimeminincrement = standByTimeMinIncrement;
            cHeaterTemperatures.setOFFtimesettingmode = setOFFtimeSettingMode;
            cHeaterTemperatures.setOFFtimeminincrement = setOFFtimeMinIncrement;            
            writer.Write(StructureSerializer.SerializeStructure(cHeaterTemperatures));
        }

        public static void HighSpeedProcessing(BinaryWriter writer, byte highspeed)
        {
            var cHighSpeedProcessing = new MiCommandStructure.HighSpeedProcessing();
            cHighSpeedProcessing.highspeed = highspeed;
            writer.Write(StructureSerializer.SerializeStructure(cHighSpeedProcessing));
        }

        public static void OverPlotting(BinaryWriter writer,sbyte mode, sbyte level,
            sbyte operation, sbyte characteristic)
        {
            // All four values are signed bytes copied as given into a four-byte payload.
            var cOverPlotting = new MiCommandStructure.OverPlotting();
            cOverPlotting.mode = mode;
            cOverPlotting.level = level;
            cOverPlotting.operation = operation;
            cOverPlotting.characteristic = characteristic;
            writer.Write(StructureSerializer.SerializeStructure(cOverPlotting));
        }

        public static void PowerOff(BinaryWriter writer, bool powerOff, short timer)
        {
            var cPowerOff = new MiCommandStructure.PowerOff();
            // Unlike ImagePosition, this flag maps true to 0x1 and false to 0x0.
            cPowerOff.poweroff = powerOff ? (byte)0x1 : (byte)0x0;
            // timer is a short, so a caller with an int must narrow it; for example 40000 cast to
            // short becomes -25536 before it is written.
            cPowerOff.timer = timer;            
            writer.Write(StructureSerializer.SerializeStructure(cPowerOff));
        }

        public static void MediaFeedSettings(BinaryWriter writer,
            sbyte preFeed, sbyte method, sbyte speed)
        {
            // Prefeed, method and speed fill the three payload bytes in that order.
            var cMediaFeedSettings = new MiCommandStructure.MediaFeedSettings();
            cMediaFeedSettings.prefeed = preFeed;
            cMediaFeedSettings.method = method;
            cMediaFeedSettings.speed = speed;
            writer.Write(StructureSerializer.SerializeStructure(cMediaFeedSettings));
        }

        public static void DoubleSidedPrinting(BinaryWriter writer, byte doubleSided)
        {
            var cDoubleSidedPrinting = new MiCommandStructure.DoubleSidedPrinting();
            cDoubleSidedPrinting.doublesided = doubleSided;
            writer.Write(StructureSerializer.SerializeStructure(cDoubleSidedPrinting));
        }       

        public static void DotSizeDefinition(BinaryWriter writer, byte bitPerPixel,  byte dotLarge, byte dotMiddle, byte dotSmall)
        {
            // The four dot-size bytes go out in the order bits per pixel, large, middle, small.
            var cDotSizeSettings = new MiCommandStructure.DotSizeSettings();
            cDotSizeSettings.bitPerPixel = bitPerPixel;
            cDotSizeSettings.dotSizeLarge = dotLarge;
            cDotSizeSettings.dotSizeMiddle = dotMiddle;
            cDotSizeSettings.dotSizeSmall = dotSmall;
            writer.Write(StructureSerializer.SerializeStructure(cDotSizeSettings));
        }
        public static void FlatPrintDirection(BinaryWriter writer,byte flatprintdirection, int flatXsize)
        {
            var cFlatPrintDirection = new MiCommandStructure.FlatPrintDirection();
            // A direction byte followed by a four-byte X size, matching the length 0x05.
            cFlatPrintDirection.flatprintdirection = flatprintdirection;
            cFlatPrintDirection.flatXsize = flatXsize;
            writer.Write(StructureSerializer.SerializeStructure(cFlatPrintDirection));
        }
        public static void UVIRradiation(BinaryWriter writer, sbyte UVDrying, sbyte UVIRradiation)
        {
            var cUVIRradiation = new MiCommandStructure.UVIRradiation();
            // Only the first two UV bytes are taken from arguments.
            cUVIRradiation.uvdrying = UVDrying;
            cUVIRradiation.uvirradiation = UVIRradiation;
            writer.Write(StructureSerializer.SerializeStructure(cUVIRradiation));
        }

        public static void MediaFeeding(BinaryWriter writer, short MediaFeedResolution, int MediaFeedDistance)
        {
            var cMediaFeeding = new MiCommandStructure.MediaFeeding();
            // The perform-feed byte is always set to 0x1, so every call requests an actual feed.
            cMediaFeeding.performMediaFeed = (byte)0x1;
            // The resolution is written before the distance, after the fixed feed flag, giving 1 +
            // 2 + 4 = 7 payload bytes.
            cMediaFeeding.mediaFeedResolution = MediaFeedResolution;
            cMediaFeeding.mediaFeedDistance = MediaFeedDistance;
            writer.Write(StructureSerializer.SerializeStructure(cMediaFeeding));
        }
     
    }
}
