/*
 * Ties the PrinterCaliContainerBindings entity type to its same-named table, which
 * ControllerBase's UPDATE, DELETE and SELECT helpers then address.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class CaliContainerBindingController : ControllerBase
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.PrinterCaliContainerBindings; }
		}

		protected override string TableName
		{
			get { return "PrinterCaliContainerBindings"; }
		}
		#endregion
	}
}
