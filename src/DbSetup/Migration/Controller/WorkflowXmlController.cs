/*
 * Ties the Workflow entity type to the Workflow table and its WorkflowXml column, the names the
 * generic XmlGuidController base is given to work with.
 */
namespace DbSetup.Migration.Controller
{
    class WorkflowXmlController : XmlGuidController<WorkflowXmlController>
    {
        public override Data.EntityType EntityType
        {
            get { return DbSetup.Migration.Data.EntityType.Workflow; }
        }

        /// <summary>
        /// The XmlColumn below is read from this table.
        /// </summary>
        protected override string TableName
        {
            // Left without a schema prefix, unlike the dbo-qualified names of most other
            // controllers.
            get { return "Workflow"; }
        }

        protected override string XmlColumn
        {
            get { return "WorkflowXml"; }
        }
    }
}
