/*
 * A COM-visible class with a fixed GUID and no class interface, holding only a delegate type that
 * takes two strings.
 */
using System;
using System.Runtime.InteropServices;

namespace DbUpdatesLib
{
    [Guid("4A6800CA-2973-44A9-84BA-24541A81C080")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class UpdatesEngineComTypes
    {
        public delegate void OnChangeEventHandler(String sender, String args);
    }
}
