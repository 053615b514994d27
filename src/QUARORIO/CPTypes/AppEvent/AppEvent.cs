/*
 * Holds one logged application event: an id, a source, a message and a time, with plain get/set
 * properties and no checks.
 */
using System;

namespace QUARORIO.CPTypes.AppEvent
{
    public class AppEvent
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid _id;
        /// <summary>
        /// Source
        /// </summary>
        string _source;
        /// <summary>
        /// Message
        /// </summary>
        string _message;
        /// <summary>
        /// Time
        /// </summary>
        DateTime _logTime;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// LogTime stays DateTime.MinValue and Id stays Guid.Empty until they are set.
        /// </summary>
        public DateTime LogTime
        {
            get { return _logTime; }
            set { _logTime = value; }
        }
    }
}
