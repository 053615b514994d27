/*
 * Pushes printer updates. UpdatePrintersTask routes each printer through the cache path; for
 * printers treated as unknown it sends a list update and then a details update over AppSync.
 * UpdatePrinterIdsTask holds only ids and turns them into printers when it is processed.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.System;
 
namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdatePrinterIdsTask : UpdatePrintersTask {
        private System.Collections.Generic.List<System.Guid> _printerIds;
        public UpdatePrinterIdsTask(CPAmazonPrinterSync env, System.Collections.Generic.List<System.Guid> ids) : base(env, null){
            _printerIds = ids;
        }
        public override string ToString() {
            return "UpdatePrinterIdsTask " + _printerIds.Count;
        }
        protected override QUARORIO.Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            // Ids are resolved at processing time and printers that are not found are dropped, so
            // the count in ToString is the number of ids, not of resolved printers.
            _entities = _printerIds.ConvertAll(id => (_entityEnv as CPAmazonPrinterSync).GetCpPrinter(id)).FindAll(j =>  j != null);
            return base.ProcessInternal();
        }       
    }//class   
    

    public class UpdatePrintersTask : AmazonCachedEntityTaskBase<AmazonPrinter>
    {
        #region ctor
        public UpdatePrintersTask(CPAmazonPrinterSync env,System.Collections.Generic.List<AmazonPrinter> printers) : base(env, printers) { }
        #endregion

        public override string ToString() {
            return "UpdatePrintersTask " + _entities.Count;
        }
        protected override bool ProcessItem(AmazonPrinter item)
        {
            return ProcessCacheItem(item);
        }
                
        protected override bool ProcessUnknownItem(AmazonPrinter item)
        {
            // The list update goes first, and the details update is sent only if the list update
            // succeeded; either failure makes the item return false.
            if (!(_env.Auth.AppSyncRequest(new GraphQLPrinterListUpdate(item))).Succeeded)
            {
                return false;
            }
   
            if (!(_env.Auth.AppSyncRequest(new GraphQLPrinterDetailsUpdate(item))).Succeeded)
            {
                return false;
            }
             return true;
        }

    }//class
}//namespace
