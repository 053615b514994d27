using System.Windows.Forms;

using QUARORIO;
using QUARORIO.CP;
using QUARORIO.CPTypes;
using QUARORIO.Caching.Controller.Preview;
using BraraNex;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Controls;
using BraraNex.Color;
using BraraNexDAL;
using QUARORIO.Shared.Tools.Export;

using QUARORIO.Caching.Interfaces;
using BraraNex.Interface.Source;
using BraraNex.Color.Converter;
using QUARORIO.Preview.Mixed.Container;
using QUARORIO.Production;

namespace QUARORIO.Preview
{
    /// <summary>
    /// state of drawing thread
    /// </summary>
    public enum ReadThreadState
    {
        /// <summary>
        /// QUICKSHOW draws a fast rough preview first, and FULLSHOW then draws it at full quality.
        /// </summary>
        WAIT = 0,
        INIT = 1,
        QUICKSHOW = 2,
        FULLSHOW = 3
    }
}
