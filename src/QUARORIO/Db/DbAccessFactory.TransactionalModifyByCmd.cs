using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using BasicTools.Logging;

using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.Db
{
	partial class DbAccessFactory
	{
		[Log("DbTransaction")]
		private class TransactionalModifyByCmd : TransactionalModify
		{
			private readonly DbCommand[] _commands;

			public TransactionalModifyByCmd(ColorProofProductProcess sqlQueryClientProcess, IDbConnectionPool connectionPool, IEnumerable<DbCommand> commands)
				: base(sqlQueryClientProcess, connectionPool)
			{
				_commands = commands.ToArray();

				// The connection and transaction must exist before CheckIn, because CheckIn copies
				// them into each command.
				BeginningAccess(createCommand: false);

				// N.B. changed disposal cycle for passed command lifetime control!
				// now we keep commands to be disposed in the calling context
				// and they will be disposed if blindly disposing transaction disposed too

				CheckIn(_commands);
			}

			protected override void CleanUp()
			{
				// The commands are detached before the base class disposes the transaction and
				// releases the connection.
				CheckOut(_commands);
				base.CleanUp();
			}

		}
	}
}
