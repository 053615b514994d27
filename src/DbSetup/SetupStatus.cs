/*
 * Collects timestamped log lines and a set of post-setup actions for one setup run, and notifies
 * observers as lines are added or extended. Start clears both queues and opens the run. Between
 * Start and Stop, lines can be added, extended or marked with a nesting level; every method that
 * adds something refuses while not started. NotifyEvent signals that the line list changed, while
 * NotifyInfoChangeEvent streams the raw text pieces, with a newline inserted so an extended line
 * is closed before the next line begins. The collected content can be written out as XML or as
 * plain text.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

namespace DbSetup
{
    public class SetupStatus
    {
        #region enums
        public enum PostAction
        {
            RestartComputer,
        }
        #endregion
        #region fields

        public event StatusChanged NotifyEvent;
        public event StatusChanged NotifyInfoChangeEvent;

        private bool started = false;
        private bool _verboseMode = false;

        private string _currentVersion;
        private string _currentDatabase;
        
        /// <summary>
        /// Holds finished lines with their prefix; the last entry may still grow through
        /// ExtendLastInfo.
        /// </summary>
        private List<string> logQueue = new List<string>();
        private List<PostAction> postActionQueue = new List<PostAction>();
        /// <summary>
        /// Set by ExtendLastInfo so that the next added line first sends a newline to info-change
        /// observers, ending the extended line.
        /// </summary>
        private bool _extendingLastInfo;
        /// <summary>
        /// Nesting marker appended to each prefix: a single space at base level, then one '+' per
        /// level, for example " + " and then " ++ ".
        /// </summary>
        private string _recustionLevel = " ";

        #endregion
        #region properties

        public string CurrentVersion
        { 
            get { return _currentVersion; }
            set { _currentVersion = value; }
        }
        public string CurrentDatabase
        { 
            get { return _currentDatabase; }
            set { _currentDatabase = value; }
        }

        public bool VerboseMode
        {
            get { return _verboseMode; }
            set { _verboseMode = value; }
        }
        #endregion

        #region constructors
        public SetupStatus()
            : base()
        {
        }
        public SetupStatus(bool verboseMode)
            : base()
        {
            this._verboseMode = verboseMode;
        }
        #endregion
        #region public methods
        public bool Start()
        {
            if (started) return false;
            started = true;
            logQueue.Clear();
            postActionQueue.Clear();
            string info;
            // The opening line goes through AddInfoLine, which accepts it only because started was
            // set just before; the time uses the invariant "u" pattern.
            info = String.Format(Properties.Resources.StartSetupProcess, DateTime.Now.ToString("u", DateTimeFormatInfo.InvariantInfo));
            return AddInfoLine(info);
        }
        public bool Stop()
        {
            if (!started) return false;
            string info;
            info = String.Format(Properties.Resources.StopSetupProcess, DateTime.Now.ToString("u", DateTimeFormatInfo.InvariantInfo));
            // The closing line is added before started is cleared, since AddInfoLine rejects lines
            // when not started.
            bool done = AddInfoLine(info);
            started = false;
            return done;
        }

        private string Prefix
        {
            get
            {
                string db = string.Empty;
                if (!string.IsNullOrEmpty(_currentDatabase))
                {
                    db = " | " + _currentDatabase;
                }
                string v = string.Empty;
                if (!string.IsNullOrEmpty(_currentVersion))
                {
                    v = " | " + _currentVersion;
                }
                // With database "Main", version "2.1" and the base level this gives "14:03:05 |
                // Main | 2.1 | "; an empty database or version part is left out.
                return DateTime.Now.ToString("HH:mm:ss") + db + v + " |" + _recustionLevel;
            }   
        }

        /// <summary>
        /// Adds an information line to the logger with the prefix time, database and version.
        /// </summary>
        /// <param name="info">info string that should be appended</param>
        public bool AddInfoLine(string info)
        {
            if (!started) return false;
            if (string.IsNullOrEmpty(info)) return false;
            // Unlike AddInfo, this path takes no lock, notifies NotifyEvent before the info-change
            // observers, and ends the streamed text with a newline.
            info = Prefix + info;
            logQueue.Add(info);
            NotifyObservers();
            if (_extendingLastInfo)
            {
                NotifyInfoChangeObservers(Environment.NewLine);
                _extendingLastInfo = false;
            }
            NotifyInfoChangeObservers(info + Environment.NewLine);
            return true;
        }

        public bool AddInfo(Exception e)
        {
            bool result = false;
            Exception current = e;
            while (current != null)
            {
                if (!string.IsNullOrEmpty(current.Message))
                    result = AddInfo(current.GetType().ToString() + ": " + current.Message + Environment.NewLine);
                current = current.InnerException;
            }
            // Only the outermost exception's stack trace is logged, after the messages.
            this.AddInfo(e.StackTrace + Environment.NewLine);
            return result;
        }

        public bool AddInfo(string info)
        {
            lock (this)
            {
                if (!started) return false;
                if (string.IsNullOrEmpty(info)) return false;
                info = Prefix + info;
                logQueue.Add(info);
                if (_extendingLastInfo)
                {
                    NotifyInfoChangeObservers(Environment.NewLine);
                    _extendingLastInfo = false;
                }
                // The streamed text here has no trailing newline, so info-change observers see it
                // joined to the next streamed piece unless an ExtendLastInfo newline comes between
                // them.
                NotifyInfoChangeObservers(info);
                NotifyObservers();
                return true;
            }
        }
        public bool AddVerbose(string info)
        {
            // With verbose mode off the line is skipped but true is still returned, so callers
            // can't tell it was dropped.
            if (!_verboseMode) return true;
            return AddInfoLine(info);
        }
        public void AddRecursionLevel()
        {
            // A one-character base string is padded first so the Remove below still leaves a space
            // to keep: " " becomes "  ", then " +" + " " gives " + ", and a further call gives "
            // ++ ".
            if (_recustionLevel.Length == 1)
            {
                _recustionLevel = _recustionLevel + " ";
            }
            _recustionLevel = " +" + _recustionLevel.Remove(0, 1);
        }

        public void RemoveRecusionLevel()
        {
            // Must follow a matching AddRecursionLevel: " ++ " becomes " + ", and " + " becomes "
            // ", which is reset to " ". At base level, Remove(0, 2) on the one-character string
            // throws ArgumentOutOfRangeException.
            _recustionLevel = " " + _recustionLevel.Remove(0, 2);
            if (_recustionLevel.Length == 2)
            {
                _recustionLevel = " ";
            }
        }

        /// <summary>
        /// Extends the last information line by an info string
        /// </summary>
        /// <param name="info">info string that should be appended</param>
        public bool ExtendLastInfo(string info)
        {
            if (!started) return false;
            // Empty text counts as success without changing anything, but with no lines yet there
            // is nothing to extend and false is returned.
            if (string.IsNullOrEmpty(info)) return true;
            if (logQueue.Count == 0) return false;
            logQueue[logQueue.Count-1] += info;
            _extendingLastInfo = true;
            NotifyInfoChangeObservers(info);
            NotifyObservers();
            return true;
        }

        public bool ExtentLastServerMessage(string info)
        {
            return true;
        }
        /// <summary>
        /// Adds an important action that should done after the update progress.
        /// </summary>
        /// <param name="action">Addicitonal action</param>
        public bool AddAction(PostAction action)
        {
            if (!started) return false;
            // Each action is kept once; repeated requests for the same action are ignored.
            if (!postActionQueue.Contains(action))
            {
                postActionQueue.Add(action);
            }
            return true;
        }
        public string[] GetInfos()
        {
            // Returns a new array, so callers can't change the queue through it.
            return logQueue.ToArray();
        }
        public PostAction[] GetPostActions()
        {
            return postActionQueue.ToArray();
        }
        public bool FlushToFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            // XmlTextWriter with a null encoding writes UTF-8 and replaces any existing file; the
            // Infos and PostActions sections are left out when empty.
            XmlTextWriter writer = new XmlTextWriter(fileName, null);
            writer.WriteStartDocument();
            writer.WriteStartElement("DbSetupOutput");
            if (logQueue.Count > 0)
            {
                writer.WriteStartElement("Infos");
                foreach (string info in logQueue)
                {
                    writer.WriteElementString("Info", info);
                }
                writer.WriteEndElement();
            }
            if (postActionQueue.Count > 0)
            {
                writer.WriteStartElement("PostActions");
                foreach (PostAction action in postActionQueue)
                {
                    writer.WriteElementString("PostAction", action.ToString());
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return true;
        }

        public string FlushToText()
        {
            StringBuilder b = new StringBuilder();
            foreach (string info in logQueue)
            {
                b.AppendLine(info);
            }
            return b.ToString();
        }
        #endregion
        #region private methodes
        private void NotifyObservers()
        {
            if (NotifyEvent != null)
                NotifyEvent(this);
        }
        private void NotifyInfoChangeObservers(string info)
        {
            if (NotifyInfoChangeEvent != null)
                NotifyInfoChangeEvent(info);
        }
        #endregion
    }
}
