/*
 * Binds the Bucket entity type to the BucketPool table, which ControllerBase's inherited row
 * helpers then address.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class BucketController : ControllerBase
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.Bucket; }
		}

		protected override string TableName
		{
			get { return "BucketPool"; }
		}
		#endregion
	}
}
