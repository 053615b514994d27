/*
 * Describes one detail of a smart hotfolder rule: the rule set it belongs to, how images and
 * proofs are matched (a match type with its value), a proof ticket template, a priority and the
 * spot color sets to apply. SmartHotfolderRuleEntity keeps a list of these as its rule details.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using BasicTools.Logging;

namespace QUARORIO.CPTypes.Classes
{
    public class SmartHotfolderRuleDetailsEntity
    {
        #region members

        private Guid _id;
        private Guid _ruleSetId;

        private SmartHotfolderRuleSearchMatchImage _imageRuleType;
        private string _imageRuleValue;

        private SmartHotfolderRuleSearchMatchProof _proofRuleType;
        private string _proofRuleValue;
        private string _proofTicketTemplate;

        private int _priority;

        /// <summary>
        /// Never set here, so SpotSets is null until something assigns it; callers must check
        /// before they iterate.
        /// </summary>
        private List<SmartHotfolderRuleDetailSpotSetEntity> _spotSets;

        #endregion

        #region Properties

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid RuleSetId
        {
            get { return _ruleSetId; }
            set { _ruleSetId = value; }
        }

        public SmartHotfolderRuleSearchMatchImage ImageRuleType
        {
            get { return _imageRuleType; }
            set { _imageRuleType = value; }
        }

        public string ImageRuleValue
        {
            get { return _imageRuleValue; }
            set { _imageRuleValue = value; }
        }

        public SmartHotfolderRuleSearchMatchProof ProofRuleType
        {
            get { return _proofRuleType; }
            set { _proofRuleType = value; }
        }

        public string ProofRuleValue
        {
            get { return _proofRuleValue; }
            set { _proofRuleValue = value; }
        }

        public string ProofTicketTemplate
        {
            get { return _proofTicketTemplate; }
            set { _proofTicketTemplate = value; }
        }

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Written as a SpotSets element with SpotColorSet items, the same element names
        /// ProcessDefinition.SpotSets uses, though the items here are
        /// SmartHotfolderRuleDetailSpotSetEntity.
        /// </summary>
        [global::System.Xml.Serialization.XmlArray(ElementName = "SpotSets")]
        [global::System.Xml.Serialization.XmlArrayItem(ElementName = "SpotColorSet", Type = typeof(SmartHotfolderRuleDetailSpotSetEntity))]
        public List<SmartHotfolderRuleDetailSpotSetEntity> SpotSets
        {
            get { return _spotSets; }
            set { _spotSets = value; }
        }

        #endregion
    }
}
