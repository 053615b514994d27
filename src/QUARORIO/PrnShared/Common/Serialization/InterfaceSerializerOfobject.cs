/*
 * Closes the generic InterfaceSerializerFromPrnShared over object as a non-generic serializable
 * type; both constructors only forward to the base.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;

using BTLogging = BasicTools.Logging.Logging;

namespace QUARORIO.PrnShared.Common.Serialization
{
    [Serializable]
    public class InterfaceSerializerOfobject : InterfaceSerializerFromPrnShared<object>
    {
        public InterfaceSerializerOfobject()
        {
        }

        public InterfaceSerializerOfobject(object node)
            : base(node)
        {
        }
    }
}
