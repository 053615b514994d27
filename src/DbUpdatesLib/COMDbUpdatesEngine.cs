/*
 * Turns table change notifications into XML strings and raises them through a COM-visible OnChange
 * event. COM callers register tables by name with LogInForUpdates and LogOutFromUpdates, which
 * parse the name and pick the columns to track before handing off to the base engine. When an
 * observed table changes, OnTableObserverChangedHandler chooses an ID column, whether to drop
 * deletes and which action codes to use, then builds the XML with CreateResultXml. Stop stops the
 * base engine and then detaches and releases every COM sink attached to OnChange.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Text;
using BasicTools.Logging;


namespace DbUpdatesLib
{
    /// <summary>
    /// Dispatcher ActiveX wrapper for accessing the UpdatesEngine class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]    
    [ComSourceInterfaces(typeof(ICOMDbUpdatesEngineEvent))]
    [System.Runtime.InteropServices.Guid("8A59AA5B-C8AB-4713-8E17-A5F3B500B20E")]
    [ComVisible(true)]
    [LogAttribute("ManagedDbUpdates")]
    public class COMDbUpdatesEngine : UpdatesEngineBase, ICOMDbUpdatesEngine 
    {            
        /// <summary>
        /// Required to make objects work b/w COM and managed code.  See the following 
        /// for more info.  http://msdn.microsoft.com/en-us/library/7k6y2h6x.aspx
        /// </summary>
        public COMDbUpdatesEngine() : base()
        {
            // Every instance starts in LogInForSpecificUpdates mode; nothing else in this class
            // changes Mode.
            Mode = EngineMode.LogInForSpecificUpdates;
        }

        /// <summary>
        /// Raised by OnTableObserverChangedHandler with the table name and an XML change list; COM
        /// sinks attach through the ICOMDbUpdatesEngineEvent source interface.
        /// </summary>
        public event UpdatesEngineComTypes.OnChangeEventHandler OnChange;

        public override bool Stop()
        {
            // The base result is not used: this method returns true whenever base.Stop returns
            // without throwing, after every sink has been released.
            base.Stop();

            DisposeEventSinkWrappers(ref this.OnChange);
            return true;
        }

        /// <summary>
        /// ICOMDbUpdatesEngine <see cref="ICOMDbUpdatesEngine.LogInForUpdates"/>.
        /// </summary>
        public bool LogInForUpdates(string tableNameStr)
        {
            // Tables other than Printer and InfoDetails keep this one-element array, whose single
            // entry is the default ColumnName value.
            ColumnName[] columnToTrack = new ColumnName[1];
           
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // TableName member, so a bad string reaches the COM caller as an error rather than a
            // false return.
            TableName tableName = (TableName)Enum.Parse(typeof(TableName), tableNameStr);
            if (tableName == TableName.Printer)
            {
                columnToTrack = new ColumnName[] { ColumnName.Printer };
            }
            else if (tableName == TableName.InfoDetails)
            {
                columnToTrack = new ColumnName[] { ColumnName.ID, ColumnName.Info, ColumnName.DetailsKey };
            }

            return base.LogInForUpdates(tableName, columnToTrack);
        }

        /// <summary>
        /// ICOMDbUpdatesEngine <see cref="ICOMDbUpdatesEngine.LogOutFromUpdates(string)"/>.
        /// </summary>
        public bool LogOutFromUpdates(string tableNameStr)
        {
            TableName tableName = (TableName)Enum.Parse(typeof(TableName), tableNameStr);           
            return base.LogOutFromUpdates(tableName);
        }

        /// <summary>
        /// First detaches every handler, then releases each handler's target with
        /// Marshal.ReleaseComObject. Because the parameter is passed by ref, the event's backing
        /// field itself ends up null. Each target must be a COM object, since ReleaseComObject
        /// throws ArgumentException otherwise.
        /// </summary>
        private void DisposeEventSinkWrappers(ref UpdatesEngineComTypes.OnChangeEventHandler eventSource)
        {
            if (eventSource == null)
            {
                return;
            }

            Delegate[] invocationList = eventSource.GetInvocationList();
            foreach (Delegate invoker in invocationList)
            {
                eventSource = (UpdatesEngineComTypes.OnChangeEventHandler)System.Delegate.Remove(eventSource, (UpdatesEngineComTypes.OnChangeEventHandler)invoker);
            }
            
            foreach (Delegate invoker in invocationList)
            {
                Marshal.ReleaseComObject(invoker.Target);
            }

            invocationList = null;
        }

        /// <summary>
        /// UpdatesEngineBase <see cref="UpdatesEngineBase.OnTableObserverChangedHandler"/>.
        /// </summary>
        protected internal override void OnTableObserverChangedHandler(object sender, WatchResultsChangedEventArgs args)
        {
            // The sender must be a TableObserver<TableEntityBase>; with any other sender the
            // as-cast yields null and reading TableName throws.
            TableName tableName = (sender as TableObserver<TableEntityBase>).TableName;

            // The XML is built only when a sink is attached, but the InfoDetails handling below
            // runs either way.
            if (OnChange != null)
            {
                string resultAsXml = string.Empty;
                // Printer changes take their IDs from the Printer column, drop deletes and use the
                // state-table codes; JobState keeps deletes and uses the state codes; every other
                // table uses the ID column and the plain codes.
                if (tableName == TableName.Printer)
                {
                    resultAsXml = CreateResultXml(args.ChangedResultEntries, ColumnName.Printer, true, true);
                }
                
                else if (tableName == TableName.JobState)
                {
                    resultAsXml = CreateResultXml(args.ChangedResultEntries, ColumnName.ID, false, true);
                }
                else
                {
                    resultAsXml = CreateResultXml(args.ChangedResultEntries, ColumnName.ID, false, false);
                }

                OnChange((sender as TableObserver<TableEntityBase>).TableName.ToString(), resultAsXml);
            }

            if (tableName == TableName.InfoDetails)
            {
                // Runs after subscribers have already been notified of the same change set.
                HandleStartStopInitFromDB(args);
            }            
        }

        /// <summary>
        /// Output shape: an Updates root, a FullRefresh element that is always false, then one
        /// Update per kept entry with ID and Action children. Example: an Insert with
        /// interpretAsStateTable false gives
        /// &lt;Update&gt;&lt;ID&gt;guid&lt;/ID&gt;&lt;Action&gt;1&lt;/Action&gt;&lt;/Update&gt;;
        /// with it true, Action is 9.
        /// </summary>
        private string CreateResultXml(IEnumerable<IChangeResultEntry> changeResults, ColumnName idColumnName, bool skipDeletes, bool interpretAsStateTable)
        {
            StringBuilder resultBuilder = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(resultBuilder);

            writer.WriteStartDocument();

            writer.WriteStartElement("Updates");

            writer.WriteElementString("FullRefresh", "false");

            foreach (IChangeResultEntry entry in changeResults)
            {
                //ignore deletes of printer tables
                if (!skipDeletes || entry.ResultChangeType != RowChageType.Delete)
                    {
                    writer.WriteStartElement("Update");
                        // The chosen ID column must hold a Guid; any other type throws
                        // InvalidCastException at the unboxing cast.
                        string newId = ((Guid)entry.GetResultEntryValue(idColumnName).DataValue).ToString();
                        string action;
                        if (interpretAsStateTable)
                        {
                            action = GetActionFromRowChangeTypeForStateTable(entry.ResultChangeType).ToString();
                        }
                        else
                        {
                            action = GetActionFromRowChangeType(entry.ResultChangeType).ToString();
                        }

                        writer.WriteElementString("ID", newId);
                        writer.WriteElementString("Action", action);                        
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
            // Flush moves the writer's buffered output into the StringBuilder; reading the builder
            // before this could return a cut-off document.
            writer.Flush();

            return resultBuilder.ToString();
        }

        private uint GetActionFromRowChangeType(RowChageType changeType)
        {
            // Insert gives 1, Delete 2 and Update 4; any other change type keeps this starting
            // value.
            uint actionUint = 0x8000FFFF;
            if (changeType == RowChageType.Insert)
            {
                actionUint = 1;
            }
            if (changeType == RowChageType.Update)
            {
                actionUint = 4;
            }
            if (changeType == RowChageType.Delete)
            {
                actionUint = 2;
            }

            return actionUint;
        }

        private uint GetActionFromRowChangeTypeForStateTable(RowChageType changeType)
        {
            // State-table codes are Insert 9, Update 8 and Delete 2, the same Delete code as the
            // plain mapping; other change types keep the starting value.
            uint actionUint = 0x8000FFFF;
            if (changeType == RowChageType.Insert)
            {
                actionUint = 9;
            }
            if (changeType == RowChageType.Update)
            {
                actionUint = 8;
            }
            if (changeType == RowChageType.Delete)
            {
                actionUint = 2;
            }

            return actionUint;
        }
    }
}
