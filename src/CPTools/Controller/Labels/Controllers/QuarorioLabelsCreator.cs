/*
 * Tells whether a label counts as None, meaning none of its elements is enabled.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.Db;

namespace CPTools.Controller.Labels.Controllers
{
    public class QuarorioLabelsCreator
    {
        #region Public methods

        public static bool IsNoneLabel(ILabel label)
        {
            // An empty LabelList also yields true; the scan stops at the first enabled element.
            bool retVal = true;

            foreach (ILabelElement labelElement in label.LabelList)
            {
                if (labelElement.Enabled == true)
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }
        #endregion
    }
}
