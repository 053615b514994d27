using System;
using System.Collections.Generic;

using QUARORIO.CPTypes;
using QUARORIO.Caching.Controller.Preview;


namespace QUARORIO.CP.Queue
{
    /// <summary>
    /// Defines an interface that controls from which object should
    /// PrintStatus be published. The object which implements this interface
    /// has to manage the status in such a way that the StatusChangeEvent will
    /// not be called if the new status is the same as the actual one.
    /// </summary>
    public interface IPrintStatusPublisher
    {
        /// <summary>
        /// Set-only: the publisher holds a single handler, and setting it again replaces the
        /// earlier one.
        /// </summary>
        EventHandler<PrintStatusEventArgs> StatusChangeHandler
        {
            set;
        }

        PrintStatus Status
        {
            get;
        }
    }
}
