/*
 * Serializable holder for whether channel mapping is activated and which rule set is active, with
 * a copy constructor that takes both values from any IChannelMapingRules.
 */
namespace QUARORIO.Types
{
    using System;

    using QUARORIO.CP.Proxy;

    [Serializable]
    public class ChannelMappingRules : SyncItemBase, IChannelMapingRules
    {
        #region Private members

        private bool _activated;
        private Guid _activeSetId;

        #endregion

        #region Public properties

        #region IChannelMapingRules members

        public bool Activated
        {
            get { return _activated; }
            set { _activated = value; }
        }

        public Guid ActiveRuleSetID
        {
            get { return _activeSetId; }
            set { _activeSetId = value; }
        }
        #endregion

        #endregion

        #region Constructor

        public ChannelMappingRules() : base()
        {
        }

        /// <summary>
        /// Only the two interface values are copied; the SyncItemBase part comes fresh from the
        /// base constructor, and a null source throws NullReferenceException.
        /// </summary>
        public ChannelMappingRules(IChannelMapingRules channelMapingRules) : base()
        {
            this._activated = channelMapingRules.Activated;
            this._activeSetId = channelMapingRules.ActiveRuleSetID;
        }
        #endregion

    }
}
