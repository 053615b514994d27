/*
 * Fetches the list of flows from the cloud through an AppSync GraphQL query and mirrors each flow
 * not yet known locally as a new remote site in the system's site pool. GetFlows returns an empty
 * list when any level of the response is missing, and GetLocalFlowSites keeps only the sites whose
 * automatic transfer type is Amazon. SyncFlows compares the two sets by flow id, adds the flows
 * that remain, and traces each pool update that does not succeed.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon
{
    public class CPAmazonAppSyncFlows : AmazonAppSyncBase
    {
        public CPAmazonAppSyncFlows(CpAmazonAppService cpAppSyncService) : base(cpAppSyncService)
        {
        }

        public override string ToString() => "AppSyncFlows";

        protected override void StartInternal() { }

        public List<AmazonFlow> GetFlows()
        {
            AmazonRootObject FlowsInfo = _cpAppSyncService.Auth.AppSyncQuery<AmazonRootObject>(new GraphQLFlowListRequest()
            {
            });

            if (FlowsInfo == null || FlowsInfo.Data == null || FlowsInfo.Data.ListFlows == null || FlowsInfo.Data.ListFlows.Items == null)
                return new List<AmazonFlow>();

            return FlowsInfo.Data.ListFlows.Items;
        }

        public List<IGMGRemoteSite> GetLocalFlowSites()
        {
            return new List<IGMGRemoteSite>(_cpAppSyncService.System.SystemPools.RemoteSitePool.GetAllRemoteSites()).FindAll(
                s => s.AutomaticTransferType == QUARORIO.CPTypes.AutomaticTransferType.Amazon);
        }

        public void SyncFlows()
        {
            // A site whose Flow text is not a GUID maps to Guid.Empty and is dropped here, so it
            // never counts as a known flow.
            List<Guid> localFlowIds = GetLocalFlowSites()
                .ConvertAll(r => Guid.TryParse(r.Flow, out Guid id) ? id : Guid.Empty)
                .FindAll(i => i != Guid.Empty);
            List<AmazonFlow> unknownFlows = GetFlows().FindAll(r => !localFlowIds.Contains(r.Id));

            // Each new site uses the flow id as its ID and, in text form, as its Flow. The next
            // sync parses that Flow text to recognise the site, so the same flow is not added
            // twice.
            unknownFlows
                .ConvertAll(f => new QUARORIORemoteSite { ID = f.Id, Name = f.name, Flow = f.Id.ToString(), AutomaticTransferType = QUARORIO.CPTypes.AutomaticTransferType.Amazon })
                .ForEach(r =>
                {
                    var result = _cpAppSyncService.System.SystemPools.RemoteSitePool.UpdateRemoteSitePool(r);
                    TraceIf(!result.Succeeded, result);
                });
        }
    }
}
