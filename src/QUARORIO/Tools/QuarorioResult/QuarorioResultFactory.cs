/*
 * Builds result trees of QuarorioResult and QuarorioContextResult objects with a chosen category
 * and type, and nests child results under a parent through NestedResults. The error builders
 * capture a stack trace and attach it as a Trace child whose UserMessage is the trace text. The
 * wrapping overloads then append the inner result after that child. DegradeResult, CombineResult
 * and CorrectResult work on existing trees: the first two add children, while CorrectResult builds
 * a new context result whose category, type, args and message are derived from the direct
 * children. DegradeResult on a failed input and CombineResult change and return the object passed
 * in rather than a new one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;
using System.Diagnostics;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Class QuarorioResultFactory
    /// </summary>
    [ComVisible(false)]
    public static class QuarorioResultFactory
    {
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static IQuarorioResult GetResult(IQuarorioResultCategory category, IQuarorioResultType type)
        {
            // The constructor throws ArgumentException when category is Unspecified. For
            // non-Success categories it copies the type's UserMessage if that is non-empty, and
            // only the Error category captures the current stack trace.
            return new QuarorioResult(category, type);
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="ex">Exception</param>
        /// <returns></returns>
        public static IQuarorioResult GetResult(IQuarorioResultCategory category, Exception ex)
        {
            // The constructor reads ex.Message and ex.StackTrace, so ex must not be null. The type
            // becomes QuarorioResultType.Exception, and when the exception has no stack trace the
            // current call stack is used instead.
            return new QuarorioResult(category, ex);
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static IQuarorioResult GetResult(string xml, out IQuarorioResult result)
        {
            // Both XML overloads forward their arguments unchanged to OperationResult and return
            // what it returns.
            return OperationResult.GetResult(xml, out result);
        }

        /// <summary>
        /// Gets the result XML.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetResultXml(IQuarorioResult result, out string resultXml)
        {
            return OperationResult.GetResultXml(result, out resultXml);
        }

        /// <summary>
        /// Gets the context result.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="type">The type.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult GetContextResult(IQuarorioResultCategory category,
                                                                              IQuarorioResultType type, object context)
        {
            // The context object is stored as given and is readable through Context; category and
            // type follow the same constructor rules as GetResult.
            return new QuarorioContextResult(category, type, context);
        }

        /// <summary>
        /// Gets the succeeded.
        /// </summary>
        /// <returns></returns>
        public static IQuarorioResult GetSuccess(string userMessage)
        {
            // The constructor never copies a user message for the Success category, so the message
            // has to be assigned after construction; a null userMessage is stored as null.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
            result.UserMessage = userMessage;
            return result;
        }

        /// <summary>
        /// Gets the succeeded.
        /// </summary>
        /// <returns></returns>
        public static IQuarorioResult GetSuccess()
        {
            // UserMessage stays at its String.Empty default because Success results take no
            // message from their type.
            return new QuarorioResult(QuarorioResultCategory.Success, QuarorioResultType.Success);
        }

        /// <summary>
        /// Gets the trace.
        /// </summary>
        /// <param name="resultType">Type of the result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetTrace(IQuarorioResultType resultType)
        {
            // Trace and Warning results take the type's non-empty UserMessage but get no stack
            // trace, since only the Error category captures one.
            return new QuarorioResult(QuarorioResultCategory.Trace, resultType);
        }

        /// <summary>
        /// Gets the warning.
        /// </summary>
        /// <param name="resultType">Type of the result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetWarning(IQuarorioResultType resultType)
        {
            return new QuarorioResult(QuarorioResultCategory.Warning, resultType);
        }

        /// <summary>
        /// Gets the custom warning.
        /// </summary>
        /// <param name="customErrorText">The custom error text.</param>
        /// <returns></returns>
        public static IQuarorioResult GetCustomWarning(string customErrorText)
        {
            // Assigning after construction replaces whatever message the Custom type supplied.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.Custom);
            result.UserMessage = customErrorText;
            return result;
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="resultType">Type of the result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetError(IQuarorioResultType resultType)
        {
            // The Error category makes the constructor capture a stack trace. StackTrace is
            // internal to QuarorioResult, so the concrete class is used here instead of the
            // interface.
            QuarorioResult result = new QuarorioResult(QuarorioResultCategory.Error, resultType);
            QuarorioResult trace = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);

            // The trace child carries the stack text as its UserMessage; the fallback builds a
            // fresh trace only when the constructor left it empty.
            if (!string.IsNullOrEmpty(result.StackTrace))
            {
                trace.UserMessage = result.StackTrace;
            }
            else
            {
                StackTrace stackTrace = new StackTrace();
                trace.UserMessage = stackTrace.ToString();
            }

            // After this the error has exactly one nested result, the Trace child at index 0.
            result.NestedResults.Add(trace);
            return result;
        }

        /// <summary>
        /// Gets the custom error.
        /// </summary>
        /// <param name="customErrorText">The custom error text.</param>
        /// <returns></returns>
        public static IQuarorioResult GetCustomError(string customErrorText)
        {
            // This has the same shape as GetError but with the Custom type: the text becomes the
            // error's own message, and the Trace child below holds the stack trace.
            QuarorioResult result = new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.Custom);
            result.UserMessage = customErrorText;

            QuarorioResult trace = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);
            if (!string.IsNullOrEmpty(result.StackTrace))
            {
                trace.UserMessage = result.StackTrace;
            }
            else
            {
                StackTrace stackTrace = new StackTrace();
                trace.UserMessage = stackTrace.ToString();
            }

            result.NestedResults.Add(trace);

            return result;
        }

        /// <summary>
        /// Gets the trace.
        /// </summary>
        /// <param name="resultType">Type of the result that has failed.</param>
        /// <param name="innerResult">Result object to wrap with this error.</param>
        /// <returns></returns>
        public static IQuarorioResult GetTrace(IQuarorioResultType resultType, IQuarorioResult innerResult)
        {
            // innerResult is checked before anything is built, so a null argument throws without
            // creating a partial result.
            if (innerResult == null) throw new ArgumentNullException("innerResult");

            IQuarorioResult result = GetTrace(resultType);

            // An error-level entry goes to the System.Diagnostics.Trace listeners on every call.
            Trace.TraceError(String.Format("{0}: {1}: {2}",
                "QuarorioResultFactory", "GetTrace", "QuarorioResultFactory: failed to create trace instance"));

            // The inner result is appended after any children the builder already added.
            result.NestedResults.Add(innerResult);
            return result;
        }

        /// <summary>
        /// Gets the warning.
        /// </summary>
        /// <param name="resultType">Type of the result.</param>
        /// <param name="innerResult">The inner result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetWarning(IQuarorioResultType resultType, IQuarorioResult innerResult)
        {
            // The null check comes first here as well, before the warning is created.
            if (innerResult == null) throw new ArgumentNullException("innerResult");

            IQuarorioResult result = GetWarning(resultType);

            Trace.TraceError(String.Format("{0}: {1}: {2}",
                "QuarorioResultFactory", "GetWarning", "QuarorioResultFactory: failed to create warning instance"));

            // A warning has no stack-trace child, so innerResult becomes the only child, at index
            // 0.
            result.NestedResults.Add(innerResult);
            return result;
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="resultType">Type of the result that has failed.</param>
        /// <param name="innerResult">Result object to wrap with this error.</param>
        /// <returns></returns>
        public static IQuarorioResult GetError(IQuarorioResultType resultType, IQuarorioResult innerResult)
        {
            if (innerResult == null) throw new ArgumentNullException("innerResult");

            // This reuses GetError, so the stack-trace Trace child is added before innerResult,
            // giving the children [Trace child, innerResult].
            IQuarorioResult result = GetError(resultType);

            Trace.TraceError(String.Format("{0}: {1}: {2}",
                "QuarorioResultFactory", "GetError", "QuarorioResultFactory: failed to create error instance"));

            result.NestedResults.Add(innerResult);
            return result;
        }

        /// <summary>
        /// Gets the custom error.
        /// </summary>
        /// <param name="customErrorText">The custom error text.</param>
        /// <param name="innerResult">The inner result.</param>
        /// <returns></returns>
        public static IQuarorioResult GetCustomError(string customErrorText, IQuarorioResult innerResult)
        {
            if (innerResult == null) throw new ArgumentNullException("innerResult");

            // GetCustomError already adds its Trace child, so innerResult lands at index 1.
            IQuarorioResult result = GetCustomError(customErrorText);

            Trace.TraceError(String.Format("{0}: {1}: {2}",
                "QuarorioResultFactory", "GetCustomError", "QuarorioResultFactory: failed to create error instance"));

            result.NestedResults.Add(innerResult);
            return result;
        }

        /// <summary>
        /// Gets the error from exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static IQuarorioResult GetErrorFromException(Exception ex)
        {
            // The exception constructor sets the type to Exception and takes UserMessage from
            // ex.Message. The stack trace comes from ex, or from the current call stack when ex
            // has none.
            QuarorioResult result = new QuarorioResult(QuarorioResultCategory.Error, ex);
            QuarorioResult trace = new QuarorioResult(QuarorioResultCategory.Trace, QuarorioResultType.Custom);

            // The Trace child records the exception's own stack where it has one, so the nested
            // trace points at where the exception came from rather than at this factory.
            if (!string.IsNullOrEmpty(result.StackTrace))
            {
                trace.UserMessage = result.StackTrace;
            }
            else
            {
                StackTrace stackTrace = new StackTrace();
                trace.UserMessage = stackTrace.ToString();
            }

            result.NestedResults.Add(trace);
            return result;
        }

        /// <summary>
        /// Gets the warning from exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static IQuarorioResult GetWarningFromException(Exception ex)
        {
            // The warning takes its message from ex.Message, and its stack trace comes from the
            // exception or from the current stack.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Warning, ex);

            // The child is a full Error result whose message is ex.ToString(), and it carries its
            // own Trace child, giving the tree Warning, then Error, then Trace. Because that
            // direct child IsError, CorrectResult applied to this warning yields an Error-category
            // result of type Custom.
            IQuarorioResult trace = GetCustomError(ex.ToString());
            result.NestedResults.Add(trace);
            return result;
        }

        /// <summary>
        /// Gets the trace from exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static IQuarorioResult GetTraceFromException(Exception ex)
        {
            // This uses the same layout as GetWarningFromException but with the Trace category:
            // Trace, then Error holding ex.ToString(), then its stack-trace Trace child.
            IQuarorioResult result = new QuarorioResult(QuarorioResultCategory.Trace, ex);

            IQuarorioResult trace = GetCustomError(ex.ToString());
            result.NestedResults.Add(trace);
            return result;
        }

        /// <summary>
        /// Degrades the result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="subResult">The sub result.</param>
        /// <returns></returns>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResult DegradeResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result, QUARORIO.Interfaces.QuarorioResult.IQuarorioResult subResult)
        {
            // A succeeded result is replaced rather than changed. The returned error has the
            // message "Error during processing", a stack-trace child and then subResult, and the
            // original result is not attached to it.
            if (result.Succeeded)
            {
                QUARORIO.Interfaces.QuarorioResult.IQuarorioResult newResult = GetCustomError("Error during processing");
                newResult.NestedResults.Add(subResult);
                return newResult;
            }

            // Any non-Success result keeps its category and stays the same instance; subResult is
            // appended to its children in place.
            result.NestedResults.Add(subResult);
            return result;
        }

        /// <summary>
        /// Corrects the result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult CorrectResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
        {
            // The category starts at Success and escalates through the direct children only:
            // Success can become Warning or Error, Warning can become Error, and Error never
            // changes. The outer result's own category is not consulted.
            IQuarorioResultCategory category = QuarorioResultCategory.Success;
            IQuarorioResultType type = QuarorioResultType.Success;
            IQuarorioResultArgs arg = null;
            List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> context=new List<IQuarorioResult>();
            List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> errors = new List<IQuarorioResult>();
            List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> warnings = new List<IQuarorioResult>();

            foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult childResult in result.NestedResults)
            {
                // Only the first error sets type and args, because later errors find the category
                // already at Error. For example, the children [Warning W, Error E1, Error E2] give
                // category Error, type and args from E1, errors [E1, E2] and warnings [W].
                if (childResult.IsError)
                {
                    if ((category == QuarorioResultCategory.Success) || (category == QuarorioResultCategory.Warning))
                    {
                        category = QuarorioResultCategory.Error;

                        type = childResult.Type;
                        arg = childResult.Result;
                    }
                    errors.Add(childResult);
                }
                else if (childResult.IsWarning)
                {
                    // A warning sets type and args only while nothing worse has been seen, so an
                    // earlier error keeps its type.
                    if (category == QuarorioResultCategory.Success)
                    {
                        category = QuarorioResultCategory.Warning;

                        type = childResult.Type;
                        arg = childResult.Result;
                    }
                    warnings.Add(childResult);
                }
                else if (childResult.Succeeded)
                {
                    // A successful child supplies type and args only while type is still the
                    // Success singleton, so a failure seen earlier keeps precedence. Trace
                    // children match none of the branches and only appear in NestedResults.
                    if (type == QuarorioResultType.Success)
                    {
                        type = childResult.Type;
                        arg = childResult.Result;
                    }
                    context.Add(childResult);
                }
            }

            // The category is never Unspecified here, so the constructor cannot throw. For Warning
            // and Error it seeds UserMessage from the type's message, and for Error it also
            // captures a stack trace.
            QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult contextResult = new QuarorioContextResult(category, type);
            // Args set on the outer result take precedence over those picked from the children.
            if (result.Result != null)
            {
                contextResult.Result = result.Result;
            }
            else
            {
                contextResult.Result = arg;
            }

            // Children are added by reference, so the new result shares them with the input rather
            // than cloning them.
            foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult res in result.NestedResults)
            {
                contextResult.NestedResults.Add(res);
            }

            // The messages of the chosen list are appended after the seed, each followed by a
            // space: errors "A" and "B" after an empty seed give "A B ". With no warning, error or
            // success children, the category stays Success and Context is an empty list.
            if (contextResult.IsWarning)
            {
                contextResult.Context = warnings;
                warnings.ForEach(delegate(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult r) { contextResult.UserMessage += r.UserMessage + " "; });
            }
            else if (contextResult.IsError)
            {
                contextResult.Context = errors;
                errors.ForEach(delegate(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult r) { contextResult.UserMessage += r.UserMessage + " "; });
            }
            else if (contextResult.Succeeded)
            {
                contextResult.Context = context;
                context.ForEach(delegate(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult r) { contextResult.UserMessage += r.UserMessage + " "; });
            }

            // A non-null Context already set on an input context result replaces the list chosen
            // above, but the UserMessage built from that list is kept.
            if (result is QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult)
            {
                QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult cR = result as QUARORIO.Interfaces.QuarorioResult.IQuarorioContextResult;
                if (cR.Context != null)
                {
                    contextResult.Context = cR.Context;
                }
            }
            return contextResult;
        }

        /// <summary>
        /// Combines the result.
        /// </summary>
        /// <param name="mainResult">The main result.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResult CombineResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult mainResult, QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
        {
            // Only the children of result are moved over; result itself, its category and its
            // message are not added, and mainResult is changed in place.
            foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult res in result.NestedResults)
            {
                mainResult.NestedResults.Add(res);
            }
            return mainResult;
        }
    }
}
