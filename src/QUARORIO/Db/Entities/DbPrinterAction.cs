/*
 * Queues a printer action by inserting one row into the JobticketActionQueue table. PrinterAction
 * is an empty class that serves as the type argument of the DbEntity base.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CP.Printer;

namespace QUARORIO.Db.Entities
{
	[ComVisible(false), LogAttribute("PrinterAction")]
	public class PrinterAction
	{
	}

	[ComVisible(false), LogAttribute("PrinterAction")]
	public class DbPrinterAction : QUARORIO.Db.Utilities.DbEntity<PrinterAction>, IDbPrinterAction
	{
		public DbPrinterAction(DbAccessFactory factory) : base(factory) { }

		/// <summary>
		/// Explicit interface implementation, reachable only through IDbPrinterAction. Returns
		/// false without committing when Insert returns -1 or any exception is thrown; the
		/// exception is logged instead of rethrown.
		/// </summary>
		bool IDbPrinterAction.Set(Guid printerId, Guid actionId, PrinterActionType actionType, string actionXML)
		{
			return TransactionRepeater.Run(false,
				() =>
				{
					using (IDbCommitableModify accessor = Factory.BeginTransaction())
					{
						bool resultBool = true;
						try
						{
							QUARORIOTable _table = new QUARORIOTable("JobticketActionQueue");
							_table.AddStringColumn("ActionId", actionId);
							_table.AddStringColumn("PrinterId", printerId);
							_table.AddStringColumn("Action", actionType);
							_table.AddStringColumn("ActionXML", actionXML);
							// The timestamp is the local time of day as a long time string, with
							// no date part.
							_table.AddStringColumn("Timestamp", DateTime.Now.ToLongTimeString());

							if (accessor.Insert(_table) == -1)
								resultBool = false;
						}
						catch (Exception e)
						{
							global::BasicTools.Logging.Logging.LogException(e);
							resultBool = false;
						}

						if (resultBool)
						{
							accessor.Commit();
						}

						return resultBool;
					}
				});
		}
	}
}
