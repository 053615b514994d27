/*
 * Wraps one database connection string into the data-access objects the rest of the system uses,
 * and answers a few lookups on them. The constructor builds a local GUI object, a processing
 * object and a client-server object from the same connection string. DBGUI, DBCommon and Entities
 * are all served by that one local GUI object. GetImageTypes and GetPatterns fetch XML strings
 * from it and turn the leading run of matching child elements into GUIControlingElement arrays. A
 * nested trace listener appends a timestamped thread and stack dump to a log file for one exact
 * trace message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;

using QUARORIO.Db;
using QUARORIO.BasicTypes.Interfaces;

using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.SystemImpl
{
    public class CPSystemDB : ICPDatabase, IHfServiceDatabase
    {
        private readonly ConnectionStringBase _connectionString;
        private readonly DbLocalGUI _dbGui;
        private readonly IDbProcessing _dbProcessing;
        private readonly IDbClientServerActions _dbClientServer;

        public CPSystemDB(ConnectionStringBase connectionString)
        {
            // A null connection string stops construction here, before any of the three access
            // objects is created.
            _connectionString = connectionString ?? throw new ArgumentNullException("connectionString is mandatory");
            _dbGui = new DbLocalGUI(_connectionString);
            _dbProcessing = DbLightExternalPortal.CreateDbLocalProcessing(_connectionString);
            _dbClientServer = DbLightExternalPortal.CreateDbClientServer(_connectionString);
        }

        /// <summary>
        /// Test teardown releases all three access objects, the GUI one only when present, whereas
        /// CleanUp disposes only the client-server object.
        /// </summary>
        public void DisposeForTest()
        {
            _dbGui?.DisposeForTest();
            DbLightExternalPortal.DisposeForTest(_dbClientServer);
            DbLightExternalPortal.DisposeForTest(_dbProcessing);
        }

        /// <summary>
        /// The GUI and processing objects stay usable after this call. A null client-server object
        /// is skipped by the null-conditional call.
        /// </summary>
        public void CleanUp()
        {
            ((IDisposable)_dbClientServer)?.Dispose();
        }

        public IDbMaintenance Maintenance
        {
            get
            {
                // Nothing is cached here: each read asks DbConnectionPoolManager for the
                // maintenance object that belongs to this connection string.
                return DbConnectionPoolManager.GetMaintenance(_connectionString);
            }
        }

        public IDbGUI DBGUI
        {
            // DBGUI, DBCommon and Entities hand out the same DbLocalGUI instance under different
            // interfaces, so state set through one is seen through the others.
            get { return this.LocalDB; }
        }

        public IDbCommon2 DBCommon
        {
            get { return this.LocalDB; }
        }

        public IDbProcessing DBProcessing
        {
            get
            {
                return this.LocalProcessingDB;
            }
        }

        public IDbClientServerActions DBClientServer
        {
            get
            {
                if (this._dbClientServer == null)
                {
                    throw new NullReferenceException();
                }

                return this._dbClientServer;
            }
        }

        public IDBEntities Entities
        {
            get { return this.LocalDB.Entities; }
        }

        /// <summary>
        /// Guid.Empty lists every type from GetAllTypes, and any other id lists only the types tied
        /// to that file pattern. Null means the query returned false, returned an empty string, or
        /// the XML did not parse. Well-formed XML without Type elements gives an empty array
        /// instead.
        /// </summary>
        public GUIControlingElement[] GetImageTypes(Guid filePatternID)
        {
            if (LocalDB == null)
            {
                return null;
            }

            GUIControlingElement[] retArray = null;
            string strResult = "";
            bool retVal = false;

            IDbCommon db = this.LocalDB;

            if (filePatternID == Guid.Empty)
            {
                retVal = db.GetAllTypes(ref strResult);
            }
            else
            {
                retVal = db.GetImageTypesForPattern(filePatternID, ref strResult);
            }
            if (retVal == false || strResult.Length == 0)
            {
                return null;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strResult);
                // The first pass only counts, so the array can be sized exactly. The run starts at
                // the node XmlTool.GetXmlNode returns for "Type" and stops at the first sibling
                // with another name, e.g. a comment node, so Type elements after such a node are
                // left out. For example, three adjacent Type siblings give i = 3.
                XmlNode oTypeNode = XmlTool.GetXmlNode(doc.DocumentElement, "Type");
                int i = 0;
                while (oTypeNode != null && oTypeNode.Name == "Type")
                {
                    i++;
                    oTypeNode = oTypeNode.NextSibling;
                }

                // The walk restarts at the same first node so the fill loop visits exactly the
                // nodes the count loop visited and the index stays inside the array.
                oTypeNode = XmlTool.GetXmlNode(doc.DocumentElement, "Type");
                retArray = new GUIControlingElement[i];
                i = 0;
                while (oTypeNode != null && oTypeNode.Name == "Type")
                {
                    retArray[i] = new GUIControlingElement();
                    // Only XmlException is caught below, so a value XmlConvert.ToGuid cannot parse
                    // ends the call with that exception instead of null.
                    retArray[i].id = System.Xml.XmlConvert.ToGuid(XmlTool.ReadXmlNode(oTypeNode, "ID"));
                    retArray[i].name = XmlTool.ReadXmlNode(oTypeNode, "Name");
                    retArray[i].description = XmlTool.ReadXmlNode(oTypeNode, "Extension");
                    // extraParams keeps the whole Type element as XML, so fields beyond ID, Name
                    // and Extension stay reachable.
                    retArray[i].extraParams = oTypeNode.OuterXml;
                    retArray[i].type = GUIControlingType.imageType;
                    oTypeNode = oTypeNode.NextSibling;
                    i++;
                }
            }
            catch (XmlException)
            {
                return null;
            }

            return retArray;
        }

        /// <summary>
        /// Works the same way as GetImageTypes, but for Pattern elements: Guid.Empty lists all
        /// patterns, and any other id lists only those for that image type. Here the child names
        /// are lower-case id, name and description, and extraParams is left unset.
        /// </summary>
        public GUIControlingElement[] GetPatterns(Guid imageTypeID)
        {
            if (LocalDB == null)
            {
                return null;
            }

            GUIControlingElement[] retArray = null;
            string strResult = "";
            bool retVal = false;

            IDbCommon db = this.LocalDB;

            if (imageTypeID == Guid.Empty)
            {
                retVal = db.GetPatterns(ref strResult);
            }
            else
            {
                retVal = db.GetPatternsForImageType(imageTypeID, ref strResult);
            }

            if (retVal == false || strResult.Length == 0)
            {
                return null;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strResult);
                XmlNode oPatternNode = XmlTool.GetXmlNode(doc.DocumentElement, "Pattern");
                int i = 0;
                while (oPatternNode != null && oPatternNode.Name == "Pattern")
                {
                    i++;
                    oPatternNode = oPatternNode.NextSibling;
                }

                oPatternNode = XmlTool.GetXmlNode(doc.DocumentElement, "Pattern");
                retArray = new GUIControlingElement[i];
                i = 0;
                while (oPatternNode != null && oPatternNode.Name == "Pattern")
                {
                    retArray[i] = new GUIControlingElement();
                    retArray[i].id = System.Xml.XmlConvert.ToGuid(XmlTool.ReadXmlNode(oPatternNode, "id"));
                    retArray[i].name = XmlTool.ReadXmlNode(oPatternNode, "name");
                    retArray[i].description = XmlTool.ReadXmlNode(oPatternNode, "description");
                    retArray[i].type = GUIControlingType.pattern;
                    oPatternNode = oPatternNode.NextSibling;
                    i++;
                }
            }
            catch (XmlException)
            {
                return null;
            }

            return retArray;
        }

        /// <summary>
        /// Reads the "*FileSystem*" entry of the CPPathVariable info. A false result from
        /// ReadDbInfo yields string.Empty, so callers cannot tell a failed read from an empty
        /// stored path.
        /// </summary>
        public string GetInstalationPath()
        {
            if (LocalDB == null)
            {
                return string.Empty;
            }
            else
            {
                string sInstPath = string.Empty;
                if (!LocalDB.ReadDbInfo("CPPathVariable", "*FileSystem*", out sInstPath))
                {
                    return string.Empty;
                }
                else
                {
                    return sInstPath;
                }
            }
        }

        #region private properties

        /// <summary>
        /// Both private getters throw NullReferenceException when their field is null, so the
        /// public accessors fail at the point of use rather than return null.
        /// </summary>
        private IDbProcessing LocalProcessingDB
        {
            get
            {
                if (this._dbProcessing == null)
                {
                    throw new NullReferenceException();
                }

                return this._dbProcessing;
            }
        }

        private DbLocalGUI LocalDB
        {
            get
            {
                if (this._dbGui == null)
                {
                    throw new NullReferenceException();
                }

                return this._dbGui;
            }
        }
        #endregion

        /// <summary>
        /// Write is ignored, and WriteLine acts only on the exact message "dbpreviewtest"; every
        /// other message returns at once.
        /// </summary>
        public class CPSystemDBListener : TraceListener
        {
            private string _logFileName = "log.txt";

            public CPSystemDBListener(string logFile)
            {
                // The given name replaces the "log.txt" default. A relative name resolves against
                // the process's current directory when the writer opens it.
                _logFileName = logFile;
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                if (message != "dbpreviewtest")
                {
                    return;
                }

                // Frame 1 is the immediate caller of this WriteLine, while frames holds the whole
                // stack at this point, this method included.
                StackFrame callerFrame = new StackTrace().GetFrame(1);
                StackFrame[] frames = new StackTrace().GetFrames();
                // The file is opened in append mode and closed after each message, so entries
                // accumulate across runs and the file is not held open between writes.
                using (StreamWriter writer = new StreamWriter(_logFileName, true))
                {
                    writer.Write("The date is: ");
                    writer.WriteLine(DateTime.Now);
                    if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    {
                        writer.WriteLine("thread: " + Thread.CurrentThread.Name);
                    }
                    else
                    {
                        // Unnamed threads are logged as "n.n.", and the managed thread id on the
                        // next line still tells them apart.
                        writer.WriteLine("thread: n.n.");
                    }
                    writer.WriteLine(Thread.CurrentThread.ManagedThreadId.ToString());
                    writer.WriteLine(message);
                    foreach (StackFrame frame in frames)
                    {
                        writer.WriteLine(callerFrame.GetFileName());
                        writer.WriteLine(callerFrame.GetMethod().Name);
                        StackTrace frameTrace = new StackTrace(frame);
                        writer.WriteLine(frameTrace.ToString());
                    }
                }
            }
        }
    }
}
