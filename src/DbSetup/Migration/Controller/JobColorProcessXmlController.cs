/*
 * Points XmlGuidController at the ColorProcessXml column of dbo.Job. Job rows whose XML mentions a
 * source GUID can then be found through the cache and have that GUID swapped for the target.
 */
using DbSetup.Migration.Accessor;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class JobColorProcessXmlController : XmlGuidController<JobColorProcessXmlController>
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.Job; }
		}
		protected override string TableName
		{
			get { return "dbo.Job"; }
		}
		protected override string XmlColumn
		{
			get { return "ColorProcessXml"; }
		}
		#endregion
	}
}
