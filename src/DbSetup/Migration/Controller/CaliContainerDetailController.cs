/*
 * Maps PrinterCaliContainerDetails to its same-named table, against which ControllerBase builds
 * its UPDATE, DELETE and SELECT statements.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class CaliContainerDetailController : ControllerBase
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.PrinterCaliContainerDetails; }
		}

		protected override string TableName
		{
			get { return "PrinterCaliContainerDetails"; }
		}
		#endregion
	}
}
