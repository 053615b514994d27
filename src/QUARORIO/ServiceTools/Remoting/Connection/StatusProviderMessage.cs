/*
 * Status pipe request. It holds an action type plus one string whose meaning depends on the
 * action.
 */
using System;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class StatusProviderMessage
    {
        public String Status { get; set; }
        public ServerActionTypes actionType { get; set; }
    }
}
