/*
 * Builds GraphQL request bodies for AppSync. Subclasses supply the raw query text through
 * CreateQuery, and Query wraps it, JavaScript-escaped, in a JSON object under the query key.
 * GraphQLMutation assembles a mutation from a command name, an input argument name, string
 * parameters and the fields to return. ToGraphQLInput turns a serialized object into input-object
 * syntax by stripping the quotes from its keys.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public abstract class GraphQLRequest : IGraphQLMessage
    {
        public abstract string CreateQuery();

        public virtual string Query
        {
            get
            {
                var query = CreateQuery();
                // Escaping keeps the quotes and line breaks of the GraphQL text valid inside the
                // JSON string value.
                return "{ \"query\": \"" + HttpUtility.JavaScriptStringEncode(query) + "\" }";
            }
        }

        protected string Format(string var)
        {
            if (string.IsNullOrEmpty(var))
            {
                return string.Empty;
            }
            else
            {
                // Escapes double quotes with a backslash and removes line breaks, so the value
                // fits inside a quoted GraphQL string.
                return var.Replace("\"", @"\""").Replace(Environment.NewLine, string.Empty);
            }
        }

        protected string ToGraphQLInput(Object obj)
        {
            string query = string.Empty;
            var json = JsonConvert.SerializeObject(obj);

            // Splits on every comma; a piece without a colon is rejoined to the previous value, but
            // a string value containing a comma followed by a colon is still broken up wrongly.
            Array.ForEach(json.Split(','), s =>
            {
                // Each piece is split only at its first colon, so colons inside values stay
                // intact. For example, {"a":"x" and "b":1} give {a: "x" and then b: 1}.
                var pair = s.Split(new char[] { ':' }, 2);
                if (pair.Length < 2)
                {
                    query = (query.Length >= 2 ? query.Substring(0, query.Length - 2) + "," : string.Empty) + s + ", ";
                    return;
                }

                query += pair[0].Replace("\"", "");
                query += ": ";

                // A value that opens an array of objects also carries the first inner key; for
                // example, [{"key":"k" becomes [{key: "k".
                if (pair[1].Contains("[") && pair[1].Contains(":"))
                {
                    var item = pair[1].Split(new char[] { ':' }, 2);
                    query += item[0].Replace("\"", "");
                    query += ": ";
                    query += item[1];
                }
                else
                {
                    query += pair[1];
                }
                query += ", ";
            });

            return query.Substring(0, query.Length - 1);
        }
    }

    public abstract class GraphQLCommandRequestBase : GraphQLRequest
    {
        public string Command;

        public string InputParameter;

        public string ParameterName;

        public List<string> ResultParameters = new List<string>();
    }

    public class GraphQLMutation : GraphQLCommandRequestBase
    {
        public override string CreateQuery()
        {
            var commandParameters = string.Empty;
            // Parameters are emitted in the dictionary's enumeration order, separated by commas.
            foreach (var pair in Parameters)
            {
                if (!string.IsNullOrEmpty(commandParameters))
                {
                    commandParameters += ", ";
                }

                // These keys are sent unquoted and lowercased, so booleans and numbers stay
                // literal; all other values are quoted as given, so callers escape them.
                if (pair.Key == "isCalibrated" || pair.Key == "copies")
                {
                    commandParameters += pair.Key + ": " + pair.Value.ToLower();
                }
                else
                {
                    commandParameters += pair.Key + ": \"" + pair.Value + "\"";
                }
            }

            var output = string.Empty;
            foreach (var outVar in ResultParameters)
            {
                output += outVar + " ";
            }

            // For DeleteAction this gives mutation deleteCpAction { deleteCpAction( input: { id:
            // "...", cpId: "..." } ) { id  } }. Without result fields, the selection block is left
            // out.
            string query = "mutation " + Command + " { " + Command + "( " + ParameterName + ": { " + commandParameters + " } )";
            if (!string.IsNullOrEmpty(output))
            {
                query += " { " + output + " }";
            }
            query += " }";
            return query;
        }

        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
    }
}
