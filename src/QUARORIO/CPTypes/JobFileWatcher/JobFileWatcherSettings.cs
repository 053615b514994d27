/*
 * Holds the file system watcher's periodic scan interval, in milliseconds, as an editable setting.
 * The setter keeps every stored interval at or above the minimum constant. The field and the
 * constants below back the property, and the default constant serves as both the starting value
 * and the replacement for values that are too small.
 */
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.JobFileWatcher
{
    [Guid("EDFB179E-AB0A-4de3-AE76-D33FB3BD5625")]
    public class JobFileWatcherSettings : IJobFileWatcherSettings
    {
        #region Enum Properties

        [QUARORIODisplay("Periodic scan time in ms", "File System Watcher",
                    "Periodic scan time in ms",
                    Priority = 5,
                    ResourceType = typeof(Resources),
                    DisplayNameSearchValue = "JobFileWatcherPeriodicScanTime",
                    CategoryNameSearchValue = "JobFileWatcherCategory",
                    DisplayDescriptionSearchValue = "JobFileWatcherPeriodicScanTimeDescription",
                    ContainsDefaultValue = true
                    )]
        [QUARORIOEnumGroup(new string[] { "File System Watcher" }, Priority = 8)]
        public int PeriodicScanTimeInMilliSec
        {
            // A new instance returns 500 here before any set, because the field starts at the
            // default.
            get { return _periodicScanTimInMilliSec; }
            // Values below 200 ms fall back to the 500 ms default, not to the minimum. Setting 150
            // gives 500; setting 200 keeps 200.
            set { if (value >= MINVALUE_PERIODICSCANTIME)
                    _periodicScanTimInMilliSec = value;
                    else                
                    _periodicScanTimInMilliSec = DEFAULTVALUE_PERIODICSCANTIME;
            }
        } //in millisecond

        #region Private Fields
      
        /// <summary>
        /// The initializer skips the setter's check, so the starting value is the default constant
        /// itself.
        /// </summary>
        private int _periodicScanTimInMilliSec = DEFAULTVALUE_PERIODICSCANTIME; //in millisecond

        #region constants

        /// <summary>
        /// The setter compares with &gt;=, so this value is the smallest interval it keeps as
        /// given. Raising it raises the cutoff below which values are replaced.
        /// </summary>
        private const int MINVALUE_PERIODICSCANTIME = 200;
        /// <summary>
        /// Changing this constant changes both the initial interval and the value that replaces
        /// rejected ones.
        /// </summary>
        private const int DEFAULTVALUE_PERIODICSCANTIME = 500;

        #endregion

        #endregion
        #endregion
    }

 
}
