/*
 * Declares an internal module contract for reporting and driving a module's loading.
 */
using System;

namespace quarorio.Modules
{
    internal interface IGMGModule
    {
        string ServiceName
        {
            get;
        }

        bool IsLoading
        {
            get;
        }

        bool IsLoaded
        {
            get;
        }

        void WaitUntilLoaded();

        Exception Exception { get; }
        /// <summary>
        /// Returns nothing, so progress shows only through the flags and WaitUntilLoaded.
        /// </summary>
        void LoadAsync();
    }
}
