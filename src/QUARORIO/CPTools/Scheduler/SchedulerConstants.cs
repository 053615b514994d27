/*
 * Reduces a bit-flag update action to a single DataBaseUpdateAction, with a full refresh
 * overriding any bits.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTools.Scheduler
{
    [ComVisible(false)]
    public class SchedulerConstants
    {
        #region DataBase

        /// <summary>
        /// These are plain sequential values, not the bit values tested in GetDataBaseUpdateAction.
        /// </summary>
        public enum DataBaseUpdateAction
        {
            No = 0,
            Insert = 1,
            Delete = 2,
            Parameters = 3,
            State = 4,
            Full = 5
        }

        /// <summary>
        /// translate Update value
        /// </summary>
        /// <param name="upAction"></param>
        /// <param name="fullRefresh"></param>
        /// <returns></returns>
        public static DataBaseUpdateAction GetDataBaseUpdateAction(UInt32 upAction,  Boolean fullRefresh)
        {
            if (fullRefresh)
            {
                return DataBaseUpdateAction.Full;
            }
            else
            {
                // Bits are tested in the order 1, 2, 4, 8 and the first set bit wins: an action of
                // 12 gives Parameters, 3 gives Insert, and 0 or only higher bits give No.
                if (1u == (1u & upAction))
                {
                    return DataBaseUpdateAction.Insert;
                }
                else if (2u == (2u & upAction))
                {
                    return DataBaseUpdateAction.Delete;
                }
                else if (4u == (4u & upAction))
                {
                    return DataBaseUpdateAction.Parameters;
                }
                else if (8u == (8u & upAction))
                {
                    return DataBaseUpdateAction.State;
                }
                else
                {
                    return DataBaseUpdateAction.No;
                }
            }

        }

        #endregion
    }
}
