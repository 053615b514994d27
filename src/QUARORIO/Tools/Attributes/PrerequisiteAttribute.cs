using QUARORIO.Tools.ControlUtilties;
using System;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// This Attribute is essential for the mechanism of the PrerequisitePortal.
	/// 
	/// A class deriving from PrerequisiteBase which should be managed by the PrerequisitePortal
	/// has to be decorated with this Attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class PrerequisiteAttribute : Attribute
	{
		#region Members
		
		private Type _prerequisiteType;
		private bool _createPrerequisitePerDerivedClass;

		#endregion

		#region Construction

		public PrerequisiteAttribute(Type prerequisiteType, bool createPrerequisitePerDerivedClass)
		{
			_prerequisiteType = prerequisiteType;
			_createPrerequisitePerDerivedClass = createPrerequisitePerDerivedClass;
		}

		#endregion

		#region Properties

		public Type PrerequisiteType
		{
			get
			{
				return _prerequisiteType;
			}
		}

		public bool CreatePrerequisitePerDerivedClass
		{
			get
			{
				return _createPrerequisitePerDerivedClass;
			}
		}

		#endregion

		#region Static Functions

		/// <summary>
		/// This function will enqueue a prerequisite for the specified target.
		/// 
		/// If the prerequisite is needed, it will be obtained from the PrerequisitePortal.
		/// If the prerequisite is already there, it will be skipped.
		/// </summary>
		/// <param name="target">the target which prerequisite has to be created (upon needed)</param>
		/// <param name="priority">a priority for the creation order</param>
		public static void EnqueuePrerequisiteFor(Type target, int priority)
		{
			// GetCustomAttributes returns an empty array, not null, when nothing is found, so an
			// undecorated target enqueues nothing and raises no error.
			var attributes = target.GetCustomAttributes(typeof(PrerequisiteAttribute), true);
			if (attributes == null)
			{
				throw new InvalidOperationException();
			}
			
			// With inheritance on, a type may carry the attribute of its own and of base classes;
			// each one enqueues its own prerequisite.
			foreach (var attr in attributes)
			{
				(attr as PrerequisiteAttribute).EnqueuePrerequisite(target, priority);
			}
		}

		/// <summary>
		/// This function obtains the prerequisite for the specified target.
		/// </summary>
		/// <param name="target">the target which prerequisite has to be created (upon needed)</param>
		/// <returns>Returns the prerequisite which is either it's own class (see attribute parameter createPrerequisitePerDerivedClass) 
		/// or assigned to one of its base classes</returns>
		public static T GetPrerequisiteFor<T>(Type target) where T : class
		{
			var attributes = target.GetCustomAttributes(typeof(PrerequisiteAttribute), true);
			if (attributes == null)
			{
				throw new InvalidOperationException();
			}
			else
			{
				foreach (var attr in attributes)
				{
					// The first attribute whose PrerequisiteType can be assigned to T wins; if
					// none matches, InvalidCastException is thrown rather than returning null.
					if (typeof(T).IsAssignableFrom((attr as PrerequisiteAttribute).PrerequisiteType))
					{
						return (attr as PrerequisiteAttribute).GetPrerequisite<T>(target);
					}
				}
				throw new InvalidCastException();
			}
		}

		#endregion

		#region virtual Function 

		/// <summary>
		/// Two attributes match only when the type is exactly PrerequisiteAttribute and both the
		/// prerequisite type and the per-derived-class flag agree; derived attribute types fall
		/// back to the default Match.
		/// </summary>
		public override bool Match(object obj)
		{
			if (obj.GetType() == typeof(PrerequisiteAttribute))
			{
				var toCompare = (PrerequisiteAttribute)obj;
				var ret = _prerequisiteType == toCompare._prerequisiteType && 
						  _createPrerequisitePerDerivedClass == toCompare._createPrerequisitePerDerivedClass;
				return ret;
			}
			return base.Match(obj);
		}

		#endregion

		#region Static Functions For Test

		/// <summary>
		/// Call this function to stop the prerequisite thread
		/// </summary>
		/// <param name="behaviour">determine the behaviour of this function call.</param>
		public static void StopPrerequisiteThread(ShutdownBehaviour behaviour)
		{
			PrerequisitePortalSigleton.StopPrerequisiteThread(behaviour);
		}

		/// <summary>
		/// Call this function to reset all prerequisites to initial state.
		/// 
		/// This means that the prerequisites (if they are not createPrerequisitePerDerivedClass)
		/// will be deleted.
		/// 
		/// ONLY USE THIS FUNCTION FOR TEST PURPOSES!!!!!
		/// </summary>
		public static void ResetPrerequisitesToInitialState_ForTest()
		{
			PrerequisitePortalSigleton.DeletePrerequisitePortal_ForTest();
		}

		#endregion

		#region private Functions

		/// <summary>
		/// The task key decides sharing: per derived class it is the target itself, otherwise the
		/// nearest class in the hierarchy that declares a matching attribute directly, so all
		/// subclasses share that one prerequisite.
		/// </summary>
		private PrerequisitePortalTask CreateTask(Type target)
		{
			if (CreatePrerequisitePerDerivedClass)
			{
				// create one class per derived class
				return new PrerequisitePortalTask(this, target);
			}
			else
			{
				Type curentTarget = target;

				// loop trough the class hierachy.
				while (curentTarget != null)
				{
					// Inherited is false here so only the attribute declared on this exact class
					// is seen; with true the walk would stop at the first (most derived) class.
					var attributes = curentTarget.GetCustomAttributes(typeof(PrerequisiteAttribute), false);
					if (attributes != null)
					{
						foreach (var attr in attributes)
						{
							// ok we found one!
							if (this.Match(attr))
							{
								return new PrerequisitePortalTask(this, curentTarget);
							}
						}
					}
					curentTarget = curentTarget.BaseType;
				}

				// Reached only if no class in the chain declares a matching attribute, which
				// cannot happen when this attribute was found on the target.
				throw new InvalidOperationException();
			}
		}

		private T GetPrerequisite<T>(Type target) where T : class
		{
			// Blocks the caller until the portal has produced the prerequisite.
			return (T)PrerequisitePortalSigleton.Instance.CreatePrerequisiteWaitForResult(
								CreateTask(target));
		}

		private void EnqueuePrerequisite(Type target, int priority)
		{
			// Returns at once; the portal builds the prerequisite later in priority order.
			PrerequisitePortalSigleton.Instance.CreatePrerequisiteAsyncEnqueue(CreateTask(target), priority);
		}

		#endregion

	}
}
