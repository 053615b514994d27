/*
 * Wraps a Tools-level result and adds a CPTypes view of it: an enum result type and an enum
 * category are worked out once in the constructor and cached, while messages, nested results,
 * success flags and arguments are read from and written to the wrapped result. A result is either
 * wrapped from an existing one, built from an exception, or built from a category and a type
 * through the Tools factory. The last path also looks up a localized user message for the type.
 * Error results built from a type, and exception results whose exception has no stack trace, keep
 * the call stack from construction time in StackTrace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BasicTools.Logging;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.QuarorioResult;

namespace QUARORIO.CPTypes.QuarorioResult
{
	/// <summary>
	/// a wrapper for IQuarorioResult instances to support a quarorio-typed enum result type
	/// </summary>
	[LogAttribute("Result")]
	public class QuarorioResult : IQuarorioResult, QUARORIO.Interfaces.QuarorioResult.IQuarorioResult, IComparable<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult>, IEquatable<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult>
	{
		/// <summary>
		/// Most public members delegate to this Tools-level result; it is assigned once, in a
		/// constructor.
		/// </summary>
		private readonly QUARORIO.Interfaces.QuarorioResult.IQuarorioResult _result;
		/// <summary>
		/// Kept only in this wrapper and never passed on to the wrapped result.
		/// </summary>
		private object _tag;
		/// <summary>
		/// Exception stack trace
		/// </summary>
		internal string StackTrace
		{
			get
			{
				return _stackTrace;
			}
		}
		/// <summary>
		/// Stays empty for results wrapped from an existing result, because that constructor never
		/// sets it.
		/// </summary>
		private readonly string _stackTrace = string.Empty;

		private readonly QuarorioResultType _resultTypeEnum;
		private readonly QuarorioResultCategory _category;


		/// <summary>
		/// Compares the Tools category against each of the five known values in turn; any other
		/// category object maps to Unspecified.
		/// </summary>
		private static QuarorioResultCategory ConvertCategory(IQuarorioResultCategory category)
		{
			if (category == QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Unspecified)
				return QuarorioResultCategory.Unspecified;
			if (category == QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Trace)
				return QuarorioResultCategory.Trace;
			if (category == QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Success)
				return QuarorioResultCategory.Success;
			if (category == QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Error)
				return QuarorioResultCategory.Error;
			if (category == QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Warning)
				return QuarorioResultCategory.Warning;

			return QuarorioResultCategory.Unspecified;
		}

		/// <summary>
		/// Converts in the opposite direction, before the Tools factory is called; any value
		/// outside the five members falls back to Unspecified.
		/// </summary>
		private static IQuarorioResultCategory ConvertResultCategory(QuarorioResultCategory category)
		{
			switch (category)
			{
				case QuarorioResultCategory.Unspecified:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Unspecified;
				case QuarorioResultCategory.Success:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Success;
				case QuarorioResultCategory.Trace:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Trace;
				case QuarorioResultCategory.Warning:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Warning;
				case QuarorioResultCategory.Error:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Error;
				default:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultCategory.Unspecified;
			}
		}


		/// <summary>
		/// Only four Tools types have a counterpart in the enum; any other type, including the
		/// Tools Custom type, becomes Custom.
		/// </summary>
		private static QuarorioResultType ConvertResultType(IQuarorioResultType resultType)
		{
			if (resultType == QUARORIO.Tools.QuarorioResult.QuarorioResultType.Success)
				return QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.Success;
			if (resultType == QUARORIO.Tools.QuarorioResult.QuarorioResultType.Exception)
				return QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.Exception;
			if (resultType == QUARORIO.Tools.QuarorioResult.QuarorioResultType.UnknownError)
				return QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.UnknownError;
			if (resultType == QUARORIO.Tools.QuarorioResult.QuarorioResultType.SucceededWithWarning)
				return QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.SucceededWithWarning;

			return QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.Custom;
		}
		private static IQuarorioResultType ConvertResultType(QuarorioResultType type)
		{
			switch (type)
			{
				case QuarorioResultType.Success:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.Success;
				case QuarorioResultType.Exception:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.Exception;
				case QuarorioResultType.Custom:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.Custom;
				case QuarorioResultType.UnknownError:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.UnknownError;
				case QuarorioResultType.SucceededWithWarning:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.SucceededWithWarning;
				// These types exist only in the CPTypes enum. The wrapped result records them as
				// Custom, while _resultTypeEnum keeps the exact value.
				case QuarorioResultType.UnspecTrace:
				case QuarorioResultType.UnspecWarning:
				case QuarorioResultType.JobElementNotAllowedToAddAsChildError:
				case QuarorioResultType.FrameLayoutError:
				case QuarorioResultType.InvalidLicense:
				case QuarorioResultType.SerializationError:
				case QuarorioResultType.DeserializationError:
				case QuarorioResultType.InvalidArgument:
				case QuarorioResultType.InvalidObjectState:
					//Neue Result Typen in internen Result Typ konvertieren
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.Custom;
				default:
					return QUARORIO.Tools.QuarorioResult.QuarorioResultType.Custom;
			}
		}

		/// <summary>
		/// The explicit interface members answer from the fields cached at construction, not from
		/// the wrapped result.
		/// </summary>
		QuarorioResultType IQuarorioResult.ResultType
		{
			get { return _resultTypeEnum; }
		}
		QuarorioResultCategory IQuarorioResult.Category
		{
			get { return _category; }
		}

		/// <remarks>
		/// QuarorioResult constructor wrapping an existing result.
		/// </remarks>
		public QuarorioResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
		{
			// The result must not be null, because its category and type are read at once.
			_result = result;
			_category = ConvertCategory(result.ResultCategory);
			_resultTypeEnum = ConvertResultType(result.Type);
		}


		/// <summary>
		/// QuarorioResult constructor for any exceptions.
		/// </summary>
		/// <param name="category">The QuarorioResultCategory category (not exception and not success)</param>
		/// <param name="ex">The exceptions.</param>
		public QuarorioResult(QuarorioResultCategory category, Exception ex)
		{
			// Both building constructors reject Unspecified; Trace, Success, Warning and Error are
			// accepted.
			if (category == QuarorioResultCategory.Unspecified)
			{
				throw new ArgumentException("QuarorioResult constructor: invalid result category passed!", "category");
			}

			IQuarorioResultCategory cat = ConvertResultCategory(category);
			_result = QUARORIO.Tools.QuarorioResult.QuarorioResultFactory.GetResult(cat, ex);
			_category = category;
			// The type is set to Exception whatever the category, so a Warning or Trace built from
			// an exception still reports Exception.
			_resultTypeEnum = QuarorioResultType.Exception;
			// Any exception thrown while reading the stack trace is swallowed. _stackTrace then
			// stays empty, so the fallback below runs.
			try
			{
				_stackTrace = ex.StackTrace;
			}
			catch (Exception)
			{
			}

			// An exception that was created but never thrown has no stack trace; in that case the
			// current call stack at construction is stored.
			if (string.IsNullOrEmpty(_stackTrace))
			{
				global::System.Diagnostics.StackTrace st = new global::System.Diagnostics.StackTrace();
				_stackTrace = st.ToString();
			}
		}
		/// <remarks>
		/// QuarorioResult constructor for any types of failures
		/// </remarks>
		public QuarorioResult(QuarorioResultCategory category, QuarorioResultType resultType)
		{
			if (category == QuarorioResultCategory.Unspecified)
			{
				throw new ArgumentException("QuarorioResult constructor: invalid result category passed!", "category");
			}

			IQuarorioResultCategory cat = ConvertResultCategory(category);
			IQuarorioResultType type = ConvertResultType(resultType);

			_result = QUARORIO.Tools.QuarorioResult.QuarorioResultFactory.GetResult(cat, type);
			_category = category;
			_resultTypeEnum = resultType;

			// Success results get no resource text here, so a success keeps whatever message the
			// Tools factory gave it.
			if (QuarorioResultCategory.Success != category)
			{
				// Builds the resource key from the enum type name and member name, for example
				// "QuarorioResultType_FrameLayoutError".
				string name = resultType.GetType().ToString();
				// Strips the namespace, so "QUARORIO.CPTypes.QuarorioResult.QuarorioResultType"
				// becomes "QuarorioResultType".
				name = name.Substring(name.LastIndexOf('.') + 1);
				string resource = name + "_" + resultType.ToString();
				string message = string.Empty;
				// Types that have no case here, such as SerializationError and
				// DeserializationError, leave message empty.
				switch (resource)
				{
					case "QuarorioResultType_Custom":
						message = CPTypes.Properties.Resources.QuarorioResultType_Custom;
						break;
					case "QuarorioResultType_DefaultSettingsNotPresent":
						message = CPTypes.Properties.Resources.QuarorioResultType_DefaultSettingsNotPresent;
						break;
					case "QuarorioResultType_Exception":
						message = CPTypes.Properties.Resources.QuarorioResultType_Exception;
						break;
					case "QuarorioResultType_FrameLayoutError":
						message = CPTypes.Properties.Resources.QuarorioResultType_FrameLayoutError;
						break;
					case "QuarorioResultType_FrameVerticalTranslationNotAllowedWarning":
						message = CPTypes.Properties.Resources.QuarorioResultType_FrameVerticalTranslationNotAllowedWarning;
						break;
					case "QuarorioResultType_InvalidInputParam":
						message = CPTypes.Properties.Resources.QuarorioResultType_InvalidInputParam;
						break;
					case "QuarorioResultType_InvalidLicense":
						message = CPTypes.Properties.Resources.QuarorioResultType_InvalidLicense;
						break;
					case "QuarorioResultType_InvalidNullInputParam":
						message = CPTypes.Properties.Resources.QuarorioResultType_InvalidNullInputParam;
						break;
					case "QuarorioResultType_JobDataCorrupted":
						message = CPTypes.Properties.Resources.QuarorioResultType_JobDataCorrupted;
						break;
					case "QuarorioResultType_JobElementNotAllowedToAddAsChildError":
						message = CPTypes.Properties.Resources.QuarorioResultType_JobElementNotAllowedToAddAsChildError;
						break;
					case "QuarorioResultType_OutOfMemory":
						message = CPTypes.Properties.Resources.QuarorioResultType_OutOfMemory;
						break;
					case "QuarorioResultType_SucceededWithWarning":
						message = CPTypes.Properties.Resources.QuarorioResultType_SucceededWithWarning;
						break;
					case "QuarorioResultType_UnableToGetProfileInfo":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnableToGetProfileInfo;
						break;
					case "QuarorioResultType_UnexpectedOperation":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnexpectedOperation;
						break;
					case "QuarorioResultType_UnknownError":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnknownError;
						break;
					case "QuarorioResultType_UnknownFatalError":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnknownFatalError;
						break;
					case "QuarorioResultType_UnspecTrace":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnspecTrace;
						break;
					case "QuarorioResultType_UnspecWarning":
						message = CPTypes.Properties.Resources.QuarorioResultType_UnspecWarning;
						break;
					case "QuarorioResultType_WrongIPAddress":
						message = CPTypes.Properties.Resources.QuarorioResultType_WrongIPAddress;
						break;
					case "QuarorioResultType_WrongProfileInfo":
						message = CPTypes.Properties.Resources.QuarorioResultType_WrongProfileInfo;
						break;
					case "QuarorioResultType_InvalidArgument":
						// InvalidArgument reuses the text of InvalidNullInputParam.
						message = CPTypes.Properties.Resources.QuarorioResultType_InvalidNullInputParam;
						break;
					case "QuarorioResultType_InvalidObjectState":
						// InvalidObjectState gets a fixed English text instead of a resource
						// string.
						message = "InvalidObjectState";
						break;
				}

				// Writes a trace line only when no text was found. An empty message is still
				// assigned below, replacing any message the factory set.
				Trace.WriteLineIf(string.IsNullOrEmpty(message), string.Format("QuarorioResult constructor: no text for given Result Type: {0} found in resources!", resultType.ToString()));
				if (message != null)
				{
					_result.UserMessage = message;
				}
			}

			// _stackTrace still holds its initial empty value at this point. So every Error built
			// through this constructor captures the current call stack, while Trace and Warning
			// results keep it empty.
			if (QuarorioResultCategory.Error == category && string.IsNullOrEmpty(_stackTrace))
			{
				global::System.Diagnostics.StackTrace st = new global::System.Diagnostics.StackTrace();
				_stackTrace = st.ToString();
			}
		}
		/// <inheritdoc />
		public string UserMessage
		{
			get
			{
				return _result.UserMessage;
			}
			set
			{
				// Null is stored as an empty string, so this property never sets the wrapped
				// message to null.
				if (value != null)
				{
					_result.UserMessage = value;
				}
				else
				{
					_result.UserMessage = string.Empty;
				}
			}
		}
		/// <inheritdoc />
		public object Tag
		{
			get
			{
				// Unlike the other properties, the tag lives in this wrapper, so two wrappers
				// around the same result can hold different tags.
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
		/// <inheritdoc />
		public IQuarorioResultCategory ResultCategory
		{
			get
			{
				return _result.ResultCategory;
			}
		}

		/// <inheritdoc />
		public IQuarorioResultType Type
		{
			get
			{
				return _result.Type;
			}
		}
		/// <inheritdoc />
		public IList<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> NestedResults
		{
			get
			{
				// Nested results live in the wrapped result; this wrapper keeps no list of its
				// own.
				return _result.NestedResults;
			}
		}
		/// <inheritdoc />
		public bool Succeeded
		{
			get
			{
				return _result.Succeeded;
			}
		}
		/// <inheritdoc />
		public bool IsTrace
		{
			get
			{
				return _result.IsTrace;
			}
		}
		/// <inheritdoc />
		public bool IsWarning
		{
			get
			{
				return _result.IsWarning;
			}
		}
		/// <inheritdoc />
		public bool IsError
		{
			get
			{
				return _result.IsError;
			}
		}
		/// <inheritdoc />
		public IQuarorioResultArgs Result
		{
			get
			{
				return _result.Result;
			}
			set
			{
				_result.Result = value;
			}
		}
		/// <inheritdoc />
		public int CompareTo(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult cresult)
		{
			// Orders results by user message alone, using the culture-sensitive string comparison;
			// category and type play no part.
			return (_result.UserMessage.CompareTo(cresult.UserMessage));
		}

		/// <inheritdoc />
		public bool Equals(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult other)
		{
			// Equality is decided entirely by the wrapped result's own IEquatable implementation,
			// not by this wrapper's cached fields or its tag.
			return ((IEquatable<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult>)_result).Equals(other);
		}
	}
}
