/*
 * Event data for a change in an export or import job: a message, the task concerned, a progress
 * value and a message type. Message, task and progress can be reassigned after construction. The
 * message type is fixed by the constructor.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("3DE51C9D-D98B-4a8b-96DA-3AA0E3D8AF1A")]
    public class QuarorioExportImportJobChangedEventArgs : EventArgs
    {
        private string _message;
        private int _progress;
        private IExportImportTask _exportImportTask;
        private QuarorioExportImportMessageType _messageType;


        public int Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public QuarorioExportImportMessageType MessageType
        {
            get { return _messageType; }            
        }

        public IExportImportTask ExportImportTask
        {
            get { return _exportImportTask; }
            set { _exportImportTask = value; }
        }

        /// <summary>
        /// Uses QuarorioExportImportMessageType.Regular as the message type. Progress is stored as
        /// given, with no range check.
        /// </summary>
        public QuarorioExportImportJobChangedEventArgs(string messsage, IExportImportTask exportImportTask, int progress)
        {
            _message = messsage;
            _exportImportTask = exportImportTask;
            _progress = progress;
            _messageType = QuarorioExportImportMessageType.Regular;
        }

        public QuarorioExportImportJobChangedEventArgs(string messsage, IExportImportTask exportImportTask, int progress, QuarorioExportImportMessageType messageType)
        {
            _message = messsage;
            _exportImportTask = exportImportTask;
            _progress = progress;
            _messageType = messageType;
        }
    }
}
