using System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// A requested image (frame) came from the cache.
    /// </summary>
    public class RequestImageEventArgs : EventArgs
    {
        public RequestImageEventArgs(IFrame image)
        {
            Image = image;
        }

        public IFrame Image { get; private set; }
    }
}
