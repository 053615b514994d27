/*
 * Read-only record pairing an identifier, filter and backing with a proof-standard file path and a
 * priority, all fixed by the constructor.
 */
using System;
 
using ProofControl.EvaluationBase.Enums;
using ProofControl.BaseTypes;

namespace QUARORIO.Evaluation
{
    class ProofControlStandardDefinitionItem
    {
        private Guid _id;
        private Filter _filter;
        private Backing _backing;
        private string _proofStandardFilePath;
        private int _priority;

        /// <summary>
        /// Stores the arguments as given with no checks, so a null path or any priority value is
        /// kept unchanged.
        /// </summary>
        public ProofControlStandardDefinitionItem(Guid id, Filter filter, Backing backing, string proofStandardFilePath, int priority)
        {
            _id = id;
            _filter = filter;
            _backing = backing;
            _proofStandardFilePath = proofStandardFilePath;
            _priority = priority;
        }

        public Guid ID
        {
            get { return _id; }
        }

        public Filter Filter
        {
            get { return _filter; }
        }

        public Backing Backing
        {
            get { return _backing; }
        }

        public int Priority
        {
            get { return _priority; }
        }

        public string ProofStandardFilePath
        {
            get { return _proofStandardFilePath; }
        }
    }
}
