/*
 * Holds one heater's name, target temperature, current temperature and ready flag for status
 * reporting. Fahrenheit readings are converted to Celsius when the object is constructed.
 */
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Epson.SCS
{
    [System.Serializable]
    public class EpStatusItemHeater
    {
        private string _name;
        private int _target;
        private int _current;
        private bool _ready;

        public EpStatusItemHeater()
        {
        }

        public EpStatusItemHeater(string name, int target, int current, bool ready, bool isCentigrade)
        {
            _name = name;
            // Integer math truncates toward zero. For example, 212 gives 180*5/9 = 100, 100 gives
            // 340/9 = 37, and 0 gives -160/9 = -17. The property setters do no conversion.
            _target = isCentigrade ? target : (target - 32) * 5 / 9;
            _current = isCentigrade ? current : (current - 32) * 5 / 9;
            _ready = ready;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public int Current
        {
            get { return _current; }
            set { _current = value; }
        }

        public bool Ready
        {
            get { return _ready; }
            set { _ready = value; }
        }

        /// <summary>
        /// Compares the stored, already converted target with 1, so a Fahrenheit target of 1, which
        /// is stored as -17, does not count as off.
        /// </summary>
        public bool IsOff { get { return _target == 1; } }
    }
}
