/*
 * Holds one relation record that ties a SourceID to a TargetID under a string Type, with an
 * optional Description and the ID of a related conversion. Every property reads and writes its own
 * backing field with no checks, and ToString is the only logic.
 */
using System;

namespace DBBraraNex5_0_0
{
    public class DBEntityConversionRelation : IDBEntityConversionRelation, IGetID
    {
        private Guid _id = Guid.Empty;

        public Guid ID { get { return _id; } set { _id = value; } }

        private string _type;
        public string Type 
        {  get => _type; set => _type = value; }
        private Guid _relatedConversionID;
        public Guid RelatedConversionID 
        {  get => _relatedConversionID; set => _relatedConversionID = value; }
        private Guid _sourceID;
        public Guid SourceID 
        { get => _sourceID; set => _sourceID = value; }
        private Guid _targetID;
        public Guid TargetID 
        {  get => _targetID; set => _targetID = value; }
        private string _description;
        public string Description 
        {  get => _description; set => _description = value; }

        /// <summary>
        /// Builds the runtime type name plus Type, and adds " : " and Description only when
        /// Description is non-empty; for example, Type "Copy" with a null Description gives
        /// "DBBraraNex5_0_0.DBEntityConversionRelation Copy".
        /// </summary>
        public override string ToString()
        {
            if(string.IsNullOrEmpty(_description))
                return GetType().ToString() + " " + _type;
            else
                return GetType().ToString() + " " + _type + " : " + _description;
        }
    }
}
