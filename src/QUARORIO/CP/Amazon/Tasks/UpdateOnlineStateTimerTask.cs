/*
 * Timer task that reports this machine's linked info, the product serial number, the COMPUTERNAME
 * variable and the AWS user id, to the backend with updateLinkedCpInfo. It then stores the
 * returned licensed flag in the auth settings. A report is sent only when the values differ from
 * the last ones sent, so ticks with unchanged values send nothing.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;

namespace QUARORIO.CP.Amazon.Tasks
{
    class UpdateOnlineStateTimerTask : AmazonTimerTaskBase
    {
        /// <summary>
        /// These nested classes mirror the shape of the response, data.updateLinkedCpInfo, used to
        /// read the licensed flag.
        /// </summary>
        public class UpdateLinkedCpInfo
        {
            public string dongleId { get; set; }
            public string cpId { get; set; }
            public string site { get; set; }
            public string lastSeen { get; set; }
            public bool? licensed { get; set; }
        }

        public class Data
        {
            public UpdateLinkedCpInfo updateLinkedCpInfo { get; set; }
        }

        public class RootObject
        {
            public Data data { get; set; }
        }

        /// <summary>
        /// A struct, so Equals compares the three strings field by field. The default _recent holds
        /// nulls, so the first run sends a report unless all three values are null.
        /// </summary>
        struct LinkedCpInfo
        {
            public string dongleId;
            public string cpId;
            public string site;
        }
        LinkedCpInfo _recent;

        public UpdateOnlineStateTimerTask(IAmazonAppService env) : base(env, 2.0 * 60 * 1000 + 5000)
        {
        }

        protected override TaskResult ProcessInternal()
        {
            LinkedCpInfo cpInfo = new LinkedCpInfo()
            {
                dongleId = _env.System.ProductInfo.SerialNumber,
                site = System.Environment.GetEnvironmentVariable("COMPUTERNAME"),
                cpId = _env.Auth.AwsUserId
            };

            if (!cpInfo.Equals(_recent))
            {
                var m = new GraphQLMutation
                {
                    Command = "updateLinkedCpInfo",
                    ParameterName = "input"
                };
                m.Parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "dongleId", cpInfo.dongleId },
                    { "site", cpInfo.site },
                    { "cpId", cpInfo.cpId }
                };
                m.ResultParameters = new System.Collections.Generic.List<string>
                {
                    "dongleId",
                    "cpId",
                    "site",
                    "lastSeen",
                    "licensed",
                    "isOnline",
                    "licenseName"
                };
                var res = _env.Auth.AppSyncQuery<RootObject>(m);
                if (res != null)
                {
                    // A missing (null) licensed value counts as not licensed.
                    _env.Auth.Settings.Licensed = res.data.updateLinkedCpInfo.licensed == true;
                }

                // Recorded even when the query returned null, so the same values are not sent
                // again until one of them changes.
                _recent = cpInfo;
            }
            return base.ProcessInternal();
        }
    }
}
