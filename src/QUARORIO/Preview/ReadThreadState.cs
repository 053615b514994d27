/*
 * States of the preview drawing thread, numbered 0 to 3 in order: waiting, then init, then quick
 * display, then full display.
 */
using System.Windows.Forms;

using QUARORIO;
using QUARORIO.CP;
using QUARORIO.CPTypes;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Controls;

using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Preview
{
    /// <summary>
    /// state of drawing thread
    /// </summary>
    public enum ReadThreadState
    {
        WAIT = 0,
        INIT = 1,
        QUICKSHOW = 2,
        FULLSHOW = 3
    }
}
