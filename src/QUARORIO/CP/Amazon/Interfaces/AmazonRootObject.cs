using Newtonsoft.Json;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Response envelope for GraphQL calls. Data and Extensions are filled only when a response is
    /// deserialized.
    /// </summary>
    public class AmazonRootObject: AmazonRootObjectBase
    {
        [JsonProperty("extensions")]
        public AmazonExtensions Extensions;

        //Only used during responses not part of request as with Overview
        [JsonProperty("data")]
        public AmazonRootData Data;
    }

    /// <summary>
    /// Class to save extensions received in graphQl responses.
    /// setup to be able to add more extensions in the future
    /// Extensions created when calling the sunbscription call.
    /// </summary>
    public class AmazonExtensions
    {
        [JsonProperty("subscription")]
        public AmazonSubscription Subscription;
    }

    /// <summary>
    /// the AmazonSubscription object contains the information about the current subscription
    /// connection to Cp Running on AWS Cloud.
    /// </summary>
    public class AmazonSubscription
    {
        [JsonProperty("mqttConnections")]
        public List<AmazonMqttConnections> MqttConnections;

        [JsonProperty("newSubscriptions")]
        public AmazonNewSubscriptions NewSubscriptions;
    }

    /// <summary>
    /// Amazon managed IOT connection information
    /// when received over GraphQL subscriptions.
    /// </summary>
    public class AmazonMqttConnections
    {
        public string url;
        public List<string> topics;
        public string client;
    }

    public class AmazonNewSubscriptions
    {
    }

    /// <summary>
    /// One page of a list query. A non-null nextToken is passed to the next list request to fetch
    /// the following page.
    /// </summary>
    public class AmazonEntityList<T>
    {
        [JsonProperty("items")]
        public List<T> Items;
        public string nextToken;
    }

    /// <summary>
    /// Specialisation of list of entities. This allows to easily identify
    /// entityLists from GraphQL reponses or as sybscription contents
    /// from MQTT events in a generic way.
    /// </summary>
    /// <typeparam name="T">Class of entity stored in this list.
    ///     Class should implement IAmazonEntity interface</typeparam>
    public class AmazonKnownEntityList<T> : AmazonEntityList<T>, IAmazonEntityList
             where T : IAmazonEntity
    {
        /// <summary>
        /// Builds a new list on each access. This throws if Items is null, for example when the
        /// response has no items field.
        /// </summary>
        List<IAmazonEntity> IAmazonEntityList.KnownItems =>
            Items.ConvertAll(i => (IAmazonEntity)i);

        string IAmazonEntityList.nextToken => nextToken;
    }

    public class AmazonRootData
    {
        [JsonProperty("listCpFlows")]
        public AmazonKnownEntityList<AmazonFlow> ListFlows;

        [JsonProperty("listCpPrinters")]
        public AmazonKnownEntityList<AmazonPrinter> ListCpPrinters;

        /// <summary>
        /// Actions and Orders use the plain list type, so they are not reachable through
        /// IAmazonEntityList.
        /// </summary>
        [JsonProperty("listCpActions")]
        public AmazonEntityList<AmazonAction> Actions;

        [JsonProperty("onAddAction")]
        public OnAddActionEvent onAddAction;

        [JsonProperty("listCpJobs")]
        public AmazonKnownEntityList<AmazonJob> ListCpJobs;

        [JsonProperty("listHfWfs")]
        public AmazonKnownEntityList<AmazonHfWf> ListHfWfs;
        [JsonProperty("listCpJobDetails")]
        public AmazonKnownEntityList<AmazonJobDetail> ListCpJobDetails;
        [JsonProperty("listOrders")]
        public AmazonEntityList<AmazonOrder> Orders;
        [JsonProperty("getOrder")]
        public AmazonOrder Order;
    }
}
