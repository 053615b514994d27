using System;
using BasicTools.Logging;
using QUARORIO.CPTypes.Properties;


namespace QUARORIO.CPTypes.QuarorioResult
{
	/// <summary>
	/// Provides routines around logging QUARORIO-Results.
	/// </summary>
	public static class QuarorioResultLogging
	{
		/// <summary>
		/// Results are visited down to depth 4, which is 5 levels counting the top one. Children of
		/// a depth-4 result are never included.
		/// </summary>
		private const int _maxDepth = 4;

		/// <summary>
		/// Logs the result. If result is Success and there are no nested results nothing will be logged.
		/// </summary>
		/// <param name="result">The result to log.</param>
		/// <param name="thread">The thread Logging.LogMessage(result.UserMessage, thread) is called with</param>
		/// <returns>false if Succeeded and there are no nested results; true otherwise</returns>
		static public bool Log(IQuarorioResult result, ColorProofProductThread thread)
		{
			string message = GetResultMessages(result);
			// Text is produced only for results that did not succeed, or that have such a result
			// below them within the depth limit. Otherwise nothing is logged.
			if (message == string.Empty)
			{
				return false;
			}
			Logging.LogMessage(message, thread);
			return true;
		}


		/// <summary>
		/// Gets the result messages including nested results.
		/// </summary>
		/// <param name="result">The results.</param>
		static public string GetResultMessages(IQuarorioResult result)
		{
			string message = string.Empty;
			LogNestedResults(result, 0, ref message);
			return message;
		}


		/// <summary>
		/// Degrades the result if it has succeeded and attaches subResult to the NestedResults of the result
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="subResult">The sub result.</param>
		/// <returns>result</returns>
		static public IQuarorioResult DegradeResult(IQuarorioResult result, IQuarorioResult subResult)
		{
			// A succeeded result is not changed. A new error is returned instead, holding only
			// subResult, so callers must use the return value.
			if (result.Succeeded)
			{
				IQuarorioResult warning = QuarorioResultFactory.GetCustomError("Error during processing");
				warning.NestedResults.Add(subResult);
				return (warning);
			}
			else
			{
				result.NestedResults.Add(subResult);
				return (result);
			}
		}
		/// <summary>
		/// Adds the nested results of result to mainResult.
		/// </summary>
		/// <param name="mainResult">The main result.</param>
		/// <param name="result">The result whose nested results are added.</param>
		/// <returns>mainResult</returns>
		static public IQuarorioResult CombineResult(IQuarorioResult mainResult, IQuarorioResult result)
		{
			// Only the nested results are moved over. The category and message of result itself
			// are dropped.
			foreach(IQuarorioResult res in result.NestedResults)
			{
				mainResult.NestedResults.Add(res);
			}
			return (mainResult);
		}

		/// <summary>
		/// Logs the result with all nested results (max. depth Quarorio.CPTypes.QuarorioResultLogging._maxDepth).
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="depth">the current depth of recursive calls of LogNestedResults starting with 0.</param>
		/// <param name="message">the message of this result and its nested results with an indentation corresponding to the depth</param>
		/// <returns>true if result is an error; false otherwise</returns>
		static private bool LogNestedResults(IQuarorioResult result, int depth, ref string message)
		{
			// A null result, or a succeeded one without children, adds nothing and does not mark
			// its parent.
			if (result == null ||
				(result.Succeeded && result.NestedResults.Count == 0))
			{
				return false;
			}

			bool isError = false;
			string indent = string.Empty;
			for (int i = 0; i < depth; ++i)
			{
				indent += " ";
			}

			if (!result.Succeeded)
			{
				isError = true;
			}
			// Each line has the form indent + "[Category]" + message, with one space of indent per
			// depth level.
			string current = indent + "[" + result.Category.ToString() + "]" + result.UserMessage + Environment.NewLine;

			// Children are visited before the parent line is prepended, and each entry is
			// prepended to the text built so far. A root with failing children A then B therefore
			// gives "root", " B", " A": the parent comes first and siblings appear in reverse
			// order.
			foreach (IQuarorioResult subResult in result.NestedResults)
			{
				if (depth < _maxDepth)
				{
					if (LogNestedResults(subResult, depth + 1, ref message))
					{
						isError = true;
					}
				}
			}

			if (isError)
			{
				message = current + message;
			}
			return isError;
		}
	}
}
