/*
 * Maps ControllerBase onto the EntityConversionRelation table. Bucket_Conversion_Redirector and
 * EntityConversionRelated_Retrieval select and update relation rows through this TableName.
 */
namespace DbSetup.Migration.Controller
{
    class RelatedConversionController : ControllerBase
    {

        #region IMigrationRun Members

        /// <summary>
        /// Returns the EntityType 
        /// </summary>
        public override Data.EntityType EntityType
        {
            get { return DbSetup.Migration.Data.EntityType.RelatedConversion; }
        }

        protected override string TableName
        {
            get { return "dbo.EntityConversionRelation"; }
        }

        #endregion
    }
}
