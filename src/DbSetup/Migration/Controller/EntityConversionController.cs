/*
 * Maps the EntityConversion entity type to the EntityConversion table for ControllerBase's
 * inherited row helpers.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class EntityConversionController : ControllerBase
	{
		public override EntityType EntityType
		{
			get { return EntityType.EntityConversion; }
		}

		protected override string TableName
		{
			get { return "EntityConversion"; }
		}
	}
}
