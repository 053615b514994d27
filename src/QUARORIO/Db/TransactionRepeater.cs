/*
 * Runs a caller's code block again and again while it throws InvalidOperationException or an
 * IRetryableException, sleeping a random interval between attempts. A per-call Counter allows at
 * most ten attempts; after the tenth failure it logs the exception and, depending on the
 * ExceptionBehaviour passed in, either rethrows or returns a fallback value. Other exception types
 * escape on the first attempt without any retry. The Run overloads differ only in the delegate
 * shape they accept, so out and ref values can pass through the retry loop; void forms take
 * ExceptionBehaviour<int> and use it only to decide whether to rethrow.
 */
using System;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Db
{
	public static partial class TransactionRepeater
	{

		/// <summary>
		/// Says what a Run call does once retries run out: rethrow, return a fixed value, or return
		/// a value computed from the exception.
		/// </summary>
		public readonly struct ExceptionBehaviour<T>
		{

			/// <summary>
			/// The delegate receives the final caught exception and supplies the result returned by
			/// Run.
			/// </summary>
			public ExceptionBehaviour(ExceptionConverterDelegate<T> valueProvider)
			{
				_strategy = Strategy.HandleAndCallDelegate;
				_valueToReturn = default;
				_valueProvider = valueProvider;
			}

			private ExceptionBehaviour(T value)
			{
				_strategy = Strategy.HandleAndReturnValue;
				_valueToReturn = value;
				_valueProvider = null;
			}

			/// <summary>
			/// EscalateException has the value 0, so a default-initialised ExceptionBehaviour
			/// escalates.
			/// </summary>
			private enum Strategy
			{
				EscalateException,
				HandleAndReturnValue,
				HandleAndCallDelegate
			}

			private readonly Strategy _strategy;

			private readonly T _valueToReturn;

			private readonly ExceptionConverterDelegate<T> _valueProvider;

			/// <summary>
			/// Lets a caller pass a plain value, e.g. 0 or null, as the fallback result.
			/// </summary>
			public static implicit operator ExceptionBehaviour<T>(T value)
			{
				return new ExceptionBehaviour<T>(value);
			}

			/// <summary>
			/// Lets the EscalateException marker be passed for any T; it converts to the default
			/// instance, which escalates.
			/// </summary>
			public static implicit operator ExceptionBehaviour<T> (ExceptionBehaviourEscalate c)
			{
				return s_Escalate;
			}

			public bool NeedsEscalation => (_strategy == Strategy.EscalateException);



			/// <summary>
			/// Run calls this only when NeedsEscalation is false; a direct call on an escalating
			/// instance rethrows ex.
			/// </summary>
			public T GetValueFor(Exception ex)
			{
				switch (_strategy)
				{
					case Strategy.HandleAndReturnValue:
						return _valueToReturn;
					case Strategy.HandleAndCallDelegate:
						return _valueProvider(ex);
					default:
						throw ex;
				}
			}

			/// <summary>
			/// Never assigned, so it holds the default value whose strategy is EscalateException.
			/// </summary>
			private static readonly ExceptionBehaviour<T> s_Escalate;

			public static ExceptionBehaviour<T> CreateForResult(T value)
			{
				return new ExceptionBehaviour<T>(value);
			}

		}

		/// <summary>
		/// Marker that converts to the behaviour which rethrows once the retry limit is reached.
		/// </summary>
		public readonly struct ExceptionBehaviourEscalate { }

		/// <summary>
		/// Ready-made behaviours: rethrow at the limit, return 0, or turn the exception into an
		/// error result through QuarorioResultFactory.GetErrorFromException.
		/// </summary>
		public static readonly ExceptionBehaviourEscalate EscalateException;
		public static readonly ExceptionBehaviour<int> SupressException = 0;
		public static readonly ExceptionBehaviour<IQuarorioResult> ReportExceptionAsQuarorioResult = new ExceptionBehaviour<IQuarorioResult>(QuarorioResultFactory.GetErrorFromException);

		/// <summary>
		/// Each delegate shape below has a matching Run overload that forwards the same out and ref
		/// arguments into the block.
		/// </summary>
		public delegate T CodeBlock<T>();
		public delegate T CodeBlockOut1<T, TO1>(out TO1 out1);
		public delegate T CodeBlockOut2<T, TO1, TO2>(out TO1 out1, out TO2 out2);
		public delegate T CodeBlockOut3<T, TO1, TO2, TO3>(out TO1 out1, out TO2 out2, out TO3 out3);
		public delegate T CodeBlockOut4<T, TO1, TO2, TO3, TO4>(out TO1 out1, out TO2 out2, out TO3 out3, out TO4 out4);
		public delegate T CodeBlockRef1Out1<T, TR1, TO1>(ref TR1 ref1, out TO1 out1);
		public delegate T CodeBlockRef1<T, TR1>(ref TR1 ref1);
		public delegate T CodeBlockRef2<T, TR1, TR2>(ref TR1 ref1, ref TR2 ref2);

		public delegate void CodeBlockVoid();
		public delegate void CodeBlockVoidOut1<TO1>(out TO1 out1);
		public delegate void CodeBlockVoidRef2<TR1, TR2>(ref TR1 ref1, ref TR2 ref2);



		/// <summary>
		/// Used by HandleAndCallDelegate to build the fallback result from the final exception.
		/// </summary>
		public delegate T ExceptionConverterDelegate<T>(Exception ex);

		/// <summary>
		/// A mutable struct kept in a local variable of each Run call, so its count and random
		/// source live for that one call; copying it would make the copy count on its own.
		/// </summary>
		private struct Counter
		{
			/// <summary>
			/// The block runs at most ten times, and each pause is at most 1,000,000 ticks, which
			/// is 0.1 seconds.
			/// </summary>
			private const int _maxTransactionRetryCount = 10;
			private const long _maxDelayTicks = 1000*1000;

			private int _databaseRetryCount;
			private Random _randomDelayProvider;

			/// <summary>
			/// Creates the random source on first use, seeded from a new Guid, then sleeps a
			/// uniform random time between 0 and 0.1 seconds.
			/// </summary>
			public void NextIteration()
			{
				if (_randomDelayProvider == null) _randomDelayProvider = new Random(RandomTools.SeedFromGuid(Guid.NewGuid()));
				Thread.Sleep(new TimeSpan((long) (_randomDelayProvider.NextDouble()*_maxDelayTicks)));
			}

			/// <summary>
			/// Counts this failure first: failures 1 to 9 give Continue, and the tenth makes the
			/// count 10, which hits the limit, logs, and yields Rethrow or Return depending on
			/// onException.
			/// </summary>
			public Instruction HandleException<T>(Exception ex, ExceptionBehaviour<T> onException)
			{
				_databaseRetryCount ++;
				if (_databaseRetryCount >= _maxTransactionRetryCount)
				{
					Logging.Log(ex, ColorProofProductThread.None, "TransactionRepeater has reached retry limit.");
					if (onException.NeedsEscalation) return Instruction.Rethrow;
					return Instruction.Return;
				}
				return Instruction.Continue;
			}
		}

		private enum Instruction
		{
			Rethrow,
			Return,
			Continue
		}

		/// <summary>
		/// The only exit paths are a successful return from the block, a rethrow, or the fallback
		/// value from onException.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T>(ExceptionBehaviour<T> onException, CodeBlock<T> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock();
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							// Reached after the tenth failure when onException does not escalate.
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				// The pause is reached only on Continue; success, Return and Rethrow all leave the
				// loop first.
				counter.NextIteration();
			} while(true);
		}

        [System.Diagnostics.DebuggerStepThrough]
        public static void Run(ExceptionBehaviour<int> onException, CodeBlockVoid codeBlock)
        {
            Counter counter = new Counter();
            do
            {
                try
                {
                    codeBlock();
                    return;
                }
                catch (Exception ex) when (ex is InvalidOperationException or IRetryableException)
                {
                    switch (counter.HandleException(ex, onException))
                    {
                        case Instruction.Rethrow:
                            throw;
                        case Instruction.Return:
                            return;
                        case Instruction.Continue:
                            break;
                        default:
                            throw;
                    }
                }

                counter.NextIteration();
            } while (true);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static T Run<T, TO1>(ExceptionBehaviour<T> onException, out TO1 out1, CodeBlockOut1<T, TO1> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(out out1);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		/// <summary>
		/// Same as the single-out form, with both outs reset to default on the Return path.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TO1, TO2>(ExceptionBehaviour<T> onException, out TO1 out1, out TO2 out2, CodeBlockOut2<T, TO1, TO2> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(out out1, out out2);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							out2 = default;
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		/// <summary>
		/// Same pattern for three outs.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TO1, TO2, TO3>(ExceptionBehaviour<T> onException, out TO1 out1, out TO2 out2, out TO3 out3, CodeBlockOut3<T, TO1, TO2, TO3> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(out out1, out out2, out out3);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							out2 = default;
							out3 = default;
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		/// <summary>
		/// Same pattern for four outs.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TO1, TO2, TO3, TO4>(ExceptionBehaviour<T> onException, out TO1 out1, out TO2 out2, out TO3 out3, out TO4 out4, CodeBlockOut4<T, TO1, TO2, TO3, TO4> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(out out1, out out2, out out3, out out4);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							out2 = default;
							out3 = default;
							out4 = default;
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TR1>(ExceptionBehaviour<T> onException, ref TR1 ref1, CodeBlockRef1<T, TR1> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(ref ref1);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TR1, TR2>(ExceptionBehaviour<T> onException, ref TR1 ref1, ref TR2 ref2, CodeBlockRef2<T, TR1, TR2> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(ref ref1, ref ref2);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static void Run<TR1, TR2>(ExceptionBehaviour<int> onException, ref TR1 ref1, ref TR2 ref2, CodeBlockVoidRef2<TR1, TR2> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					codeBlock(ref ref1, ref ref2);
					return;
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							return;
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static T Run<T, TR1, TO1>(ExceptionBehaviour<T> onException, ref TR1 ref1, out TO1 out1, CodeBlockRef1Out1<T, TR1, TO1> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					return codeBlock(ref ref1, out out1);
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							return onException.GetValueFor(ex);
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static void Run<TO1>(ExceptionBehaviour<int> onException, out TO1 out1, CodeBlockVoidOut1<TO1> codeBlock)
		{
			Counter counter = new Counter();
			do
			{
				try
				{
					codeBlock(out out1);
					return;
				}
				catch(Exception ex) when (ex is InvalidOperationException or IRetryableException)
				{
					switch(counter.HandleException(ex, onException))
					{
						case Instruction.Rethrow:
							throw;
						case Instruction.Return:
							out1 = default;
							return;
						case Instruction.Continue:
							break;
						default:
							throw;
					}
				}

				counter.NextIteration();
			} while(true);
		}

	}
}
