using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Job;
using QUARORIO.CPTypes.QuarorioResult;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// This interface complements IMQTTAdapter because it holds specific actions from the Adapter
    /// that are specific for this project.
    /// With this interface common tasks can be added as handlers in CP to handle these tasks.
    /// e.k. ExecuteAction(QuarorioAction action)
    /// </summary>
    public interface ICPAmazonAppSyncActions
    {
        /// <summary>
        /// Asynchronous Command calls an appsync GraphQL call to delete and action sent with an specific id.
        /// </summary>
        /// <param name="id"></param>
        void DeleteAction(Guid id, bool succeeded = true, string message = "Ok");
        /// <summary>
        /// Queues the action to run later, unlike ExecuteAction, which runs it directly and returns
        /// the result.
        /// </summary>
        void QueueExecuteAction(IAmazonAction action);

        /// <summary>
        /// Subscribe to new actions. All Events go to CPCommands.OncAddAction returning a valid IContent
        /// as a out parameter when they come from a valid action.
        /// </summary>
        IQuarorioResult SubscribeActions();

        /// <summary>
        /// Amazon task environment gets created during login with aws.
        /// </summary>
        IAmazonTaskEnvironment AmazonTaskEnvironment { get; }

        /// <summary>
        /// Executes action defined by action event.
        /// </summary>
        /// <param name="actionEvent">the action encapsulates the action and it's params</param>
        /// <returns>a quarorio result containing any information in case it fails</returns>
        IQuarorioResult ExecuteAction(IAmazonAction actionEvent);
    }
}
