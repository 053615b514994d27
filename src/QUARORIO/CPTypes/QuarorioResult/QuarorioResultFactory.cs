using System;
using System.Linq;
using System.Diagnostics;

using BasicTools.Logging;

using QUARORIO.Tools.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.CPTypes.QuarorioResult
{
	/// <summary>
	/// The factory to create a new IQuarorioResult object. Mainly used to transform a net exception object
	/// into a valid object of one of the classes implementing IQuarorioResult
	/// </summary>
	[LogAttribute("Result")]
	public static class QuarorioResultFactory
	{
		#region create new instance 
		/// <summary>
		/// Convert a IQuarorioResult object of any kind into a QuarorioResult object.
		/// </summary>
		/// <param name="result">The result.</param>
		public static IQuarorioResult GetResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
		{
			// Wrapping converts the Tools category and type, so CPTypes-specific types of a
			// rewrapped result read as Custom.
			IQuarorioResult quarorioResult = new QuarorioResult(result);
			return quarorioResult;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a success with the given message.
		/// </summary>
		/// <param name="userMessage">The user message.</param>
		public static IQuarorioResult GetSuccess(string userMessage)
		{
			var dm = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
			dm.UserMessage = userMessage;
			return dm;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a success, without any message.
		/// </summary>
		public static IQuarorioResult GetSuccess()
		{
			var dm = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
			return dm;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a trace, without any message.
		/// </summary>
		public static IQuarorioResult GetTrace(QuarorioResultType resultType)
		{
			var dm = new QuarorioResult(QuarorioResultCategory.Trace, resultType);
			return dm;
		}

		/// <summary>
		/// Gets the warning.
		/// </summary>
		/// <param name="resultType">Type of the result.</param>
		public static IQuarorioResult GetWarning(QuarorioResultType resultType)
		{
			var result = new QuarorioResult(QuarorioResultCategory.Warning, resultType);
			// Warnings and errors are written to GenericTrace. Success and trace results are not.
			GenericTrace.StaticTrace(result, TraceLevels.Warning, resultType.ToString());
			return result;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a custom warning (resultType=QuarorioResultType.Custom) with the specified text.
		/// </summary>
		/// <param name="customErrorText">The custom warning text.</param>
		public static IQuarorioResult GetCustomWarning(
			string customErrorText)
		{
			var dm = new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.Custom);
			dm.UserMessage = customErrorText;
			return dm;
		}

		public static IQuarorioResult GetError(
			QuarorioResultType resultType)
		{
			// The Error constructor already captures a stack trace, so the nested trace normally
			// holds that one. The current stack is only a fallback.
			var result = new QuarorioResult(QuarorioResultCategory.Error, resultType);
			GenericTrace.StaticTrace(result, TraceLevels.Error, resultType.ToString());
			IQuarorioResult trace_retrue_stack = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);
			if (!string.IsNullOrEmpty(result.StackTrace))
	        {
				trace_retrue_stack.UserMessage = result.StackTrace;
	        }
			else
			{
				StackTrace current_stack = new StackTrace();
				trace_retrue_stack.UserMessage = current_stack.ToString();			
			}
			// The stack-trace child is always added first. Inner results added by the overloads
			// below come after it.
			result.NestedResults.Add(trace_retrue_stack);

			return result;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a custom error (resultType=QuarorioResultType.Custom) with the specified text.
		/// </summary>
		/// <param name="customErrorText">The custom error text.</param>
		public static IQuarorioResult GetCustomError(
			string customErrorText)
		{
			QuarorioResult dm = new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.Custom);
			// Replaces the resource text that the constructor set for Custom.
			dm.UserMessage = customErrorText;
			GenericTrace.StaticTrace(dm, TraceLevels.Error, customErrorText);
			QuarorioResult trace_returne_stack = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);
			if (!string.IsNullOrEmpty(dm.StackTrace))
			{
				trace_returne_stack.UserMessage = dm.StackTrace;
			}
			else
			{
				StackTrace current_stack = new StackTrace();
				trace_returne_stack.UserMessage = current_stack.ToString();
			}
			dm.NestedResults.Add(trace_returne_stack);
			return dm;
		}

        #endregion

		#region create new instance with inner exception

		/// <summary>
		/// Gets the trace from result.
		/// </summary>
		/// <param name="resultType">Type of the result.</param>
		/// <param name="innerResult">The inner result.</param>
		public static IQuarorioResult GetTrace(
			QuarorioResultType resultType,
			IQuarorioResult innerResult)
		{
			// Checked before anything is built or traced, so a null inner result creates no
			// result.
			if (innerResult == null)
				throw new ArgumentNullException("innerResult");

			IQuarorioResult dm = GetTrace(resultType);

			Trace.WriteLineIf(dm == null, "QuarorioResultFactory: failed to create trace instance");

			dm.NestedResults.Add(innerResult);
			return dm;
		}

		/// <summary>
		/// Gets the warning.
		/// </summary>
		/// <param name="resultType">Type of the result.</param>
		/// <param name="innerResult">The inner result.</param>
		public static IQuarorioResult GetWarning(
			QuarorioResultType resultType,
			IQuarorioResult innerResult)
		{
			if (innerResult == null)
				throw new ArgumentNullException("innerResult");

			IQuarorioResult dm = GetWarning(resultType);

			Trace.WriteLineIf(dm == null, "QuarorioResultFactory: failed to create warning instance");

			dm.NestedResults.Add(innerResult);
			return dm;
		}

		/// <summary>
		/// Gets the error.
		/// </summary>
		/// <param name="resultType">Type of the result.</param>
		/// <param name="innerResult">The inner result.</param>
		public static IQuarorioResult GetError(
			QuarorioResultType resultType,
			IQuarorioResult innerResult)
		{
			if (innerResult == null)
				throw new ArgumentNullException("innerResult");

			IQuarorioResult dm = GetError(resultType);

			Trace.WriteLineIf(dm == null, "QuarorioResultFactory: failed to create error instance");

			dm.NestedResults.Add(innerResult);
			return dm;
		}

		/// <summary>
		/// Gets a QuarorioResult instance that represents a custom error (resultType=QuarorioResultType.Custom) with the specified text.
		/// </summary>
		/// <param name="customErrorText">The custom error text.</param>
		/// <param name="innerResult">The inner result.</param>
		public static IQuarorioResult GetCustomError(string customErrorText, IQuarorioResult innerResult)
		{
			if (innerResult == null)
				throw new ArgumentNullException("innerResult");

			IQuarorioResult dm = GetCustomError(customErrorText);

			Trace.WriteLineIf(dm == null, "QuarorioResultFactory: failed to create error instance");

			dm.NestedResults.Add(innerResult);
			return dm;

		}

		#endregion

		#region create new instance from exception
		/// <summary>
		/// Gets a IQuarorioResult instance that represents an exception.
		/// Inner exceptions are transformed in nested results.
		/// </summary>
		/// <param name="ex">The exception.</param>
		public static IQuarorioResult GetErrorFromException(Exception ex)
		{
			// Recurses once per inner exception, and each level gets its own stack-trace child. An
			// exception A wrapping B yields A[trace, B[trace]]. Logging stops at depth 4, so long
			// chains are cut off there.
			IQuarorioResult quarorioResult = GetErrorFromExceptionInternal(ex);
			if (ex.InnerException != null)
			{
				IQuarorioResult nestedResult = GetErrorFromException(ex.InnerException);
				quarorioResult.NestedResults.Add(nestedResult);
			}
			return quarorioResult;
		}

		/// <summary>
		/// Gets the error from Exception object
		/// </summary>
		/// <param name="ex">The Exception object.</param>
		/// <returns> object of type IQuarorioResult</returns>
		private static IQuarorioResult GetErrorFromExceptionInternal(Exception ex)
		{
			QuarorioResult gResult = new QuarorioResult(QuarorioResultCategory.Error, ex);
			QuarorioResult trace_returne_stack = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);
			if (!string.IsNullOrEmpty(ex.StackTrace))
			{
				trace_returne_stack.UserMessage = ex.StackTrace;
			}
			else
			{
				StackTrace current_stack = new StackTrace();
				trace_returne_stack.UserMessage = current_stack.ToString();
			}
			gResult.NestedResults.Add(trace_returne_stack);
			return gResult;
		}

		/// <summary>
		/// Gets the warning from Exception object
		/// </summary>
		/// <param name="ex">The Exception object.</param>
		/// <returns>object of type IQuarorioResult</returns>
		public static IQuarorioResult GetWarningFromException(Exception ex)
		{
			QuarorioResult gResult = new QuarorioResult(QuarorioResultCategory.Warning, ex);
			// The details are nested as a custom Error, which is also traced at error level.
			// Because of this child, QuarorioResultLogging always includes the warning.
			IQuarorioResult nestedResult = GetCustomError(ex.ToString());
			gResult.NestedResults.Add(nestedResult);
			return gResult;
		}

		/// <summary>
		/// Gets the trace from Exception object
		/// </summary>
		/// <param name="ex">The Exception object.</param>
		/// <returns>object of type IQuarorioResult</returns>
		public static IQuarorioResult GetTraceFromException(Exception ex)
		{
			QuarorioResult gResult = new QuarorioResult(QuarorioResultCategory.Trace, ex);
			IQuarorioResult nestedResult = GetCustomError(ex.ToString());
			gResult.NestedResults.Add(nestedResult);
			return gResult;
		}

		#endregion

		/// <summary>
		/// Corrects the result.
		/// </summary>
		/// <param name="result">The result.</param>
		static public IQuarorioResult CorrectResult(IQuarorioResult result)
		{
			// The corrected result is wrapped again, so CPTypes-specific types read as Custom
			// afterwards.
			return (GetResult(QUARORIO.Tools.QuarorioResult.QuarorioResultFactory.CorrectResult(result)));
		}



		/// <summary>
		/// Combines and correct result.
		/// </summary>
		/// <param name="baseResult">The base result.</param>
		/// <param name="child">The child.</param>
		static public IQuarorioResult CombineAndCorrectResult(IQuarorioResult baseResult, IQuarorioResult child, string parentErrorMessage)
		{
			// child is added to baseResult first, even when a new result is returned. The new
			// result copies baseResult's children but not baseResult itself, so its own message
			// and category are dropped.
			baseResult.NestedResults.Add(child);
			IQuarorioResult combinedResultObject = null;
			// An error outranks a warning, and an existing error or warning on baseResult is kept
			// unchanged. For example, a succeeded base with a warning child gives a new warning
			// whose children are its own stack-trace child, followed by base's children including
			// child.
			if (child.IsError)
			{
				if (baseResult.IsError)
				{ // Gesamtergebnis ist bereits ein Error => unverändert zurück
					return (baseResult);
				}
				else
				{ // Gesamtergebnis ist noch kein Error =>Ergebnis ist nun ein Error
					combinedResultObject = QuarorioResultFactory.GetCustomError(parentErrorMessage);
				}
			}
			else if (child.IsWarning)
			{
				if (baseResult.IsError || baseResult.IsWarning)
				{ // Gesamtergebnis ist bereits ein Error oder Warning => unverändert zurück
					return (baseResult);
				}
				else
				{ // (noch keine Warning vorhanden) Gesamtergebnis ist nun ein Warning
					combinedResultObject = QuarorioResultFactory.GetCustomWarning(parentErrorMessage);
				}
			}
			else
			{  // alle Childs ohne Fehler und Warnings
				return (baseResult);
			}

			// Hinzufügen neuer Warning/Error zum Gesamtergebnis
			foreach (IQuarorioResult child_result in baseResult.NestedResults)
			{
				combinedResultObject.NestedResults.Add(child_result);
			}

			return (combinedResultObject);
		}

	}
}
