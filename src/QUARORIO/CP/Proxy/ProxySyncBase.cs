/*
 * Handles each call made through a proxy to a synchronized target: it runs the call through the
 * abstract ProcessMessage and, around that call, takes locks and reports changes.
 * SyncProcessMessage is the single entry point. It classifies the called method (getter, setter,
 * Load/Save or other, plus attribute flags) once and caches the result in a TargetInfo shared per
 * owner type. Unless the thread is a background thread or the method opts out, it locks the record
 * of the nearest ancestor whose validation base is marked root, using the writer lock when the
 * call is a write. After a write, it builds ProxyArgs from use-case attributes and passes them to
 * the owner's Bundler.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using QUARORIO.BasicTools.Caches;
using QUARORIO.CP.Validation;

namespace QUARORIO.CP.Proxy
{
	internal abstract class ProxySyncBase<M>
	{
		/// <summary>
		/// Default latency given to ProxyArgs when a member does not carry exactly one
		/// BundlerLatencyPeriod attribute.
		/// </summary>
		private const int LatCont = 10;

		/// <summary>
		/// Keyed by the target's OwnerType, with one dictionary per closed type M. Entries start
		/// empty and are filled lazily with method and validation-base data.
		/// </summary>
		private static readonly Dictionary<Type, TargetInfo> s_targetInfoCache = new Dictionary<Type, TargetInfo>();

		private static readonly object s_targetInfoCacheLock = new object();

		/// <summary>
		/// Enables the owner-change trace in BeforeExecution.
		/// </summary>
		private bool _dbFLG = false;

		private readonly object _target;
		private readonly SyncControlRecord _record;
		private readonly Type _type;
		private readonly TargetInfo _targetInfo;

		/// <summary>
		/// The thread that last ran a non-getter, non-thread-safe call. BeforeExecution replaces
		/// it, so it follows the latest such caller and not the creating thread.
		/// </summary>
		private Thread _owner;

		protected abstract M ProcessMessage(M msg);

		public object Target
		{
			get { return _target; }
		}

		/// <summary>
		/// Indexed by the integer value of UpdateBase. An entry is true where that enum field
		/// carries ValidationRootElement with Root set.
		/// </summary>
		private static readonly bool[] s_UpdateBaseIsRoot;
		/// <summary>
		/// Maps an (UpdateBase, UpdateUseCase) pair to the UpdateGroup member named Base_UseCase.
		/// Pairs with no such member stay at default(UpdateGroup).
		/// </summary>
		private static readonly UpdateGroup[,] s_lut;
		/// <summary>
		/// Arrays are sized to the largest enum value plus one, so a negative enum value would
		/// index outside them. Example: if UpdateBase has A, UpdateUseCase has B and UpdateGroup
		/// defines A_B, then s_lut[A, B] is A_B.
		/// </summary>
		static ProxySyncBase()
		{
			UpdateBase[] updateBaseValues = (UpdateBase[]) Enum.GetValues(typeof(UpdateBase));
			int arrlenUB = GetMax(updateBaseValues) + 1;
			s_UpdateBaseIsRoot = new bool[arrlenUB];
			// GetFields also returns the enum's instance value__ field, and the IsLiteral check
			// skips it.
			foreach (FieldInfo fieldInfo in typeof(UpdateBase).GetFields())
			{
				if (fieldInfo.IsLiteral)
				{
					bool isRoot = false;
					object[] att = fieldInfo.GetCustomAttributes(typeof(ValidationRootElement), false);
					if (att != null && att.Length != 0)
					{
						isRoot = ((ValidationRootElement) att[0]).Root;
					}
					s_UpdateBaseIsRoot[(int) fieldInfo.GetValue(null)] = isRoot;
				}
			}


			UpdateUseCase[] updateUseCaseValues = (UpdateUseCase[]) Enum.GetValues(typeof(UpdateUseCase));
			int arrlenUC = GetMax(updateUseCaseValues) + 1;
			s_lut = new UpdateGroup[arrlenUB, arrlenUC];
			foreach (UpdateBase ubase in updateBaseValues)
			{
				string groupPrefix = ubase.ToString() + "_";
				foreach (UpdateUseCase useCase in updateUseCaseValues)
				{
					string member = groupPrefix + useCase.ToString();
					// IsDefined is case-sensitive, so only names whose case matches exactly are
					// mapped, even though Parse ignores case.
					if (Enum.IsDefined(typeof(UpdateGroup), member))
					{
						s_lut[(int) ubase, (int) useCase] = (UpdateGroup) Enum.Parse(typeof(UpdateGroup), member, true);
					}
				}
			}
		}

		/// <summary>
		/// Starts at 0, so an empty array or one with only negative values gives 0.
		/// </summary>
		private static int GetMax<T>(T[] values)
		{
			int maxBx = 0;
			foreach (T value in values)
			{
				int idx = Convert.ToInt32(value);
				if (idx > maxBx)
				{
					maxBx = idx;
				}
			}
			return maxBx;
		}

		/// <summary>
		/// Both arguments must be non-null. Only a SyncItemBase target gets a record, a type and a
		/// TargetInfo. Any other target leaves them null, and every call on it goes straight to
		/// ProcessMessage.
		/// </summary>
		public ProxySyncBase(object target, Thread owner)
		{
			_target = target;
			_owner = owner;

			if (_target == null || _owner == null)
			{
				throw new ArgumentException();
			}
			if (_target is SyncItemBase)
			{
				_record = ((SyncItemBase)_target).Record;
				_type = _record.OwnerType;
			}
			TargetInfo info = (_type != null) ? GetTargetInfoForType(_type) : null;
			_targetInfo = info;
		}

		/// <summary>
		/// Returns the shared TargetInfo for a type. On the first request it creates an empty one
		/// and inserts it under the cache lock.
		/// </summary>
		private static TargetInfo GetTargetInfoForType(Type t)
		{
			TargetInfo info = null;
			lock (s_targetInfoCacheLock)
			{
				if (!s_targetInfoCache.TryGetValue(t, out info))
				{
					info = new TargetInfo();
					s_targetInfoCache.Add(t, info);
				}
			}
			return info;
		}

		/// <summary>
		/// Order matters here. Classification and the owner update happen before locking. The lock
		/// is released in finally even if ProcessMessage throws. Notification runs only after the
		/// lock is released, and only for writes. If Lock returns false, the call still runs, just
		/// without a lock.
		/// </summary>
		public M SyncProcessMessage(M msg, MethodInfo calledMethod, object args)
		{
			if (_owner == null)
			{
				throw new ArgumentException();
			}
			if (IsTargetToBeIgnored())
			{
				return ProcessMessage(msg);
			}
			bool isWriteOperation = false;


			// The first caller for a method computes its classification, while concurrent callers
			// for the same method wait for that result.
			TargetMethodInfo info = GetMethodInfo(calledMethod);
			if (info != null)
			{
				if (info.HasProxyIgnoreAttribute)
				{
					return ProcessMessage(msg);
				}
				BeforeExecution(info);
				isWriteOperation = IsWriteOperation(args, info, calledMethod);
			}

			SyncControlRecord rootRecord = null;
			bool isLocked = false;
			// Background threads never lock. Foreground threads lock unless the method carries
			// MethodSolveProxyLock with Ignore set.
			if (IsProxyLockRequired(info))
			{
				rootRecord = GetValidationRootRecord();
				if (rootRecord != null)
				{
					isLocked = rootRecord.Lock(isWriteOperation);
				}
			}
			M retVal;
			try
			{
				retVal = ProcessMessage(msg);
			}
			finally
			{
				if (isLocked)
				{
					rootRecord.Unlock(isWriteOperation);
				}
			}

			if (isWriteOperation)
			{
				AfterExecution(calledMethod, info);
			}

			return retVal;
		}

		internal static void ClearProxyCache_ForTest()
		{
			lock (s_targetInfoCacheLock)
			{
				s_targetInfoCache.Clear();
			}
		}

		private bool IsProxyLockRequired(TargetMethodInfo info)
		{
			bool retVal = !Thread.CurrentThread.IsBackground;
			if (retVal)
			{
				if (info != null && info.IsMethodSolveProxyLockIgnore)
				{
					retVal = false;
				}
			}
			return retVal;
		}

		/// <summary>
		/// A target is ignored when it has no record (it is not a SyncItemBase) or its record has
		/// IgnoreProxy set. An ignored call gets no classification, lock or notification.
		/// </summary>
		private bool IsTargetToBeIgnored()
		{
			if (_record == null || _type == null)
			{
				return true;
			}
			if (_record.IgnoreProxy)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// On a miss, the cache returns a placeholder. This caller then evaluates the method and
		/// stores the real info, and disposing the placeholder wakes any waiters. If evaluation
		/// throws, disposal removes the placeholder so a later call can retry.
		/// </summary>
		private TargetMethodInfo GetMethodInfo(MethodInfo calledMethod)
		{
			TargetMethodInfo info = _targetInfo.GetTargetMethodInfo(calledMethod);

			if (!info.IsInitialized)
			{
				using (info as IDisposable)
				{
					info = EvaluateCalledMethod(calledMethod);
					_targetInfo.StoreTargetMethodInfo(calledMethod, info);
				}
			}

			return info;
		}

		/// <summary>
		/// The called method may be an interface or base member. It is resolved to the method on
		/// the owner type so that attributes are read from the class. Example: for IFoo.set_X
		/// called on class Foo, the interface map yields Foo.set_X.
		/// </summary>
		private TargetMethodInfo EvaluateCalledMethod(MethodBase called)
		{
			//again called method is the access object method - if we are on property bag we are actually calling the same name in the badk object and not the wrapper
			//Hence additional resolution for the method;
			MethodInfo mi = called as MethodInfo;
			if (called != null && called.DeclaringType != _type && _type.IsClass)
			{
				if (called.DeclaringType.IsInterface)
				{
					InterfaceMapping mapping = _type.GetInterfaceMap(called.DeclaringType);
					int ix = Array.IndexOf<MethodBase>(mapping.InterfaceMethods, called);
					if (ix >= 0)
					{
						mi = mapping.TargetMethods[ix];
					}
				}
				else
				{
					mi = _type.GetMethod(called.Name, Array.ConvertAll<ParameterInfo, Type>(called.GetParameters(),
						delegate(ParameterInfo p) { return p.ParameterType; }));
				}
			}

			TargetMethodInfo.MethodRole role = TargetMethodInfo.MethodRole.Regular;
			TargetMethodInfo.MethodFlags flags = TargetMethodInfo.MethodFlags.None;
			PropertyInfo calledProp = null;
			if (mi != null)
			{
				object[] att = ReflectionCache.GetCustomAttributes(mi, typeof(ProxyIgnoreAttribute), true);
				if (att != null && att.Length != 0)
				{
					flags |= TargetMethodInfo.MethodFlags.HasProxyIgnoreAttribute;
				}

				if (ThreadSafeAttribute.IsThreadSafe(mi))
				{
					flags |= TargetMethodInfo.MethodFlags.IsThreadSafe;
				}

				att = ReflectionCache.GetCustomAttributes(mi, typeof(MethodSolveProxyLock), false);
				if (att != null && att.Length != 0 && ((MethodSolveProxyLock) att[0]).Ignore)
				{
					flags |= TargetMethodInfo.MethodFlags.IsMethodSolveProxyLockIgnore;
				}

				string calledName = called.Name;
				// Accessors are recognized by IsSpecialName and the get_ or set_ prefix. Extra
				// parameters make them Parametrized. Example: set_Item(int, object) has 2
				// parameters, so it becomes ParametrizedSetter.
				if (mi.IsSpecialName)
				{
					int paramCount = called.GetParameters().Length;
					if (calledName.StartsWith("get_"))
					{
						role = (paramCount == 0) ? TargetMethodInfo.MethodRole.RegularGetter : TargetMethodInfo.MethodRole.ParametrizedGetter;
					}
					else if (calledName.StartsWith("set_"))
					{
						role = (paramCount == 1) ? TargetMethodInfo.MethodRole.RegularSetter : TargetMethodInfo.MethodRole.ParametrizedSetter;
					}
				}

				if (role == TargetMethodInfo.MethodRole.Regular)
				{
					//odd but it is needed for CIE2PCS - there we have set the curves value when transfering the values from LUTs
					if (calledName == "Load" || calledName == "Save")
					{
						role = TargetMethodInfo.MethodRole.LoadSave;
					}
				}

				// The property name is the accessor name without its four-character set_ prefix.
				// The synchronize flag is decided on the owner type's property. CalledProperty
				// comes from the declaring type, whose getter reads the old value and whose
				// attributes supply the use cases.
				if (role == TargetMethodInfo.MethodRole.RegularSetter || role == TargetMethodInfo.MethodRole.ParametrizedSetter)
				{
					string propName = calledName.Substring(4);
					if (SyncPropertyAttribute.ShouldSynchronize(_type.GetProperty(propName)))
					{
						flags |= TargetMethodInfo.MethodFlags.ShouldSynchronizeProperty;
					}
					calledProp = called.DeclaringType.GetProperty(propName);
				}
			}

			return new TargetMethodInfo(mi, role, calledProp, flags);
		}

		/// <summary>
		/// Getters skip every check. Load and Save throw unless the current thread is named
		/// GlobalCache. Any other non-getter, non-thread-safe call moves ownership to the calling
		/// thread.
		/// </summary>
		private void BeforeExecution(TargetMethodInfo info)
		{
			if (info.Role == TargetMethodInfo.MethodRole.RegularGetter)
			{
				return;
			}
			if (info.Role == TargetMethodInfo.MethodRole.LoadSave)
			{
				if (Thread.CurrentThread.Name != "GlobalCache")
				{
					throw new Exception("The object usage is not thread-safe!");
				}
			}
			else
			{
				if (info.Role != TargetMethodInfo.MethodRole.RegularGetter
					&& info.Role != TargetMethodInfo.MethodRole.ParametrizedGetter
					&& !info.IsThreadSafe)
				{
					Thread onRun = Thread.CurrentThread;
					if (!ReferenceEquals(_owner, onRun))
					{
						if (_dbFLG)
						{
							System.Diagnostics.Trace.WriteLine(String.Format("Owner changed in proxy (MethodName: {0} owner: {1}, current: {2}",
								info.InstanceMethod.Name, _owner.ManagedThreadId.ToString(), onRun.ManagedThreadId.ToString()));
						}
						_owner = onRun;
					}
				}
			}
		}

		/// <summary>
		/// A plain setter is a write only when its property is marked for synchronization and the
		/// value changes, compared with Equals, and a throwing getter counts as null. Example:
		/// setting 5 over 5 is not a write, while setting 5 over null is. Any other non-getter call
		/// is a write when it, or the interface member it implements, has a defined use case.
		/// </summary>
		private bool IsWriteOperation(object newVal, TargetMethodInfo info, MethodInfo calledMethod)
		{
			if (info.Role == TargetMethodInfo.MethodRole.RegularGetter)
			{
				return false;
			}
			if (info.Role == TargetMethodInfo.MethodRole.RegularSetter)
			{
				if (info.HasSyncronizePropertyAttribute)
				{
					object oldVal = null;
					try
					{
						oldVal = info.CalledProperty.GetValue(_target, null);
					}
					catch (Exception)
					{
						oldVal = null;
					}
					if (oldVal == null && newVal != null || oldVal != null && !oldVal.Equals(newVal))
					{
						return true;
					}
				}
				return false;
			}
			UpdateCaseTime[] retVal = GetUpdateUseCaseForFunction(calledMethod);
			return (retVal != null && retVal.Length != 0);
		}

		/// <summary>
		/// Nothing is sent without a Bundler. Each non-null ProxyArgs is delivered on its own, and
		/// a Bundler exception is traced without stopping the rest or reaching the caller.
		/// </summary>
		private void AfterExecution(MethodInfo calledMethod, TargetMethodInfo info)
		{
			if (info == null || _record.Owner.Bundler == null)
			{
				return;
			}
			ProxyArgs[] args = GetProxyEventArguments(calledMethod, info);
			if (args == null)
			{
				return;
			}
			foreach (ProxyArgs arg in args)
			{
				if (arg != null)
				{
					try
					{
						_record.Owner.Bundler.ParameterChange(this, arg);
					}
					catch (Exception)
					{
						System.Diagnostics.Trace.WriteLine("Proxy change exception");
					}
				}
			}
		}

		/// <summary>
		/// Finds the nearest matching validation base and the root record, then maps each use case
		/// through s_lut to an UpdateGroup with its latency. Every ProxyArgs is created for the
		/// root's owner. Any exception is traced and yields null, so no notification is sent.
		/// </summary>
		private ProxyArgs[] GetProxyEventArguments(MethodInfo calledMethod, TargetMethodInfo info)
		{
			ProxyArgs[] retVal = null;
			SyncControlRecord valRoot;
			UpdateBase updateBase = UpdateBase.NoElement;
			try
			{
				ValidationBaseCarrier vBaseCarrier = GetUpdateBase(_targetInfo, calledMethod.DeclaringType, _record,
					delegate(ValidationBase x) { return (x != null); });

				if (vBaseCarrier.IsEmpty || vBaseCarrier.Validation.Base == UpdateBase.NoElement)
				{
					return null;
				}
				updateBase = vBaseCarrier.Validation.Base;
				valRoot = GetValidationRootRecord();
				if (valRoot == null)
				{
					return null;
				}

				UpdateCaseTime[] ucases;
				if (info.Role == TargetMethodInfo.MethodRole.RegularSetter)
				{
					ucases = GetUpdateUseCaseForProperty(info.CalledProperty);
				}
				else
				{
					ucases = GetUpdateUseCaseForFunction(calledMethod);
				}
				if (ucases != null)
				{
					retVal = Array.ConvertAll(ucases,
						delegate(UpdateCaseTime x)
							{ return new ProxyArgs(valRoot.Owner, s_lut[(int) updateBase, (int) x.useCase], x.latencyPeriod); });
				}
			}
			catch (NullReferenceException e)
			{
				System.Diagnostics.Trace.WriteLine("Fatal Proxy Error (NullReferenceException) \n" + updateBase + "\n" + e.Message);
				return null;
			}
			catch (IndexOutOfRangeException ex)
			{
				System.Diagnostics.Trace.WriteLine("Fatal Proxy Error (IndexOutOfRangeException) \n" + updateBase + "\n" + ex.Message);
				return null;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("Fatal Proxy Error (Exception) \n" + updateBase + "\n" + ex.Message);
				return null;
			}
			return retVal;
		}

		/// <summary>
		/// Reads the use cases from the property's own attributes. If there are none, it retries on
		/// the same-named property of the interface the setter implements, recursing until a level
		/// has use cases or no interface member is found.
		/// </summary>
		private UpdateCaseTime[] GetUpdateUseCaseForProperty(PropertyInfo pInfo)
		{
			if (pInfo == null)
			{
				return null;
			}
			UpdateCaseTime[] retVal = GetUpdateUseCase(
				ReflectionCache.GetCustomAttributes(pInfo, typeof(BundlerLatencyPeriod), false),
				pInfo.GetCustomAttributes(typeof(ValidationUseCase), false));
			MethodInfo interfaceSetter = retVal == null ? GetInterfaceMethod(pInfo.GetSetMethod(true)) : null;
			return interfaceSetter == null ? retVal : GetUpdateUseCaseForProperty(interfaceSetter.DeclaringType.GetProperty(pInfo.Name));
		}

		/// <summary>
		/// Performs the same search as for properties: first the method's own attributes, then the
		/// interface member it implements.
		/// </summary>
		private UpdateCaseTime[] GetUpdateUseCaseForFunction(MethodInfo calledMethod)
		{
			if (calledMethod == null)
			{
				return null;
			}
			UpdateCaseTime[] retVal = GetUpdateUseCase(
				calledMethod.GetCustomAttributes(typeof(BundlerLatencyPeriod), false),
				ReflectionCache.GetCustomAttributes(calledMethod, typeof(ValidationUseCase), false));
			MethodInfo interfaceMethod = retVal == null ? GetInterfaceMethod(calledMethod) : null;
			return interfaceMethod == null ? retVal : GetUpdateUseCaseForFunction(interfaceMethod);
		}

		/// <summary>
		/// The interface member a class method implements. Under Mono the call message names the
		/// class method where .NET names the interface member called, and the use cases are on the
		/// interface members.
		/// </summary>
		private static MethodInfo GetInterfaceMethod(MethodInfo method)
		{
			if (method == null || method.DeclaringType.IsInterface)
			{
				return null;
			}
			foreach (Type iface in method.DeclaringType.GetInterfaces())
			{
				InterfaceMapping mapping = method.DeclaringType.GetInterfaceMap(iface);
				int ix = Array.IndexOf(mapping.TargetMethods, method);
				if (ix >= 0)
				{
					return mapping.InterfaceMethods[ix];
				}
			}
			return null;
		}

		/// <summary>
		/// Builds one entry for each use case other than NotDefined, all with one latency: LatCont
		/// unless exactly one BundlerLatencyPeriod is present. Example: three use cases, one of
		/// them NotDefined, give an array of 3 trimmed to 2. If all are NotDefined, the result is
		/// null.
		/// </summary>
		private UpdateCaseTime[] GetUpdateUseCase(object[] timeAtts, object[] useAtts)
		{
			int latencyPeriod = LatCont;
			if (timeAtts != null && timeAtts.Length == 1)
			{
				latencyPeriod = ((BundlerLatencyPeriod) timeAtts[0]).LatencyTime;
			}

			UpdateCaseTime[] retVal = null;
			if (useAtts != null && useAtts.Length != 0)
			{
				int index = 0;
				foreach (ValidationUseCase useCase in useAtts)
				{
					if (useCase.UseCase != UpdateUseCase.NotDefined)
					{
						if (retVal == null)
						{
							retVal = new UpdateCaseTime[useAtts.Length];
						}
						retVal[index].useCase = useCase.UseCase;
						retVal[index].latencyPeriod = latencyPeriod;
						index++;
					}
				}
				if (index > 0 && index < useAtts.Length)
				{
					Array.Resize(ref retVal, index);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Looks up the called type's validation base. If the called type has none, it tries the
		/// proxy's own owner type, and it caches the answers, null included. If match rejects the
		/// base, the search repeats on the parent record with that parent's type. The result holds
		/// the first record up the chain whose base matches, or Empty at the top.
		/// </summary>
		private ValidationBaseCarrier GetUpdateBase(TargetInfo targetInfo, Type calledType, SyncControlRecord targetAssociated, Predicate<ValidationBase> match)
		{
			//local field
			ValidationBase valBase;
			if (!targetInfo.TryGetValidationBase(calledType, out valBase))
			{
				valBase = GetValidationBaseStatically(calledType);
				if (valBase == null && _type != calledType)
				{
					if (!targetInfo.TryGetValidationBase(_type, out valBase))
					{
						valBase = GetValidationBaseStatically(_type);
						targetInfo.StoreValidationBase(_type, valBase);
					}
				}
				targetInfo.StoreValidationBase(calledType, valBase);
			}

			if (match(valBase))
			{
				return new ValidationBaseCarrier(valBase, targetAssociated);
			}

			//parent filed
			if (targetAssociated != null)
			{
				SyncControlRecord parentRec = targetAssociated.ParentRecord;
				if (parentRec != null)
				{
					Type type = parentRec.OwnerType;
					var info = GetTargetInfoForType(type);
					return GetUpdateBase(info, type, parentRec, match);
				}
			}
			return ValidationBaseCarrier.Empty;
		}

		/// <summary>
		/// The root record is the nearest record, starting with this target's own, whose base is
		/// flagged in s_UpdateBaseIsRoot. The result is null when there is no such record, and then
		/// no lock is taken.
		/// </summary>
		private SyncControlRecord GetValidationRootRecord()
		{
			return GetUpdateBase(_targetInfo, _type, _record,
				delegate(ValidationBase x) { return x != null && s_UpdateBaseIsRoot[(int) x.Base]; })
				.AssociatedRecord;
		}

		/// <summary>
		/// An interface's own ValidationBase is used first. Otherwise the first implemented
		/// interface that carries one wins, in GetInterfaces order. A class's own attributes are
		/// not read.
		/// </summary>
		private ValidationBase GetValidationBaseStatically(Type calledType)
		{
			object[] att = null;
			if (calledType.IsInterface)
			{
				att = ReflectionCache.GetCustomAttributes(calledType, typeof(ValidationBase), false);
			}
			if (att == null || att.Length == 0)
			{
				Type[] ifaceTypes = calledType.GetInterfaces();
				for (int i = 0; i < ifaceTypes.Length; i++)
				{
					att = ReflectionCache.GetCustomAttributes(ifaceTypes[i], typeof(ValidationBase), false);
					if (att != null && att.Length != 0)
					{
						break;
					}
				}
			}
			ValidationBase retVal = null;
			if (att != null && att.Length != 0)
			{
				retVal = (ValidationBase) att[0];
			}
			return retVal;
		}

		#region Utility nested classes

		/// <summary>
		/// Real cache entries report initialized. Only the placeholder reports false and blocks
		/// waiters.
		/// </summary>
		internal class DelayedInitializeable
		{
			public virtual bool IsInitialized
			{
				get { return true; }
			}

			public virtual void WaitUntilInitialized()
			{
			}
		}

		#region Target test records

		/// <summary>
		/// Cached classification of one called method: the resolved implementing method, its role,
		/// the property for setters, and attribute flags.
		/// </summary>
		internal class TargetMethodInfo: DelayedInitializeable
		{
			[Flags]
			public enum MethodFlags
			{
				None = 0x00,
				HasProxyIgnoreAttribute = 0x01,
				IsThreadSafe = 0x02,
				ShouldSynchronizeProperty = 0x04,
				IsMethodSolveProxyLockIgnore = 0x08,
			}

			public enum MethodRole
			{
				Regular = 0,
				RegularGetter,
				ParametrizedGetter,
				RegularSetter,
				ParametrizedSetter,
				LoadSave,
			}

			public readonly MethodInfo InstanceMethod;
			public readonly MethodRole Role;
			public readonly PropertyInfo CalledProperty;
			private readonly MethodFlags _flags;

			/// <summary>
			/// Used by the placeholder, whose fields stay at their defaults.
			/// </summary>
			protected TargetMethodInfo()
			{
			}

			public TargetMethodInfo(MethodInfo instanceMethod, MethodRole role, PropertyInfo calledProperty, MethodFlags flags)
			{
				InstanceMethod = instanceMethod;
				Role = role;
				CalledProperty = calledProperty;
				_flags = flags;
			}

			public bool HasProxyIgnoreAttribute
			{
				get { return (_flags & MethodFlags.HasProxyIgnoreAttribute) != MethodFlags.None; }
			}

			public bool IsThreadSafe
			{
				get { return (_flags & MethodFlags.IsThreadSafe) != MethodFlags.None; }
			}

			public bool HasSyncronizePropertyAttribute
			{
				get { return (_flags & MethodFlags.ShouldSynchronizeProperty) != MethodFlags.None; }
			}

			public bool IsMethodSolveProxyLockIgnore
			{
				get { return (_flags & MethodFlags.IsMethodSolveProxyLockIgnore) != MethodFlags.None; }
			}
		}

		#endregion

		/// <summary>
		/// Per-type cache of validation bases by type and of classifications by called method. Each
		/// dictionary has its own lock.
		/// </summary>
		private class TargetInfo
		{
			private readonly Dictionary<Type, ValidationBase> _updateBaseCache = new Dictionary<Type, ValidationBase>();
			private readonly object _updateBaseCacheLock = new object();

			private readonly Dictionary<MethodBase, TargetMethodInfo> _methodCache = new Dictionary<MethodBase, TargetMethodInfo>();
			private readonly object _methodCacheLock = new object();

			public bool TryGetValidationBase(Type calledType, out ValidationBase valBase)
			{
				lock (_updateBaseCacheLock)
				{
					return _updateBaseCache.TryGetValue(calledType, out valBase);
				}
			}

			public void StoreValidationBase(Type calledType, ValidationBase valBase)
			{
				lock (_updateBaseCacheLock)
				{
					_updateBaseCache[calledType] = valBase;
				}
			}

			/// <summary>
			/// On a miss, it inserts a placeholder and returns it, which makes the caller the
			/// evaluator. On a placeholder hit, it waits outside the lock and then looks up again.
			/// The placeholder may have been removed after a failure, and in that case this caller
			/// becomes the evaluator.
			/// </summary>
			public TargetMethodInfo GetTargetMethodInfo(MethodBase calledMethod)
			{
				TargetMethodInfo retVal = null;
				do
				{
					lock (_methodCacheLock)
					{
						if (!_methodCache.TryGetValue(calledMethod, out retVal))
						{
							retVal = new TargetMethodInfoUninitialized(this, calledMethod);
							_methodCache.Add(calledMethod, retVal);
							return retVal;
						}
					}
					if (!retVal.IsInitialized)
					{
						retVal.WaitUntilInitialized();
					}
				} while (!retVal.IsInitialized);
				return retVal;
			}

			public void StoreTargetMethodInfo(MethodBase calledMethod, TargetMethodInfo targetMethodInfo)
			{
				lock (_methodCacheLock)
				{
					_methodCache[calledMethod] = targetMethodInfo;
				}
			}

			/// <summary>
			/// Removes the entry only while it is still this placeholder, so a real entry already
			/// stored is kept.
			/// </summary>
			private void RemoveUninitializedTargetMethodInfo(MethodBase calledMethod, TargetMethodInfoUninitialized dummy)
			{
				lock (_methodCacheLock)
				{
					TargetMethodInfo temp = null;
					if (_methodCache.TryGetValue(calledMethod, out temp))
					{
						if (ReferenceEquals(temp, dummy))
						{
							_methodCache.Remove(calledMethod);
						}
					}
				}
			}

			/// <summary>
			/// Marks a method whose classification is in progress. Other threads block on its event
			/// until it is disposed.
			/// </summary>
			private class TargetMethodInfoUninitialized : TargetMethodInfo, IDisposable
			{
				private readonly TargetInfo _container;
				private readonly MethodBase _calledMethod;
				private readonly ManualResetEvent _initializationPhase = new ManualResetEvent(false);

				public override bool IsInitialized
				{
					get { return false; }
				}

				private int _isDisposed;

				public TargetMethodInfoUninitialized(TargetInfo container, MethodBase calledMethod)
				{
					_container = container;
					_calledMethod = calledMethod;
				}

				~TargetMethodInfoUninitialized()
				{
					DoDispose(false);
				}

				public void Dispose()
				{
					DoDispose(true);
				}

				/// <summary>
				/// Runs once. Adding int.MinValue makes the waiter count negative so later waiters
				/// skip waiting, and the previous count shows who is still inside. The event is set
				/// to release waiters and is closed here only if none remain. Example: with 2
				/// waiters the count goes to MinValue+2, and the decrement that reaches MinValue
				/// closes the event.
				/// </summary>
				private void DoDispose(bool disposeCalled)
				{
					if (Interlocked.Exchange(ref _isDisposed, 1) == 0)
					{
						int waits = Interlocked.Add(ref _isWaiting, _waitProhibited) - _waitProhibited;
						_container.RemoveUninitializedTargetMethodInfo(_calledMethod, this);
						_initializationPhase.Set();
						if (disposeCalled && waits == 0)
						{
							_initializationPhase.Close();
							GC.SuppressFinalize(this);
						}
					}
				}

				private int _isWaiting;
				private const int _waitProhibited = int.MinValue;

				/// <summary>
				/// The count is positive only before disposal; after disposal the wait is skipped.
				/// The decrement that returns the count to exactly int.MinValue comes from the last
				/// waiter, which closes the event.
				/// </summary>
				public override void WaitUntilInitialized()
				{
					try
					{
						if (Interlocked.Increment(ref _isWaiting) > 0)
						{
							_initializationPhase.WaitOne();
						}
					}
					finally
					{
						if (Interlocked.Decrement(ref _isWaiting) == _waitProhibited)
						{
							_initializationPhase.Close();
						}
					}
				}
			}
		}


		/// <summary>
		/// collects the ValidationBase and related Owner record
		/// </summary>
		private struct ValidationBaseCarrier
		{
			public static readonly ValidationBaseCarrier Empty
				= new ValidationBaseCarrier(null, null);

			public readonly ValidationBase Validation;
			public readonly SyncControlRecord AssociatedRecord;

			public ValidationBaseCarrier(ValidationBase validation, SyncControlRecord associatedRecord)
			{
				Validation = validation;
				AssociatedRecord = associatedRecord;
			}

			/// <summary>
			/// True only when both parts are null, as with Empty.
			/// </summary>
			public bool IsEmpty
			{
				get { return Validation == null && AssociatedRecord == null; }
			}
		}
		
		/// <summary>
		/// One use case paired with the latency from BundlerLatencyPeriod, or LatCont when none
		/// applies.
		/// </summary>
		private struct UpdateCaseTime
		{
			public UpdateUseCase useCase;
			public int latencyPeriod;
		}

		#endregion
	}
}
