/*
 * Public-field record of one order file; Copies starts at zero and the Guids at Guid.Empty.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    public class OrderFile
	{
		public Guid Id;
        public String OrderId;
        public String OrderToken;
		public String FilePath;
        public Guid WorkflowId;
        public Guid HotfolderId;
		public int Copies = 0;
	};
}
