/*
 * Ties the ControllerBase operations to the PrinterCali entity type and table. Unlike the sibling
 * controllers shown, its table name has no dbo schema prefix.
 */
namespace DbSetup.Migration.Controller
{
    class PrinterCaliController : ControllerBase
    { 

        #region IMigrationRun Members

        /// <summary>
        /// Returns the EntityType 
        /// </summary>
        public override Data.EntityType EntityType
        {
            get { return DbSetup.Migration.Data.EntityType.PrinterCali; }
        }

        protected override string TableName
        {
            get { return "PrinterCali"; }
        }

        #endregion
    }
}
