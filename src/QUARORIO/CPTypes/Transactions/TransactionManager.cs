/*
 * Brackets named units of work by forwarding start and commit requests to event subscribers and
 * returning their result. CreateAndStart raises the start event, and only when a subscriber
 * reports Success does it return a Transaction whose Dispose raises the commit event for the same
 * name, so a using block over it commits on exit.
 */
namespace QUARORIO.CPTypes.Transactions
{
    public class TransactionManager : ITransactionManager
    {
        /// <summary>
        /// Keeps the name and the manager so that Dispose can commit; after Dispose the manager
        /// reference is null.
        /// </summary>
        protected class Transaction : ITransaction
        {
            protected ITransactionManager _iTransactionManager;
            protected string _name;

            public Transaction(string name, ITransactionManager iTransactionManager) 
            {
                this._name = name;
                this._iTransactionManager = iTransactionManager;
            }

            public string Name { get { return _name; } }

            public void Dispose()
            {
                this._iTransactionManager.CommitTransaction(this._name);
                this._iTransactionManager = null;
            }
        }

        public event GlobalDefs.Transactions.TranscationStarted OnTranscationStarted;
        public event GlobalDefs.Transactions.TranscationCommitted OnTranscationCommitted;

        public QuarorioResult.IQuarorioResult StartTransaction(string name)
        {
            QuarorioResult.IQuarorioResult result = null;
            // Without subscribers the result is null; with several subscribers, the multicast call
            // returns the last handler's result.
            if (OnTranscationStarted != null)
            {
                result = OnTranscationStarted(name);
            }
            return result;
        }

        public QuarorioResult.IQuarorioResult CommitTransaction(string name)
        {
            QuarorioResult.IQuarorioResult result = null;
            if (OnTranscationCommitted != null)
            {
                result = OnTranscationCommitted(name);
            }
            return result;
        }

        public ITransaction CreateAndStart(string name)
        {
            QuarorioResult.IQuarorioResult iResult = StartTransaction(name);
            ITransaction iNewTransaction = null;
            // A null result, as when no one subscribes to the start event, counts as failure, so
            // no transaction is created and null is returned.
            if (iResult != null && iResult.ResultType == QuarorioResult.QuarorioResultType.Success)
            {
                iNewTransaction = new Transaction(name, this);
            }
            return iNewTransaction;
        }

    }
}
