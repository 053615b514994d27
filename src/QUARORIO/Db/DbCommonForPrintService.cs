/*
 * Implements printer lookup, printer and printer-model state storage, printer removal, and job,
 * frame and side-job state changes for the print service, all on one database access factory built
 * from the connection string. Each interface method wraps its work in TransactionRepeater.Run and
 * opens a read-only accessor or a transaction, then hands the accessor to a Do... or ...Intern
 * helper. Most writes commit only when the helper reports success. Job and side-job changes go
 * through pooled state machines that decide which state is really written. A job change can
 * cascade to frames and side jobs, and a side-job change can cascade back to its main job.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Data;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools.Caches;

using QUARORIO.BasicTools;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.Util.Interfaces;

using QUARORIO.Caching.Interfaces;

using QUARORIO.Db.JobTree;

using QUARORIO.Db.StateMachines.Job;
using QUARORIO.Db.PrinterRelated;
using QUARORIO.Db.RipRelated;
using QUARORIO.JobProtocoler;
using QUARORIO.Db.Entities;


using QUARORIO.Db.StateMachines.Frame;

using QUARORIO.JobProtocol;

namespace QUARORIO.Db
{
	/// <summary>
	/// Common class for ImageMaster2005, PrintExecuter...
	/// </summary>
	public class DbCommonForPrintService : IDbCommonForPrintService, IDbInfo
	{
		/// <summary>
		/// Produces the supervisor that DoRemovePrinter asks before deleting; the constructor calls
		/// it exactly once.
		/// </summary>
		public delegate SystemSupervisorLight SupervisorCreateDelegate();

		/// <summary>
		/// A null supervisorCreate falls back to SystemSupervisorLight.Create, but connString is
		/// required. The factory is built first because the unit helper and the job protocoler are
		/// both created from it.
		/// </summary>
		[SuppressMessage("Microsoft.Mtpd.Threading", "CA2000")]
		public DbCommonForPrintService(SupervisorCreateDelegate supervisorCreate, ConnectionStringBase connString)
		{
			if( connString == null )
			{
				throw new ArgumentNullException("connString is mandatory");
			}

			if( supervisorCreate == null )
			{
				supervisorCreate = new SupervisorCreateDelegate(SystemSupervisorLight.Create);
            }

			_factory = new DbAccessFactory(connString);
			_unitHlp = UtilityFactory.GetDbUnit( _factory );
			_systemSupervisor = supervisorCreate();
			_pathTranslator = UtilityFactory.GetPathTranslator(connString);
			_jobProtocoler = JobProtocolerFactory.GetJobProtocoler( _factory );
		}
		/// <summary>
		/// The body is empty, so calling it releases nothing and leaves the pooled state machines
		/// as they are.
		/// </summary>
		public void DisposeForTest()
		{
		}

		/// <summary>
		/// The lambda opens its own read-only accessor each time the repeater invokes it, so an
		/// attempt never reuses an accessor from an earlier one; the using block disposes it before
		/// the result reaches the repeater.
		/// </summary>
		bool IDbCommonForPrintService.GetPrinter(Guid printerID, ref string printerXML )
		{
			return TransactionRepeater.Run( false,
				ref printerXML,
				( ref string localPrinterXML ) =>
				{
					using( var accessor = _factory.BeginReadOnlyAccess() )
					{
						return DoGetPrinter( accessor, printerID, ref localPrinterXML );
					}
				} );
		}

		/// <summary>
		/// Same shape as GetPrinter; it only differs in that DoGetAllPrinters passes Guid.Empty for
		/// the printer id.
		/// </summary>
		bool IDbCommonForPrintService.GetAllPrinters( ref string printerXML )
		{
			return TransactionRepeater.Run( false,
				ref printerXML,
				( ref string localPrinterXML ) =>
				{
					using( var accessor = _factory.BeginReadOnlyAccess() )
					{
						return DoGetAllPrinters( accessor, ref localPrinterXML );
					}
				} );
		}

		/// <summary>
		/// Not wrapped in TransactionRepeater here; a new DbPrinterStatus is built per call and
		/// handles its own access.
		/// </summary>
		bool IDbCommonForPrintService.GetAllPrintersStatus( Guid printerTypeID, ref string statusesXML )
		{
			return new DbPrinterStatus( _factory ).GetXml( printerTypeID, ref statusesXML );
		}

		/// <summary>
		/// When DoSetOutputStatus returns false, the transaction is disposed without Commit, so a
		/// partial upsert is not kept.
		/// </summary>
		bool IDbCommonForPrintService.SetOutputStatus( Guid outputID, int outputStatus, string outputMessage )
		{
			return TransactionRepeater.Run( false,
				() =>
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						if( !DoSetOutputStatus( accessor, outputID, outputStatus, outputMessage ) )
							return false;

						accessor.Commit();
					}

					return true;
				} );
		}

		/// <summary>
		/// Commit happens only after DoRemovePrinter returns true; its early refusals leave the
		/// transaction uncommitted.
		/// </summary>
		bool IDbCommonForPrintService.RemovePrinter( Guid printerID )
		{
			return TransactionRepeater.Run( false,
				() =>
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						if( !DoRemovePrinter( accessor, printerID ) )
							return false;

						accessor.Commit();
					}

					return true;
				} );
		}

		/// <summary>
		/// Read-only; the out value is null when no state row exists or the stored column is DB
		/// null.
		/// </summary>
		bool IDbCommonForPrintService.GetPrinterModelPersistentState( Guid printerTypeID, out string stateXML )
		{
			return TransactionRepeater.Run( false,
				out stateXML,
				( out string localStateXML ) =>
				{
					using( var accessor = _factory.BeginReadOnlyAccess() )
					{
						return DoGetPrinterModelPersistentState( accessor, printerTypeID, out localStateXML );
					}
				} );
		}

		/// <summary>
		/// DoSetPrinterModelPersistentState updates or inserts, so this works for a printer type
		/// that has no row yet.
		/// </summary>
		bool IDbCommonForPrintService.SetPrinterModelPersistentState( Guid printerTypeID, string stateXML )
		{
			return TransactionRepeater.Run( false,
				() =>
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						if( !DoSetPrinterModelPersistentState( accessor, printerTypeID, stateXML ) )
							return false;

						accessor.Commit();

						return true;
					}
				} );
		}

		/// <summary>
		/// Reads PrinterServiceData from the printer's PrintStatus row; a printer without such a
		/// row yields null and still returns the Select result.
		/// </summary>
		bool IDbCommonForPrintService.GetInstalledPrinterPersistentState( Guid printerID, out string stateXML )
		{
			return TransactionRepeater.Run( false,
				out stateXML,
				( out string localStateXML ) =>
				{
					using( var accessor = _factory.BeginReadOnlyAccess() )
					{
						return DoGetInstalledPrinterPersistentState( accessor, printerID, out localStateXML );
					}
				} );
		}

		/// <summary>
		/// Unlike the model variant this only updates, so it returns false when the printer has no
		/// PrintStatus row.
		/// </summary>
		bool IDbCommonForPrintService.SetInstalledPrinterPersistentState( Guid printerID, string stateXML )
		{
			return TransactionRepeater.Run( false,
				() =>
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						if( !DoSetInstalledPrinterPersistentState( accessor, printerID, stateXML ) )
							return false;

						accessor.Commit();

						return true;
					}
				} );
		}

		/// <summary>
		/// Moves every job that GetUnexpectedEndedJobsFromPrinter reports for this printer to
		/// Error, with a localized message. A null list returns true without committing. Exceptions
		/// that are not IRetryableException are logged and turn into false. Retryable ones leave
		/// the lambda, so TransactionRepeater.Run sees them.
		/// </summary>
		bool IDbCommonForPrintService.FinishAllJobsWithError( Guid printerID )
		{
			return TransactionRepeater.Run( false, () =>
			{
				try
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						List<Guid> unsuccessJobIds = JobDbUtil.GetUnexpectedEndedJobsFromPrinter( accessor, printerID );
						if( unsuccessJobIds != null )
						{
							foreach( Guid id in unsuccessJobIds )
							{
								// The SetJobState result is ignored, so a job the state machine
								// refuses does not stop the loop or the commit.
								this.SetJobState( accessor, id, (int)PrintStatus.Error, Resources.ErrMsg_Unexpected_End_Of_Job );
							}
							accessor.Commit();
						}
					}
					return true;
				}
				catch( Exception e ) when ( !( e is IRetryableException ) )
				{
					Logging.LogException( e );
					return false;
				}
			} );
		}


		/// <summary>
		/// Each IDbInfo member builds a fresh transacted DbInfo helper from the factory and
		/// forwards to it; no helper is kept between calls.
		/// </summary>
		bool IDbInfo.ReadDbInfo( string id, string key, out string value )
		{
			return UtilityFactory.GetDbInfoTransacted( _factory ).ReadDbInfo( id, key, out value );
		}

		bool IDbInfo.ReadAllDetails( string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids )
		{
			return UtilityFactory.GetDbInfoTransacted( _factory ).ReadAllDetails( key, out details, out ids );
		}

		bool IDbInfo.ReadAllTitles( out List<string> titles )
		{
			return UtilityFactory.GetDbInfoTransacted( _factory ).ReadAllTitles( out titles );
		}

		bool IDbInfo.FindDbInfo( string id, string valueToFind, out string key, out string value )
		{
			return UtilityFactory.GetDbInfoTransacted( _factory ).FindDbInfo( id, valueToFind, out key, out value );
		}

		bool IDbInfo.WriteDbInfo( string id, string key, string value )
		{
			return UtilityFactory.GetDbInfoTransacted( _factory ).WriteDbInfo( id, key, value );
		}


		/// <summary>
		/// Only the printer id filter is set; the other Guid and string filters are left empty.
		/// Only the Succeeded flag of the result is returned.
		/// </summary>
		protected bool DoGetPrinter(IDbReadonly selector, Guid printerID, ref string printerXML)
		{
			return
				PrinterDbUtilLight.GetPrinterXml(	selector,
													_unitHlp,
													printerID,
													Guid.Empty,
													Guid.Empty,
													Guid.Empty,
													string.Empty,
													string.Empty,
													ref printerXML,
													true).Succeeded;
		}

		protected bool DoGetAllPrinters(IDbReadonly selector, ref string printerXML)
		{
			return
				PrinterDbUtilLight.GetPrinterXml(	selector,
													_unitHlp,
													Guid.Empty,
													Guid.Empty,
													Guid.Empty,
													Guid.Empty,
													string.Empty,
													string.Empty,
													ref printerXML,
													true).Succeeded;
		}

		/// <summary>
		/// Negative statuses are rejected before any database access. Setting Deleted is refused
		/// while any workflow has in-use printer settings for this output or any job still uses it.
		/// The status row is then written as an update, falling back to an insert.
		/// </summary>
		protected bool DoSetOutputStatus(IDbModify accessor, Guid outputID, int outputStatus, string outputMessage)
		{
			if (outputStatus < 0)
				return false;

			// Remove invalid printer status but not error!
			if (outputStatus == (int)QUARORIO.BasicTypes.States.QueueStatus.Deleted)
			{
				// A null list means no workflow rows at all, so only the job check below can block
				// the deletion.
				var workflows = DoGetWorkflowDefsOptimized( accessor );
				if( workflows != null && workflows.Exists(
					( WorkflowLight wf ) =>
					{
						return wf.WorkflowPrinterSettingsLight.Exists( ( WorkflowPrinterSettingsLight wfs ) => { return wfs.PrinterID == outputID && wfs.InUse; } );
					} ) )
				{
					// can not remove invalid printer - it is used
					return false;
				}
				if (JobDbUtilLight.IsPrinterUsed(accessor, outputID))
				{
					// can not remove invalid printer - it is used
					return false;
				}
			}


			var updateStatement = ExtraDAL.PrinterStatusDataAccessLayer.GetUpdateStatement(accessor.Adaption, outputID, outputStatus, outputMessage);
			int retVal = accessor.Update( updateStatement );
			// Zero affected rows means the output has no status row yet, so one is inserted.
			if (retVal == 0)
			{
				var insertStatement = ExtraDAL.PrinterStatusDataAccessLayer.GetInsertStatement(accessor.Adaption, outputID, outputStatus, outputMessage);
				if( accessor.Insert(insertStatement) < 0 )
					return false;
			}

			// Update 1 row gives true. Update 0 rows with a successful insert also gives true,
			// because retVal stays 0. An update returning -1 skips the insert and gives false.
			return retVal >= 0;
		}

		/// <summary>
		/// Removal happens in stages. The supervisor may veto it. Next, the printer's status must
		/// exist and equal Deleted, and no Job row may reference the printer. Only then are
		/// calibrations, status, paper entries and the printer row deleted. A status other than
		/// Deleted returns true without deleting anything.
		/// </summary>
		protected bool DoRemovePrinter(IDbModify accessor, Guid printerID)
		{
			if( !_systemSupervisor.AllowToRemove(accessor, "Printer", printerID).Succeeded )
			{
				return false;
			}
			QUARORIOTable table = new QUARORIOTable("PrintStatus");
			table.AddGuidCondition(	"Printer",
									printerID,
									Comparasion.equal,
									true);
			table.AddNumericColumn("Status");

			var result =  accessor.Select(table);

			if( result == null)
				return false;

			if( result.Tables.Count != 1 )
				return false;

			if (result.Tables[0].Rows.Count < 1 )
				return false;

			// FieldCast.Item1 converts the provider-specific column value to int before comparing
			// with the Deleted queue status.
			if( accessor.Adaption.FieldCast.Item1.Cast<int> (result.Tables[0].Rows[0]["Status"]) != (int)QUARORIO.BasicTypes.States.QueueStatus.Deleted )
			{
				return true;
			}

			QUARORIOTable check = new QUARORIOTable("Job");
			check.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
			check.AddStringColumn("ID");
			result = accessor.Select(check);
			// Any job row still pointing at the printer blocks removal; Tables[0] is taken as
			// present once the result is non-null.
			if( result == null || result.Tables[0].Rows.Count != 0)
			{
				return false;
			}

			// Called before the first delete, so the access is recorded even if a later delete
			// fails.
			PrinterTableInsertUpdateLogger.LogAccess();

			// delete printer calibrations
			QUARORIOTable printerCaliTable = new QUARORIOTable( "PrinterCali" );
			printerCaliTable.AddGuidCondition( "Printer", printerID, Comparasion.equal, true );

			// A failed calibration delete aborts with false, so the caller does not commit.
			if( accessor.Delete( printerCaliTable ) < 0 )
			{
				return false;
			}

			//try to remove the status if any
			QUARORIOTable statusTable = new QUARORIOTable("PrintStatus");
			statusTable.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
			// A failed status delete is only logged and removal continues.
			if( accessor.Delete(statusTable) < 0 )
			{
				Logging.Log(GetType().ToString() + ": " + "DoRemovePrinter" + ": " + "Delete failed.");
			}

			// delete PrinterPaper table
			DbPrinterPaper.RemoveForPrinter( accessor, printerID );


			//try to remove the printer
			QUARORIOTable printerTable = new QUARORIOTable("Printer");
			printerTable.AddGuidCondition("ID", printerID, Comparasion.equal, true);
			// As with the status delete, a failure is logged and the method still returns true.
			if (accessor.Delete(printerTable) < 0)
			{
				Logging.Log(GetType().ToString() + ": " + "DoRemovePrinter" + ": " + "Delete failed.");
			}
			return true;

		}


		/// <summary>
		/// Loads only the WorkflowXml column of every Workflow row and parses each document into a
		/// WorkflowLight. It fills the id, the name, the proof standard id and one settings entry
		/// per printer block. It returns null when no row exists. Malformed Guid or boolean text
		/// makes XmlConvert throw FormatException, and nothing here catches it.
		/// </summary>
		protected List<WorkflowLight> DoGetWorkflowDefsOptimized( IDbReadonly selector )
		{
			QUARORIOTable workflowTable = new QUARORIOTable( "Workflow" );
			workflowTable.AddStringColumn( "WorkflowXml" );

			DataSet resultSet = selector.Select( workflowTable );
			if( resultSet == null || resultSet.Tables[0].Rows.Count == 0 )
			{
				return null;
			}

			IDbField2Model fieldcast = selector.Adaption.FieldCast.Item1;

			var retVal = new List<WorkflowLight>();
			foreach( DataRow dr in resultSet.Tables[0].Rows )
			{
				XmlDocument localXmlDoc = new XmlDocument();
				localXmlDoc.LoadXml( fieldcast.Cast<string>( dr["WorkflowXml"] ) );
				XmlElement rootNode = localXmlDoc.DocumentElement;

				WorkflowLight workflow = new WorkflowLight();
				string workFlowIDAsString = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( rootNode, "ID" );
				workflow.ID = XmlConvert.ToGuid( workFlowIDAsString );
				workflow.Name = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( rootNode, "Name" );

				string proofStandardRef = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( rootNode, "ColorManagement|ProofStandardID" );
				workflow.ProofStandardID = XmlConvert.ToGuid( proofStandardRef );

				// The XPath starts with '/', so it is evaluated from the document root, not from
				// rootNode. Only settings under a WorkflowDef root element are found.
				foreach( XmlNode node in rootNode.SelectNodes( "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings" ) )
				{
					WorkflowPrinterSettingsLight settings = new WorkflowPrinterSettingsLight();

					string printerIDAsString = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( node, "Printer" );
					string inUseAsString = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( node, "WFPrinterProperties|InUse" );
					string standardVersion = QUARORIO.Tools.XML.XmlTool.ReadXmlNode( node,
																				"WFPrinterProperties|ColorProcessStandard|StandardVersion" );

					settings.StandardVersion = standardVersion;
					settings.PrinterID = XmlConvert.ToGuid( printerIDAsString );
					// XmlConvert.ToBoolean accepts only "true", "false", "1" and "0", after
					// trimming.
					settings.InUse = XmlConvert.ToBoolean( inUseAsString );

					workflow.WorkflowPrinterSettingsLight.Add( settings );
				}

				retVal.Add( workflow );
			}

			return retVal;
		}


		private bool DoGetPrinterModelPersistentState( IDbReadonly selector, Guid printerTypeID, out string stateXML )
		{
			QUARORIOTable table = new QUARORIOTable( "PrinterModelStatus" );
			table.AddGuidCondition( "PrinterType", printerTypeID, Comparasion.equal, true );

			table.AddStringColumn( "PrinterServiceData" );

			stateXML = null; //expected default state is "no state available" (null)
			// A lambda cannot capture an out parameter, so the reader writes into this local,
			// which is copied to stateXML after Select.
			string localStateXML = null;

			bool retVal = selector.Select( table,
										   ( source ) =>
										   {
											   int ordinal = source.GetOrdinal( "PrinterServiceData" );

											   // Only the first row is read; further rows for the
											   // same printer type are ignored.
											   if( source.Read() && !source.IsDBNull( ordinal ) )
											   {
												   localStateXML = source.GetString( ordinal );
											   }

											   return true;
										   } );


			stateXML = localStateXML;
			// This reports the Select outcome, not whether a state was found; true with a null
			// stateXML means no stored state.
			return retVal;
		}

		private bool DoSetPrinterModelPersistentState( IDbModify accessor, Guid printerTypeID, string stateXML )
		{
			QUARORIOTable table = new QUARORIOTable( "PrinterModelStatus" );

			table.AddGuidCondition( "PrinterType", printerTypeID, Comparasion.equal, true );
			table.AddStringColumn( "PrinterServiceData", stateXML );

			// Any positive row count counts as success; zero rows means the printer type has no
			// record yet.
			bool retVal = ( accessor.Update( table ) > 0 );

			if( !retVal )
			{
				//The entry PrinterType in table PrinterModelStatus did not yet exists: we have to INSERT a record containing the state - and a new Guid.
				table.AddStringColumn( "ID", Guid.NewGuid() );

				// The ID column is added to the same table object after the failed update, so the
				// insert carries the condition's printer type, the state and a new id.
				retVal = ( accessor.Insert( table ) > 0 );
			}

			return retVal;
		}

		private bool DoGetInstalledPrinterPersistentState( IDbReadonly selector,
														   Guid printerID,
														   out string stateXML )
		{
			QUARORIOTable table = new QUARORIOTable( "PrintStatus" );
			table.AddGuidCondition( "Printer", printerID, Comparasion.equal, true );

			table.AddStringColumn( "PrinterServiceData" );

			// Same reader pattern as the model variant, applied to the printer's PrintStatus row.
			stateXML = null; //expected default state is "no state available" (null)
			string localStateXML = null;

			bool retVal = selector.Select( table,
										   ( source ) =>
										   {
											   int ordinal = source.GetOrdinal( "PrinterServiceData" );

											   if( source.Read() && !source.IsDBNull( ordinal ) )
											   {
												   localStateXML = source.GetString( ordinal );
											   }

											   return true;
										   } );

			stateXML = localStateXML;
			return retVal;
		}

		private bool DoSetInstalledPrinterPersistentState( IDbModify accessor, Guid printerID, string stateXML )
		{
			QUARORIOTable table = new QUARORIOTable( "PrintStatus" );

			table.AddGuidCondition( "Printer", printerID, Comparasion.equal, true );
			table.AddStringColumn( "PrinterServiceData", stateXML );

			// No insert fallback: the row is expected to have been created by DoSetOutputStatus.
			return ( accessor.Update( table ) > 0 );
		}


		/// <summary>
		/// The six public wrappers all run dependencies and discard lastUpdateId. They differ only
		/// in the hold flag, in the user-action use case (-1 when none is given) and in whether a
		/// job protocol entry is written.
		/// </summary>
		public bool SetJobState( IDbModify accessor, Guid jobID, int jobState, string stateMessage )
		{
			long lastUpdateId = -1;
			return SetJobStateIntern( accessor, jobID, jobState, -1, null, stateMessage, true, ref lastUpdateId, true );
		}

		public bool SetJobStateWithoutProtocol( IDbModify accessor, Guid jobID, int jobState, string stateMessage)
		{
			long lastUpdateId = -1;
			return SetJobStateIntern(accessor, jobID, jobState, -1, null, stateMessage, true, ref lastUpdateId, false);
		}

		public bool SetJobStateWithPutOnHold(	IDbModify accessor, Guid jobID, int jobState,
												bool putOnHold, string stateMessage )
		{
			long lastUpdateId = -1;
			return SetJobStateIntern(accessor, jobID, jobState, -1, putOnHold, stateMessage, true, ref lastUpdateId, true);
		}

		/// <summary>
		/// Takes a nullable hold flag, so null leaves the hold mode as the state machine and the
		/// stored job decide.
		/// </summary>
		public bool SetJobStateWithPutOnHoldWithoutProtocol(IDbModify accessor, Guid jobID, int jobState,
												bool? putOnHold, string stateMessage)
		{
			long lastUpdateId = -1;
			return SetJobStateIntern(accessor, jobID, jobState, -1, putOnHold, stateMessage, true, ref lastUpdateId, false);
		}

		public bool SetJobStateWithUserAction(	IDbModify accessor, Guid jobID, int jobState,
												int waitForUserActionUseCase, string stateMessage )
		{
			long lastUpdateId = -1;
			return SetJobStateIntern(accessor, jobID, jobState, waitForUserActionUseCase, null, stateMessage, true, ref lastUpdateId, true);
		}

		public bool SetJobStateWithUserActionWithoutProtocol(IDbModify accessor, Guid jobID, int jobState,
												int waitForUserActionUseCase, string stateMessage)
		{
			long lastUpdateId = -1;
			return SetJobStateIntern(accessor, jobID, jobState, waitForUserActionUseCase, null, stateMessage, true, ref lastUpdateId, false);
		}


		/// <summary>
		/// Static, so all instances share the pool. Each machine is initialised once when the pool
		/// creates it and is reused across calls.
		/// </summary>
		private static readonly ObjectPool2<JobStateMachine> s_jobStateMachines =
			new ObjectPool2<JobStateMachine>(
				() => { var retVal = new JobStateMachine( JobDbUtil.IsReadyAvailable ); retVal.Init(); return retVal; } );

		/// <summary>
		/// Drops the pooled job state machines; the next state change gets a freshly initialised one.
		/// </summary>
		public static void ResetJobStateMachines()
		{
			s_jobStateMachines.Dispose();
		}

		/// <summary>
		/// Checks that the requested state is defined, reads the job's current state and lets a
		/// pooled state machine compute the state actually allowed. The special Stopped-to-Waiting
		/// case only changes the hold flag. Otherwise it writes the protocol and the state,
		/// releases the RIP registration for final or restarting states, and cascades to frames and
		/// side jobs when executeDependencies is true.
		/// </summary>
		private bool SetJobStateIntern( IDbModify accessor, Guid jobID, int jobState, int waitForUserActionUseCase,
										bool? putJobOnHold, string stateMessage,
										bool executeDependencies, ref long lastUpdateId, bool writeProtocol )
		{
			// Rejects unknown numeric values before the pool or the database is touched.
			if( !Enum.IsDefined( typeof( PrintStatus ), jobState ) )
				return false;

			bool retVal = true;

			using( ObjectPool2<JobStateMachine>.IHolder jobStateMachine = s_jobStateMachines.Alloc() )
			{
				PrintStatus newer = (PrintStatus)jobState;

				//we want to remember if the job was known...
				JobState localCurrentJobState = JobDbUtil.ReadJobState( accessor, jobID );
				// A job with no stored state is treated as Unknown, so the machine evaluates a
				// transition from Unknown.
				if( null == localCurrentJobState )
				{
					localCurrentJobState = new JobState();
					localCurrentJobState.JobID = jobID;
					localCurrentJobState.State = PrintStatus.Unknown;
				}

				JobState currentJobState = localCurrentJobState;

				jobStateMachine.Instance.SetState( accessor, newer, jobID, currentJobState ); //identifies next-state
				PrintStatus state = jobStateMachine.Instance.GetState();
				
				//Even if the SetState-call above is a success, these checks are essential to guard that the new state still is permitted.
				//Although the statemachine permits some state transitions it's always possible that some system-routine-races-condition
				//might occur between setting the STATE in the StateMachine and in the End reading it again.
				//As a consequent approach we use only the read state onward (and not newer-state since this is unproofed)...

				if( newer == PrintStatus.Stopped && state == PrintStatus.Waiting )
				{
					//since this trans already is guarded it is known that the putOnHold is not satisfied with filter
					if( putJobOnHold != null && jobStateMachine.Instance.PutOnHold != putJobOnHold.Value )
					{
						// Only the hold flag is persisted here, together with the machine's state;
						// no protocol entry is written and no dependencies run.
						var holdResult = JobDbUtil.WriteJobState( accessor,
																  currentJobState,
																  state,
																  waitForUserActionUseCase,
																  putJobOnHold,
																  stateMessage,
																  ref lastUpdateId );

						if( !holdResult.Succeeded )
						{
							retVal = false;
						}
					}
					else
					{
						// When no hold flag is given, or it already matches the machine's value,
						// nothing changes and the call reports failure.
						retVal = false;
					}

					return retVal;
				} //onhold-changed-clause
				else if( state == PrintStatus.Processing )
				{
					//this call exists solely to reset the hold-mode (after onhold where ignored)
					//i.e. because a job was canceled or stopped and we must restart processing it again!
					putJobOnHold = false;
				}

				try
				{
					// The protocol records the requested state, not the machine's result, and a
					// protocol failure is only logged without affecting retVal.
					if( writeProtocol )
					{
						var myResult = JobProtocolerDBUtil.WriteJobProtocol( accessor,
																			 _jobProtocoler,
																			 jobID,
																			 newer,
																			 stateMessage );
						Logging.LogIf( !myResult.Succeeded, myResult );
					}


					var result = JobDbUtil.WriteJobState( accessor,
														  currentJobState,
														  state,
														  waitForUserActionUseCase,
														  putJobOnHold,
														  stateMessage,
														  ref lastUpdateId );

					if( !result.Succeeded )
					{
						retVal = false;
					}

					// These states end or restart RIP work for the job, so its RIP instance
					// registration is dropped.
					if( state == PrintStatus.Completed || state == PrintStatus.Unknown || state == PrintStatus.Stopped
						|| state == PrintStatus.Processing || state == PrintStatus.Error )
					{
						RipLoadBalancer.UnregisterJobFromRipInstance( accessor, jobID );
					}

					Logging.LogIf( !result.Succeeded, result );

					// Callers cascading from a frame or side-job change pass false here. Without
					// that, the job and side-job paths would keep calling each other.
					if( !executeDependencies )
					{
						return retVal;
					}


					FrameState newFrameState = default( FrameState );

					if( jobStateMachine.Instance.GetNewFrameState( ref newFrameState ) )
					{
						// A failed frame update returns false at once and skips the side-job
						// cascade.
						if( !SetFrameStateInternForJob( accessor, jobID, newFrameState ) )
							return false;
					}

					SideJobStatus newSideJobState = default( SideJobStatus );
					if( jobStateMachine.Instance.GetNewSideJobState( ref newSideJobState ) )
					{
						List<Guid> sideJobIds;
						SideJobDbUtil.GetMainJobSideJobIDs( accessor, jobID, out sideJobIds );
						foreach( Guid sideJobID in sideJobIds )
						{
							// Side jobs are updated without running their own dependencies, and
							// each result is ignored.
							SetSideJobStateIntern( accessor, sideJobID, jobID, (int)newSideJobState, false );
						}
					}
				}
				catch( Exception ex ) when ( !( ex is IRetryableException ) )
				{
					// Non-retryable failures roll into false; retryable exceptions propagate so
					// the surrounding TransactionRepeater can retry.
					Logging.Log( ex, "Catched and considered as operation failure." );
					retVal = false;
				}
			}

			return retVal;
		}

		[SuppressMessage( "Microsoft.Quality", "CA1502:AvoidExcessiveComplexity", Justification = "?")]
		protected bool DoSetPrintStatusIntern( IDbModify accessor, Guid collectionID, int printStatus, string printMessage )
		{
			// Goes through the no-protocol path, so print status changes set this way leave no
			// protocol entry.
			return SetJobStateWithoutProtocol( accessor, collectionID, printStatus, printMessage );
		}


		/// <summary>
		/// Runs in up to three transactions. The first writes the frame and derives a job state.
		/// Then a protocol entry is written. Last, the job state is written with dependencies and
		/// protocol both off, so frames are not re-cascaded and the protocol is not written twice.
		/// A failure in a later transaction does not undo the committed frame change.
		/// </summary>
		public bool SetFrameState( Guid frameID, int frameState, string stateMessage )
		{
			if( !Enum.IsDefined( typeof( FrameState ), frameState ) )
			{
				return false;
			}

			// -1 means no job state follows from the frame change, matching what
			// SetFrameStateInternWithDependency reports.
			int newPrintState = -1;
			Guid jobId = Guid.Empty;

			bool retVal = TransactionRepeater.Run( false,
				() =>
				{
					using( IDbCommitableModify accessor = _factory.BeginTransaction() )
					{
						if( !SetFrameStateInternWithDependency( accessor, frameID, (FrameState)frameState, out jobId, out newPrintState ) )
							return false;

						accessor.Commit();
					}

					return true;
				} );

			if (retVal == false) 
			{
				return retVal;
			}

			if( jobId != Guid.Empty && newPrintState != -1)
			{
				// The protocol result is ignored; the job state is written regardless.
				WriteJobProtocol(jobId, (PrintStatus)newPrintState, stateMessage);
				retVal = TransactionRepeater.Run( false,
					() =>
					{
						using( IDbCommitableModify accessor = _factory.BeginTransaction() )
						{
							long lastUpdateId = -1;
							if( !SetJobStateIntern(accessor, jobId, newPrintState, -1, null, 
													stateMessage, false, ref lastUpdateId, false) )
								return false;

							accessor.Commit();
						}

						return true;
					} );
			}

			return retVal;
		}

		/// <summary>
		/// Returns true without touching the database when protocols are disabled. It commits even
		/// when writing the entry fails, and returns that result.
		/// </summary>
		public bool WriteJobProtocol(Guid jobID, PrintStatus printState, string printMessage)
		{
			//check if protocol can and must be written!
			if (_jobProtocoler.IsJobProtocolDisabled())
			{
				return true;
			}

			return TransactionRepeater.Run( false,
				() =>
				{
					using( var accessor = _factory.BeginTransaction() )
					{
						var result = JobProtocolerDBUtil.WriteJobProtocol( accessor, _jobProtocoler, jobID, printState, printMessage );
						accessor.Commit();

						Logging.LogIf( !result.Succeeded, result );

						return result.Succeeded;
					}
				} );
		}



		/// <summary>
		/// The frame is written only when the transition check passes. A failed check still returns
		/// true, and the caller still uses jobId and newPrintState.
		/// </summary>
		private bool SetFrameStateInternWithDependency( IDbModify accessor, Guid frameId,
														FrameState frameState, out Guid jobId, out int newPrintState )
		{
			try
			{
				PrintStatus? newerJobState;
				bool retVal = FrameDbUtil.CheckStateTransitionForFrame( accessor, frameId, frameState, out jobId,
																		out newerJobState );

				// For example, a check that yields no job state gives -1, so SetFrameState skips
				// the job update.
				newPrintState = newerJobState.HasValue ? (int)newerJobState.Value : -1;

				if( retVal && !FrameDbUtil.SetFrameState( accessor, frameState, frameId ).Succeeded )
				{
					return false;
				}
			}
			catch( Exception ex ) when ( !( ex is IRetryableException ) )
			{
				Logging.Log( ex );
				// The out values are reset so the caller sees "no job to update" after an
				// exception.
				jobId = Guid.Empty;
				newPrintState = -1;
				return false;
			}

			return true;
		}

		private bool SetFrameStateInternForJob( IDbModify accessor, Guid jobId, FrameState frameState )
		{
			// Applies the frame state derived by the job state machine, keyed by the job id.
			return FrameDbUtil.SetFrameStateForJob( accessor, frameState, jobId ).Succeeded;
		}



		/// <summary>
		/// Unlike the job pool, these machines get no Init call; each is built with the lookup it
		/// uses to read the current side-job status.
		/// </summary>
		private static readonly ObjectPool2< SideJobStateMachine > s_sideJobStateMachines =
			new ObjectPool2<SideJobStateMachine>(
				() =>
				{
					var retVal = new SideJobStateMachine( SideJobDbUtil.GetCurrentSideJobStatus );
					return retVal;
				} );

		/// <summary>
		/// Commits only when the side-job change succeeds; a refused transition still commits,
		/// because SetSideJobStateIntern returns true for it.
		/// </summary>
		public bool SetSideJobState( Guid sideJobId, Guid mainJobId, int sideJobState )
		{
			return TransactionRepeater.Run( false,
				() =>
				{
					using( IDbCommitableModify accessor = _factory.BeginTransaction() )
					{
						bool retVal = SetSideJobStateIntern( accessor, sideJobId, mainJobId, sideJobState, true );
						if( retVal )
						{
							accessor.Commit();
						}

						return retVal;
					}
				} );
		}

		/// <summary>
		/// When the machine does not reach the requested state, the method returns true and writes
		/// nothing. Otherwise it stores the side-job state and may derive a main-job state, written
		/// with protocol but without dependencies. Non-retryable exceptions give false and are not
		/// logged.
		/// </summary>
		private bool SetSideJobStateIntern( IDbModify accessor, Guid sideJobID, Guid mainJobID, int sideJobState, bool executeDependencies )
		{
			if( !Enum.IsDefined( typeof( SideJobStatus ), sideJobState ) )
				return false;

			bool retVal = true;

			using( ObjectPool2<SideJobStateMachine>.IHolder sideJobStateMachine = s_sideJobStateMachines.Alloc() )
			{
				sideJobStateMachine.Instance.SetState( accessor, (SideJobStatus)sideJobState, sideJobID );
				SideJobStatus newer = sideJobStateMachine.Instance.GetState();
				if( (int)newer != sideJobState )
				{
					return true;
				}

				try
				{
					SideJobDbUtil.SetSubJobState( accessor, newer, sideJobID );

					if( !executeDependencies )
					{
						return true;
					}

					PrintStatus newJobState = default( PrintStatus );
					if( sideJobStateMachine.Instance.GetNewJobState( ref newJobState ) )
					{
						long modelUpdateId = -1;
						// The result is ignored, so a refused main-job transition does not fail
						// the side-job change.
						SetJobStateIntern( accessor, mainJobID, (int)newJobState,
										   -1,	null, null,
										   false, ref modelUpdateId, true);
					}
				}
				catch( Exception ex ) when ( !( ex is IRetryableException ) )
				{
					retVal = false;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Lets subclasses reach the protocoler through the narrower IJobProtocol view.
		/// </summary>
		protected IJobProtocol JobProtocol
		{
			get
			{
				return _jobProtocoler;
			}
		}


		/// <summary>
		/// Source of every accessor and transaction used by this class.
		/// </summary>
		protected readonly DbAccessFactory _factory;
		protected readonly DbUnit _unitHlp;
		/// <summary>
		/// Consulted only by DoRemovePrinter to veto removals.
		/// </summary>
		protected readonly SystemSupervisorLight _systemSupervisor;
		protected readonly IPathTranslate _pathTranslator;
		private readonly IJobProtocolIntern _jobProtocoler;
	}
}
