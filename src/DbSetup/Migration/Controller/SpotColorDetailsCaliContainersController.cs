/*
 * Maps the SpotColorDetailsCaliContainer entity type to the dbo.SpotColorDetailsCaliContainer
 * table used by the inherited ControllerBase helpers.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class SpotColorDetailsCaliContainersController : ControllerBase
	{
		public override EntityType EntityType
		{
			get { return EntityType.SpotColorDetailsCaliContainer; }
		}

		protected override string TableName
		{
			get { return "dbo.SpotColorDetailsCaliContainer"; }
		}
	}
}
