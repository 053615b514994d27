/*
 * Tracks Canon ink levels in a dictionary keyed by color id. UpdateInk(alertCode) splits a printer
 * alert into usage, message and color bytes. It translates the color byte through a shared static
 * map to a color id, and stores a fixed low or empty level through UpdateInk(id, level). That
 * overload clamps out-of-range levels and also serves UpdateMaintenanceTank. Callers read the same
 * live dictionary through InkSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    public class CanonInkSet
    {
        private static int InkLowLevel;
        private static int InkEmptyLevel;

        static CanonInkSet()
        {
            InkEmptyLevel = 0;
            InkLowLevel = 5;
            // The map is shared by every instance and filled once here, before any instance can
            // call UpdateInk.
            _colorCodeIdMap = new Dictionary<ColorCodeEnum, ColorIdEnum>();
            _colorCodeIdMap.Add(ColorCodeEnum.PhotoBlack, ColorIdEnum.PhotoBlack);
            // Black and PhotoBlack alerts both land on the PhotoBlack id, so they share one entry
            // in the ink set.
            _colorCodeIdMap.Add(ColorCodeEnum.Black, ColorIdEnum.PhotoBlack);
            _colorCodeIdMap.Add(ColorCodeEnum.Red, ColorIdEnum.Red);
            _colorCodeIdMap.Add(ColorCodeEnum.Green, ColorIdEnum.Green);
            _colorCodeIdMap.Add(ColorCodeEnum.Blue, ColorIdEnum.Blue);
            _colorCodeIdMap.Add(ColorCodeEnum.Cyan, ColorIdEnum.Cyan);
            _colorCodeIdMap.Add(ColorCodeEnum.Magenta, ColorIdEnum.Magenta);
            _colorCodeIdMap.Add(ColorCodeEnum.Yellow, ColorIdEnum.Yellow);
            _colorCodeIdMap.Add(ColorCodeEnum.PhotoCyan, ColorIdEnum.LightCyan);
            _colorCodeIdMap.Add(ColorCodeEnum.PhotoMagenta, ColorIdEnum.LightMagenta);
            _colorCodeIdMap.Add(ColorCodeEnum.Gray, ColorIdEnum.Gray);
            _colorCodeIdMap.Add(ColorCodeEnum.PhotoGray, ColorIdEnum.LightGray);
            _colorCodeIdMap.Add(ColorCodeEnum.MatteBlack, ColorIdEnum.MatteBlack);
            // Color byte 0x00 maps to the maintenance tank id 32767, so a 0x81 alert with color
            // byte 0 updates the same entry as UpdateMaintenanceTank.
            _colorCodeIdMap.Add(ColorCodeEnum.Unrecognized, ColorIdEnum.MaintenanceTank);
        }

        public CanonInkSet()
        {
            _inkSet = new Dictionary<int, int>();
        }

        public void UpdateInk(int alertCode)
        {
            int alertClass;

            // Example: alertCode 0x810103 gives usageCode 0x81, processMessage 0x01 and color 0x03
            // (Cyan), so id 7 is set to 5; 0x810303 would set it to 0 instead. The top byte is
            // masked off and ignored.
            var processMessage = (alertCode & 0xFF00) >> 8;
            var usageCode = (alertCode & 0xFF0000) >> 16;
            var colorCode = (ColorCodeEnum)(alertCode & 0xFF);

            if (usageCode == 0x81)
            {
                // A color code absent from the map (for example 0x0A) is ignored.
                ColorIdEnum colorId;
                if (!_colorCodeIdMap.TryGetValue(colorCode, out colorId))
                {
                    return;
                }
                alertClass = (int)colorId;
                // Messages other than 0x01 and 0x03 leave the ink set unchanged.
                switch (processMessage)
                {
                    case 0x01:
                        UpdateInk(alertClass, InkLowLevel);
                        break;

                    case 0x03:
                        UpdateInk(alertClass, InkEmptyLevel);
                        break;
                }
            }
            else if (usageCode == 0x84)
            {
                // Any 0x84 alert, whatever its color and message bytes, marks the maintenance tank
                // entry (32767) as low.
                UpdateInk(short.MaxValue, InkLowLevel);
            }
        }

        /// <summary>
        /// Updates the ink level for the given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="level">The level [0..100]</param>
        public void UpdateInk(int id, int level)
        {
            // Levels outside 0..100 are stored as 0, so 150 or -1 reads back the same as an empty
            // ink.
            if (level < 0 || level > 100)
            {
                level = 0;
            }
            // A new id is added first and then overwritten by the next line, so new and existing
            // ids end with the same level.
            if (!_inkSet.ContainsKey(id))
            {
                _inkSet.Add(id, -1);
            }
            _inkSet[id] = level;

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Updates the level of maintenance tank.
        /// </summary>
        /// <param name="level">The level.</param>
        public void UpdateMaintenanceTank(int level)
        {
            UpdateInk(short.MaxValue, level);
        }

        /// <summary>
        /// Returns the dictionary itself rather than a copy, so callers see every later update.
        /// </summary>
        public IDictionary<int, int> InkSet
        {
            get
            {
                return _inkSet;
            }
        }

        private enum ColorCodeEnum
        {
            Unrecognized = 0x00,  // undefined color code
            Yellow = 0x01,       // yellow
            Magenta = 0x02,       // magenta
            Cyan = 0x03,       // cyan
            Black = 0x04,       // black
            Gray = 0x05,       // Gray
            MatteBlack = 0x06,       // matte black
            Red = 0x07,       // red
            Green = 0x08,       // green
            Blue = 0x09,       // blue
            PhotoMagenta = 0x12,       // photo-magenta
            PhotoCyan = 0x13,       // photo-cyan
            PhotoBlack = 0x14,       // photo-black
            PhotoGray = 0x15        // photo-gray
        };

        private enum ColorIdEnum
        {
            PhotoBlack = 1,
            Red = 2,
            Green = 3,
            Blue = 4,
            Cyan = 7,
            Magenta = 8,
            Yellow = 9,
            LightCyan = 12,
            LightMagenta = 13,
            Gray = 15,
            LightGray = 16,
            MatteBlack = 21,
            MaintenanceTank = 32767
        };

        private Dictionary<int, int> _inkSet;
        private static Dictionary<ColorCodeEnum, ColorIdEnum> _colorCodeIdMap;
    };
}
