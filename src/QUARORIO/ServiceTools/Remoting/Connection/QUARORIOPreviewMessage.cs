/*
 * Preview pipe request that carries only an action tag.
 */
using System;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class QUARORIOPreviewMessage
    {
        public QUARORIOPreviewActions Action { get; set; }
    }
}
