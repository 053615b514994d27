using System;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Class QuarorioResultLogging
    /// </summary>
    public static class QuarorioResultLogging
    {
        /// <summary>
        /// Maximum indent depth
        /// </summary>
        private const int _maxDepth = 4;

        /// <summary>
        /// Log the result of an operation
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="thread">The thread.</param>
        /// <returns>true if the result was logged false otherwise</returns>
        public static bool Log(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result,
            global::BasicTools.Logging.ColorProofProductThread thread)
        {
            // Successful results are never logged, even if they contain failed children.
            if (result == null || result.Succeeded)
            {
                return false;
            }

            string message = GetResultMessages(result);
            // Nothing is logged when the formatting found nothing worth showing.
            if (message == string.Empty)
            {
                return false;
            }

            global::BasicTools.Logging.Logging.LogMessage(message, thread);

            return true;
        }

        /// <summary>
        /// Gets the messages of the result including all nested results.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static string GetTraceResultMessages(IQuarorioResult result)
        {
            string message = string.Empty;
            // Unlike GetResultMessages this runs even for a plain success, but such a result still
            // yields text only if it or a child has a message.
            LogNestedResults(result, 0, ref message);
            return message;
        }

        /// <summary>
        /// Gets the result messages. The results are formated with indents.
        /// The max indent depth is 4.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static string GetResultMessages(IQuarorioResult result)
        {
            string message = string.Empty;

            if (result != null)
            {
                // A success without children is skipped without walking it; one with children is
                // walked because a child may have failed.
                if (!result.Succeeded || result.NestedResults.Count != 0)
                {
                    LogNestedResults(result, 0, ref message);
                }
            }

            return message;
        }

        /// <summary>
        /// Recursive helper function to log the result results including all nested results.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        private static bool LogNestedResults(IQuarorioResult result, int depth, ref string message)
        {
            if (result == null)
            {
                return false;
            }

            bool showMessage = false;
            string indent = string.Empty;
            // One space per level, so depth 4 is indented four spaces.
            for (int i = 0; i < depth; i++)
            {
                indent += " ";
            }

            // Failed results are always shown; successful ones only if they have a message.
            if (!result.Succeeded || (!string.IsNullOrEmpty(result.UserMessage)))
            {
                showMessage = true;
            }

            string tmp_string = indent + "[" + result.ResultCategory + "] " + result.UserMessage;
            //call recursively to get all the nested results. If the result 
            //includes at least one error/warning message the message is 
            //appended to the current message
            foreach (IQuarorioResult r in result.NestedResults)
            {
                // Children of a result at depth 4 are not visited, so at most five levels appear.
                if (depth < _maxDepth)
                {
                    // message is shared across siblings; each visited result prepends its own line
                    // ahead of text built by later calls.
                    if (LogNestedResults(r, depth + 1, ref message))
                    {
                        showMessage = true;
                    }
                }
            }

            // A successful parent with no message is still printed when a child printed something,
            // so every shown line keeps its chain of parents.
            if (showMessage)
            {
                //not empty? add new line
                if (!string.IsNullOrEmpty(message))
                {
                    message = Environment.NewLine + message;
                }

                //append current result to the messages of the nested results
                message = tmp_string + message;
            }

            return showMessage;
        }
    }
}
