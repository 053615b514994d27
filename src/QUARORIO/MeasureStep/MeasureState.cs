/*
 * Holds the list of error IDs and a map of error values for one measurement, exposed only through
 * the IMeasureState interface.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Shared.Measurement;

namespace QUARORIO.MeasureStep
{
    [Serializable]
    public class MeasureState : IMeasureState
    {
        #region constructors
        public MeasureState(IEnumerable<string> ErrorIDList)
        {
            // Copies the IDs, so later changes to the caller's sequence do not reach this state; a
            // null sequence throws ArgumentNullException. The value map starts empty, sized for
            // one entry per ID.
            m_ErrorIDs = new List<string>(ErrorIDList);
            m_ErrorValues = new Dictionary<string, double>(m_ErrorIDs.Count);
        }
        #endregion constructors

        #region IMeasureState Members
        List<string> IMeasureState.ErrorIDs
        {
            get { return m_ErrorIDs; }
            // The collections cannot be replaced; callers change them in place through the
            // getters.
            set { throw new Exception("not implemented"); }
        }

        Dictionary<string, double> IMeasureState.ErrorValues
        {
            get { return m_ErrorValues; }
            set { throw new Exception("not implemented"); }
        }

        IMeasureState IMeasureState.Clone()
        {
            // MemberwiseClone alone would share both collections, so each is copied, keeping the
            // original key comparer. The clone can then be edited independently.
            MeasureState Clone = (MeasureState)MemberwiseClone();
            Clone.m_ErrorIDs = m_ErrorIDs == null ? null : new List<string>(m_ErrorIDs);
            Clone.m_ErrorValues = m_ErrorValues == null ? null : new Dictionary<string, double>(m_ErrorValues, m_ErrorValues.Comparer);
            return Clone;
        }

        private List<string> m_ErrorIDs;
        private Dictionary<string, double> m_ErrorValues;
        #endregion IMeasureState Members
    }
}
