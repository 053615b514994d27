/*
 * Provides a printer searcher whose two GetPrinters overloads each build an empty TcpIpItem list
 * and return it as an array, not null. Any exception is traced with the type and method name and
 * then rethrown. The file also holds two small holders: search-event arguments carrying a snapshot
 * of a printer list with a completion flag, and a mutable counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace QUARORIO.CP.Printer
{
    public class BonjourPrinterSearcher : IPrinterSearcher
    {
        public BonjourPrinterSearcher()
        {
        }

        public ICommsItem[] GetPrinters()
        {
            ICommsItem[] vPrinterArray = null;
            try
            {
                List<TcpIpItem> vPrinterList = new List<TcpIpItem>();
                vPrinterArray = vPrinterList.ToArray();
            }
            catch (Exception ex)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(),
                    "GetPrinters", ex.Message));
                // A bare throw keeps the original stack trace after the trace entry is written.
                throw;
            }
            return vPrinterArray;
        }

        /// <summary>
        /// iPrinterTypeID is not read, so this returns the same empty array as the parameterless
        /// overload.
        /// </summary>
        public ICommsItem[] GetPrinters(Guid iPrinterTypeID)
        {
            ICommsItem[] vPrinterArray = null;
            try
            {
                List<TcpIpItem> vPrinterList = new List<TcpIpItem>();
                vPrinterArray = vPrinterList.ToArray();
            }
            catch (Exception ex)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(),
                    "GetPrinters", ex.Message));
                throw;
            }
            return vPrinterArray;
        }
    }

    public class PrinterSearchEventArgs
    {
        private System.Collections.ArrayList mPrinterList;
        private bool mIsComplete;

        public System.Collections.ArrayList PrinterList
        {
            get
            {
                return mPrinterList;
            }
        }
        public bool IsComplete
        {
            get
            {
                return mIsComplete;
            }
        }

        /// <summary>
        /// ArrayList.Clone makes a shallow copy, so later adds or removes on the caller's list do
        /// not change PrinterList, but the elements are still shared; a null list throws
        /// NullReferenceException.
        /// </summary>
        public PrinterSearchEventArgs(System.Collections.ArrayList iPrinterList, bool iIsComplete)
        {
            mPrinterList = (System.Collections.ArrayList)iPrinterList.Clone();
            mIsComplete = iIsComplete;
        }
    }

    /// <summary>
    /// A reference type around one int, so holders of the same instance see each other's updates to
    /// Count.
    /// </summary>
    public class SearchCount
    {
        private int lCount;

        public int Count
        {
            get { return lCount; }
            set { lCount = value; }
        }
    }
}
