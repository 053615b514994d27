/*
 * Points ControllerBase at dbo.SpotColorDetails. DefaultCC_SpotColorDetail_Convertor builds on it,
 * so its DefaultCaliContainerID selects and updates act on spot color detail rows.
 */
namespace DbSetup.Migration.Controller
{
    class SpotColorDetailsController : ControllerBase
    { 

        #region IMigrationRun Members

        /// <summary>
        /// Returns the EntityType 
        /// </summary>
        public override Data.EntityType EntityType
        {
            get { return DbSetup.Migration.Data.EntityType.SpotColorDetails; }
        }

        protected override string TableName
        {
            get { return "dbo.SpotColorDetails"; }
        }

        #endregion
    }
}
