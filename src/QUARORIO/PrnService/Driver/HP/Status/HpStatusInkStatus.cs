/*
 * Turns printer ink data into IInkStatus items and keeps them in two lists, one for cartridges and
 * one for maintenance items, which are refilled separately. InkList reads both lists as one
 * combined snapshot, with cartridges first.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.HP.LFP;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    /// <summary>
    /// HP Status ink item
    /// </summary>
    class HpStatusItemInk : IInkStatus
    {
        private InkColorEnum _color;
        private int _level;
        /// <summary>
        /// Constructor for printers with Alternate Status
        /// </summary>
        /// <param name="color"></param>
        /// <param name="level"></param>
        public HpStatusItemInk(InkColorEnum color, int level)
        {
            _color = color;
            _level = level;
        }

        /// <summary>
        /// Constructor for printers with Open Status
        /// </summary>
        /// <param name="inkName"></param>
        /// <param name="inkColor"></param>
        /// <param name="remaining"></param>
        /// <param name="capacity"></param>
        public HpStatusItemInk(byte inkName, byte inkColor, byte remaining, byte capacity)
        {
            // Maps the byte ink code to a colour; codes without a case here, including any above
            // 20, fall to the default and become None, the same result as code 0.
            switch(inkName)
            {
            case 0x00:
                _color = InkColorEnum.None;
                break;
            case 0x01:
                _color = InkColorEnum.Black;
                break;
            case 3:
                _color = InkColorEnum.LightBlue;
                break;
            case 4:
                _color = InkColorEnum.LightMagenta;
                break;
            case 5:
                _color = InkColorEnum.LightYellow;
                break;
            case 6:
                _color = InkColorEnum.Blue;
                break;
            case 7:
                _color = InkColorEnum.Magenta;
                break;
            case 10:
                _color = InkColorEnum.LightLightBlack;
                break;
            case 11:
                _color = InkColorEnum.LightCyan;
                break;
            case 12:
                _color = InkColorEnum.LightLightCyan;
                break;
            case 13:
                _color = InkColorEnum.LightLightMagenta;
                break;
            case 15:
                _color = InkColorEnum.Lighter;
                break;
            case 16:
                _color = InkColorEnum.LightGray;
                break;
            case 17:
                _color = InkColorEnum.Gray;                
                break;
            case 18:
                _color = InkColorEnum.Chrome;
                break;
            case 19:
                _color = InkColorEnum.Cyan;
                break;
            case 20:
                _color = InkColorEnum.Yellow; 	
                break;
            default:
                _color = InkColorEnum.None;
                break;
            }
            // Level keeps the raw remaining byte, so it lies between 0 and 255 and is not scaled
            // to a percentage.
            _level = remaining;           
        }

        public InkColorEnum Color
        {
            get { return _color; }
        }

        public int Level
        {
            get { return _level; }
        }
    }

    /// <summary>
    /// HP Status ink class
    /// </summary>
    public class HpStatusInkStatus
    {
        /// <summary>
        /// Cartridge and maintenance items are kept apart so one group can be cleared and refilled
        /// while the other keeps its entries.
        /// </summary>
        List<IInkStatus> _inkCartridgeList = new List<IInkStatus>();     
        List<IInkStatus> _maintenanceList = new List<IInkStatus>();

        /// <summary>
        /// Builds a new list on each read: the cartridge items in insertion order, then the
        /// maintenance items. Adding to or removing from the result does not change the stored
        /// lists.
        /// </summary>
        public List<IInkStatus> InkList
        {
            get
            {
                List<IInkStatus> result = new List<IInkStatus>(_inkCartridgeList);
                result.AddRange(_maintenanceList);

                return result;
            }
        }

        public void AddInkItem(IInkStatus item)
        {
            _inkCartridgeList.Add(item);
        }

        public void AddMaintenanceItem(IInkStatus item)
        {
            _maintenanceList.Add(item);
        }


        /// <summary>
        /// Clears only the cartridge items; maintenance items added earlier stay in InkList.
        /// </summary>
        public void ResetInkList()
        {
            _inkCartridgeList.Clear();
        }

        /// <summary>
        /// Clears only the maintenance items and leaves the cartridge list as it is.
        /// </summary>
        public void ResetMaintenanceList()
        {
            _maintenanceList.Clear();
        }
    }
}
