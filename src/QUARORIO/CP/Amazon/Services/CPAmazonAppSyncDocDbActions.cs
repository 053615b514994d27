/*
 * Handles cloud channel-mapping actions that arrive on their own subscription, and only when the
 * property manager enables them. Each pushed message names an S3 bucket and a job and frame. The
 * handler downloads the rule JSON, converts it to XML, puts that XML into the action's parameter
 * and queues the action. ExecuteActionIntern then applies the rule to the job and sends it to
 * print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AWSSignatureV4_S3_Sample.Util;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using Newtonsoft.Json;
using System.Xml;

namespace QUARORIO.CP.Amazon.Services
{
    
    public class CPAmazonAppSyncDocDbActions : CPAmazonAppSyncSubscriptionBase
    {
        
        /// <summary>
        /// Read on each IsSubscriptionEnabled call, so the subscription follows the current
        /// setting.
        /// </summary>
        private readonly IPropertyManager _properties;
        
        public CPAmazonAppSyncDocDbActions(IAmazonAppService cpAppSyncService, IPropertyManager properties)
            : base(cpAppSyncService, SubscriptionType.onNewCloudChannelMappingByCpId)
        {
            this._properties = properties;
        }

        public override string ToString()
        {
            return "AmazonAppSyncChannelMapping";
        }

        /// <summary>
        /// Channel-mapping actions are not reported back to the cloud.
        /// </summary>
        public override void DeleteAction(Guid id, bool succeeded, string message)
        {
        }

        protected override bool IsSubscriptionEnabled()
        {
            return _properties.ShouldEnableCloudChannelMapping;
        }

        protected override GraphQLSubscription GetSubscriptionQuery()
        {
            return new GraphQLSubscription
            {
                SubscriptionType = this._subscriptionType,
                ResultParameters = new List<string>
                {
                    "cpId",
                    "jobId",
                    "action",
                    "actionParams { name value }"
                }
            };
        }

        protected override void ExecuteActionIntern(IAmazonAction actionEvent)
        {
            if (actionEvent.action == ActionType.ChannelMapping)
                ExecuteChannelMappingAction(actionEvent);
        }

        /// <summary>
        /// Two parameters are required, matched case-insensitively: "channelmappingrule", whose
        /// value is used as the S3 bucket, and "frameid". The object key is
        /// cpId/jobId/frameId.json; for example, cpId c, jobId j and frame f give "c/j/f.json". The
        /// downloaded JSON becomes XML, replaces the parameter value, and the temporary file is
        /// deleted before queueing. Any failure is only traced.
        /// </summary>
        public override void Sub_OnReceiveAddAction(HttpResponse obj)
        {
            try
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, obj.ToString());
                string json = obj.Message.Trim();
                if (string.IsNullOrEmpty(json))
                    throw new Exception("Empty or Null Json data in response");
                AmazonChannelMappingRule cloudCmr = JsonConvert.DeserializeObject<OnSaveChannelMapping>(json).amazonChannelMappingRule;
                ActionParams cloudCmrParam = cloudCmr.actionParams.FirstOrDefault(x => x.name.ToLower() == "channelmappingrule");
                ActionParams cloudCmrFrameId = cloudCmr.actionParams.FirstOrDefault(x => x.name.ToLower() == "frameid");
                if (cloudCmrParam == null || cloudCmrFrameId == null )
                    throw new Exception("No channel mapping rule");

                CPAmazonS3CustomClient s3ProfileClient = new CPAmazonS3CustomClient(cloudCmrParam.value, this._cpAppSyncService.Auth);
                string targetFileName = GetPathInFolder(Path.Combine(this._cpAppSyncService.AppDataPath, SelectUpdatesDialogItem.UpdateDataFolder), cloudCmr.jobId, cloudCmrFrameId.value + ".json");
                string key = cloudCmr.cpId + "/" + cloudCmr.jobId + "/" + cloudCmrFrameId.value + ".json";
                if(!s3ProfileClient.DownloadFile(key, targetFileName).Succeeded)
                    throw new Exception("Failed to download file from S3. " + key);

                XmlDocument doc = JsonConvert.DeserializeXmlNode(File.ReadAllText(targetFileName));
                cloudCmrParam.value = doc.OuterXml;
                File.Delete(targetFileName);

                QueueExecuteAction(cloudCmr);
            }
            catch (Exception ex)
            {
                this.Trace(ex, "Sub_OnReceiveChannelMappingRuleAction");
            }
        }

        /// <summary>
        ///  Handles the Cloud action commands for channel mapping
        /// </summary>
        public bool ExecuteChannelMappingAction(IAmazonAction actionEvent)
        {
            this.Trace(global::BasicTools.Logging.TraceLevels.Info, "ExecuteChannelMappingAction ");
            // The job Guid comes from the "jobId" parameter.
            Guid id = this.GetActionEntityId(actionEvent, "jobId");
            IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            IJobManager jobManager = JobManager.CreateJobManager(_cpAppSyncService.System, _cpAppSyncService.System.HfServiceSystem.DbInfoCache);
            CloudChannelMappingRule cmr = new CloudChannelMappingRule();
            var result = cmr.ExecuteChannelMapping(jobTreeAccessor, actionEvent, _cpAppSyncService.System.SystemDB.Entities, jobManager);
            // The job is sent to print only after the mapping succeeds. A failed mapping is traced
            // and reported as false.
            if (!result.Succeeded)
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Error, string.Format("Unable to execute cloud channel mapping on job id: {0}.", id));
                return false;
            }
            else
            {
                this._actionWorker.ExecutePrintAction(id);
                return true;
            }
        }

        protected override IWebSocketSettings GetWebSocketSettings()
        {
            return new DocDbWebSocketSettings(this._cpAppSyncService.Auth.Settings);
        }

        /// <summary>
        /// Works the same way as the copy in CPAmazonAppSyncActions and rejects any part that
        /// resolves outside baseDir, but it throws a plain Exception.
        /// </summary>
        private static string GetPathInFolder(string baseDir, params string[] parts)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string combined = Path.Combine(new[] { baseDir }.Concat(parts).ToArray());
            if (!Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid path: " + string.Join("/", parts));
            return combined;
        }
    }
}
