/*
 * Maps the PrinterCaliContainer entity type to the PrinterCaliContainer table used by the
 * inherited ControllerBase SQL helpers.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class CaliContainerController : ControllerBase
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.PrinterCaliContainer; }
		}

		protected override string TableName
		{
			get { return "PrinterCaliContainer"; }
		}
		#endregion
	}
}
