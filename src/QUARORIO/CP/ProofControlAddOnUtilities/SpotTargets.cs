/*
 * Holds one spot-color target as a plain data pair: a numeric Index and a Lab Target, each exposed
 * by a get/set property, with defaults from the empty constructor.
 */
using System;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CP.ProofControlAddOnUtilities
{
    public class SpotTargets
    {
        #region fields

        private double _index;
        private Lab _target;
        #endregion

        #region constructors

        public SpotTargets()
        {
        }
        #endregion

        #region properties

        public double Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public Lab Target
        {
            get { return _target; }
            set { _target = value; }
        }
        #endregion
    }
}
