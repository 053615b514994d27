/*
 * Passes job updates to the base sync machinery, which calls back here to build storage tasks. New
 * and changed job ids both become one upload task that carries JSON job objects, and removed ids
 * become one removal task. The handler is attached only in StartInternal, and only when cloud
 * channel mapping is enabled. StopInternal detaches it.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Uploads each new or changed job as JSON to the cloud (GO) document bucket and cleans up
    /// removed jobs there, while cloud channel mapping is enabled.
    /// </summary>
    public class CPAmazonJobUpload : AmazonAppSyncEntityBase
    {
        private readonly ICPSystem _system;
        private readonly IJobFactory _jobFactory;
        private readonly IPropertyManager _properties;

        public CPAmazonJobUpload(ICPSystem system, IJobFactory jobFactory, IAmazonAppService cpAppSyncService, IPropertyManager properties)
            : base(cpAppSyncService)
        {
            _system = system;
            _jobFactory = jobFactory;
            _properties = properties;
        }

        protected override void StartInternal()
        {
            // Removing the handler first keeps a repeated start from attaching it twice, so each
            // update is handled once. Removing a handler that is not attached does nothing.
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
            if (_properties.ShouldEnableCloudChannelMapping)
                _system.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
        }

        protected override void StopInternal()
        {
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
        }

        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            UpdateEntities(updateIDs);
        }

        private List<Task> CreateUploadTask(List<Guid> ids)
        {
            // One validator factory is created for each batch and shared by every job in it.
            var validatorFactory = _system.JobManager.CreateValidatorFactory();
            // Each job is tagged with the AWS user id of the current sign-in.
            List<IJsonCpGoJob> jobs = ids.ConvertAll(id => (IJsonCpGoJob)new JsonCpGoJob(id, _cpAppSyncService.Auth.AwsUserId, _jobFactory, _system.JobAccessor, validatorFactory));
            // The whole batch goes into a single task with a newly created document-storage
            // client.
            return new List<Task> { new AmazonS3Task(this, jobs, _cpAppSyncService.Auth.CreateDocDbS3Client()) };
        }

        protected override List<Task> CreateNewEntityTask(List<Guid> ids)
        {
            return CreateUploadTask(ids);
        }

        protected override List<Task> CreateUpdateEntityTask(List<Guid> ids)
        {
            return CreateUploadTask(ids);
        }

        public override List<Task> CreateRemoveEntityTask(List<Guid> ids)
        {
            return new List<Task> { new RemoveDocDbJobTask(this, ids) };
        }

        public override string ToString()
        {
            return "JobUpload";
        }
    }
}
