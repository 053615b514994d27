/*
 * Holds a list of error IDs and a map of named error values; Clone returns an IMeasureState.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Shared.Measurement
{
    public interface IMeasureState
    {
        #region Public Properties

        List<String> ErrorIDs { get; set; }

        Dictionary<String, Double> ErrorValues { get; set; }

        #endregion
        
        #region Methods

        IMeasureState Clone();

        #endregion
    }
}
