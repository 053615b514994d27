/*
 * Persistence subclass whose only own behavior is returning the fixed relative name
 * StandardDialogPersistence.config as its configuration file path. Everything else is inherited
 * from the base class.
 */
using BasicTools;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;
using BasicTools.Persistence;

namespace QUARORIO.CP.Controller.MultiColorProofStandard
{
    public class QuarorioStandardDialogPersistence : QuarorioPersistenceBase
    {
        #region Constructors

        public QuarorioStandardDialogPersistence()
        {
        }

        #endregion

        #region Properties

        public override string ConfigFilePath
        {
            get { return "StandardDialogPersistence.config"; }
        }


        #endregion
    }
}
