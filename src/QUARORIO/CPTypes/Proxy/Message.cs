using System.Reflection;

namespace QUARORIO.CPTypes.Proxy
{
    /*
     * A message object use to invoke methode
     */
    internal struct Message
    {
        public MethodInfo targetMethod;
        public object[] args;
        /// <summary>
        /// A Message is a struct and is copied on assignment, so a result set on a copy is not seen
        /// through the original.
        /// </summary>
        public object result;
    }
}
