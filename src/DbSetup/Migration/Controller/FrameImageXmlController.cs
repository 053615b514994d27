/*
 * Specialises XmlGuidController for dbo.Frame. Its ImageDefXml column is scanned for GUIDs and
 * rewritten when a source ID is replaced.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	class FrameImageXmlController : XmlGuidController<FrameImageXmlController>
	{
		#region Properties
		public override EntityType EntityType
		{
			get { return EntityType.Frame; }
		}
		protected override string TableName
		{
			get { return "dbo.Frame"; }
		}
		protected override string XmlColumn
		{
			get { return "ImageDefXml"; }
		}
		#endregion
	}
}
