using System;
using System.Web;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Subclasses build a GraphQL document, and Query wraps it into the JSON request body.
    /// </summary>
    public abstract class GraphQLRequest : IGraphQLMessage
    {
        public virtual string Query
        {
            get
            {
                var query = CreateQuery();
                // Escaping quotes, backslashes and control characters keeps the document a valid
                // JSON string value.
                return "{ \"query\": \"" + HttpUtility.JavaScriptStringEncode(query) + "\" }";
            }
        }

        /// <summary>
        /// Creates the graph QL query for the message.
        /// </summary>
        /// <returns>The string representing the query.</returns>
        public abstract string CreateQuery();

        /// <summary>
        /// Formats a string to escape internal quotes and remove new lines.
        /// </summary>
        /// <param name="var">A string representing a JSON fragment.</param>
        /// <returns>The string with escaped internal quotes and no new lines.</returns>
        protected string Format(string var)
        {
            // Environment.NewLine is "\r\n" on Windows, so a lone "\n" is left in place.
            return string.IsNullOrEmpty(var) ? 
                string.Empty : var.Replace("\"", "\\\"").Replace(Environment.NewLine, string.Empty);
        }

        /// <summary>
        /// Converts the parameters to the proper GraphQL input argument
        /// </summary>
        /// <param name="limit">The maximum number of records to return in the query. If null, no argument will be returned</param>
        /// <param name="nextToken">The continuation token if more records are to be returned. If null, no token will be provided.</param>
        public static string ToGraphQLInput(int? limit, string nextToken = null)
        {
            // A null limit yields an empty string even when nextToken is given. Limit 10 with no
            // token gives "input: {limit: 10},".
            var query = limit.HasValue
                    ? nextToken != null ? ToGraphQLInput(new { limit, nextToken })
                    : limit.HasValue ? ToGraphQLInput(new { limit })
                    : ToGraphQLInput(new { nextToken })
                : null;

            return string.IsNullOrEmpty(query) ? "" : "input: " + query;
        }

        /// <summary>
        /// Example: new { limit = 10 } serialises to {"limit":10}, splits at ':' into {"limit" and
        /// 10}, and becomes "{limit: 10},". GraphQL ignores commas, so the one left when only the
        /// final space is trimmed is accepted.
        /// </summary>
        public static string ToGraphQLInput(object obj)
        {
            // This function basically converts a JSON object written in C# to a GraphQL query.
            var preliminaryGraphQl = JsonConvert.SerializeObject(obj);
            string query = string.Empty;

            Array.ForEach(preliminaryGraphQl.Split(','), s =>
            {
                var keyValue = s.Split(new[] { ':' }, 2);

                // If there are missing arguments, just ignore this arg.
                if (keyValue.Length == 1)
                {
                    query += s + ", ";
                    return;
                }

                query += keyValue[0].Replace("\"", ""); // Remove quotations from member names
                query += ": ";

                if ((keyValue[1].Contains("[") || keyValue[1].Contains("{")) //removes quotations from enums in json
                    && keyValue[1].Contains(":")) //if not in an array
                {
                    // A nested object's first key loses its quotes too: {"input":{"a":"x"}}
                    // becomes {input: {a: "x"}},
                    var keyValue2 = keyValue[1].Split(new[] { ':' }, 2);
                    query += keyValue2[0].Replace("\"", ""); // Remove quotations from member names
                    query += ": ";
                    query += keyValue2[1];
                }
                else
                {
                    query += keyValue[1];
                }

                query += ", ";
            });

            return query.Substring(0, query.Length - 1);
        }
    }
}
