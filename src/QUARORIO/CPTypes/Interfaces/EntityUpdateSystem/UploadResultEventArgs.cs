/*
 * Maps each GUIControlingType to uploaded Guids. The readonly field holds the caller's dictionary,
 * whose contents can still change.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public class UploadResultEventArgs : EventArgs
    {
        public readonly Dictionary<GUIControlingType, List<Guid>> UploadedContent;

        public UploadResultEventArgs(Dictionary<GUIControlingType, List<Guid>> uploadedContent)
        {
            UploadedContent = uploadedContent;
        }
    }
}
