using System;
using System.Reflection;
using BasicTools.Logging;
using System.Collections.Generic;

namespace CacheTest.Caliset
{
    /// <summary>This class compares two objects against each other</summary>
    [Log("UnitTest")]
    public class ObjectComparer
    {
        #region Delegates

        public delegate void ComparingDelegate(System.Reflection.PropertyInfo parentProperty, object o1, object o2);
        /// <summary>
        /// A public field rather than an event, so a caller can replace or clear it. It is called
        /// for every same-typed pair before the Equals check, including primitives and pairs that
        /// turn out equal.
        /// </summary>
        public ComparingDelegate Comparing;

        #endregion

        #region Members

        /// <remarks>
        /// In type of <see cref="System.Reflection.PropertyInfo"/>s we rely on the fact that <see cref="System.Type.GetProperties"/> returns
        /// exactly the same <see cref="System.Reflection.PropertyInfo"/> objects if called on the same type.
        public readonly IList<PropertyInfo> ExcludeProperties = new List<PropertyInfo>();

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Traverses through two objects comparing the public property values down to the primitive level
        /// comparing them using the equals comparer.
        /// If references are found in the graph of the first object, the same reference must be pointed to in the second object
        /// graph too. That is a foreign context is not allowed, a <see cref="InvalidRecursion">InvalidRecursion</see> is
        /// raised
        /// </summary>
        /// <param name="o1">First object</param>
        /// <param name="o2">Second object</param>
        /// <returns>true if the two objects are equal (the compare recursion must be stopped) otherwise false.</returns>
        public bool Traverse(object o1, object o2)
        {
            // A fresh context per call, so references registered by an earlier Traverse call never
            // count as already seen.
            ObjectComparer.TraversationContext ctx = new TraversationContext();
            return DoTraverse(ctx, null, o1, o2);
        }

        #endregion

        #region Private

        private bool DoTraverse(TraversationContext ctx, 
                                System.Reflection.PropertyInfo parentProperty,
                                object o1,
                                object o2)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "Traversing \"" + o1 +
                                                          "\" and \"" + o2 + "\"");
            bool result = false;
            // Exactly one side is null. This is reported as a value mismatch, not a type mismatch,
            // because the null side has no type.
            if ((o1 == null) != (o2 == null))
            {
                result = this.OnValueMismatch(new ValueMismatchEventArgs(parentProperty, o1, o2));
            }
            else if (o1 == null)
            {
                // Both sides null counts as a match.
                result = true;
            }
            else if (o1.GetType().Equals(o2.GetType()))
            {
                // Fires before Equals, so listeners see pairs that end up equal as well.
                this.OnComparing(parentProperty, o1, o2);
                if (o1.Equals(o2))
                {
                    result = true;
                }
                else
                {
                    System.Type t1 = o1.GetType();

                    // Strings are caught here before the IEnumerable branch, so they are compared
                    // as values and never walked character by character.
                    if (t1.IsPrimitive || t1.IsEnum || o1 is string || o1 is decimal)
                    {
                        result = this.OnValueMismatch(new ValueMismatchEventArgs(parentProperty, o1, o2));
                    }
                    else
                    {
                        // Both calls always run, so o1 and o2 are each registered even when the
                        // other side decides the outcome.
                        TraversationContext.Seen refContext = ctx.CheckReference(o1, TraversationContext.Context.Object1);
                        TraversationContext.Seen compareContext = ctx.CheckReference(o2, TraversationContext.Context.Object2);
                        // Both objects were already reached in their own graph. They are taken as
                        // matching without comparing again, which is what stops cycles from
                        // recursing forever.
                        if (refContext == TraversationContext.Seen.OwnContext && compareContext == TraversationContext.Seen.OwnContext)
                        {
                            result = true;
                        }
                        else if (refContext == TraversationContext.Seen.Nowhere && compareContext == TraversationContext.Seen.Nowhere)
                        {
                            // A type with no readable, non-indexed properties leaves match true.
                            bool match = true;

                            PropertyInfo[] properties = t1.GetProperties();
                            foreach (PropertyInfo property in properties)
                            {
                                // Indexers are skipped because GetValue with null index arguments
                                // cannot read them, and write-only properties are skipped because
                                // they cannot be read.
                                if (property.CanRead && property.GetIndexParameters().Length == 0)
                                {
                                    bool exclude = false;
                                    foreach (PropertyInfo excludedProperty in this.ExcludeProperties)
                                    {
                                        // Relies on GetProperties returning equal PropertyInfo
                                        // objects for the same type, as the ExcludeProperties
                                        // remarks state.
                                        if (excludedProperty.Equals(property))
                                        {
                                            exclude = true;
                                            break;
                                        }
                                    }
                                    if (!exclude)
                                    {
                                        object p1 = property.GetValue(o1, null);
                                        object p2 = property.GetValue(o2, null);
                                        match = this.DoTraverse(ctx, property, p1, p2);
                                        if (!match)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            result = match;

                            // Elements are compared after the properties. This runs even when a
                            // property already mismatched, and then it can only keep result false.
                            if (o1 is System.Collections.IEnumerable)
                            {
                                System.Collections.IEnumerator en1 = (o1 as System.Collections.IEnumerable).GetEnumerator();
                                System.Collections.IEnumerator en2 = (o2 as System.Collections.IEnumerable).GetEnumerator();
                                while (true)
                                {
                                    bool en1HasNext = en1.MoveNext();
                                    bool en2HasNext = en2.MoveNext();

                                    // The collections have different lengths. If a handler clears
                                    // AbortTraversation, the loop continues and raises one event
                                    // per surplus element without traversing it. For example, 3
                                    // against 5 elements raises two events.
                                    if (en1HasNext != en2HasNext)
                                    {
                                        if(!this.OnValueMismatch(new ValueMismatchEventArgs(parentProperty, o1, o2)))
                                        {
                                            result = false;
                                            break;
                                        }
                                        continue;
                                    }

                                    // Both enumerators are exhausted together, so all elements
                                    // were compared.
                                    if (!en1HasNext)
                                    {
                                        break;
                                    }

                                    // Elements are reported under the property that holds the
                                    // collection, since they have no property of their own.
                                    if (!this.DoTraverse(ctx, parentProperty, en1.Current, en2.Current))
                                    {
                                        // no need to compare the next pair
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Either side was reached from the other graph, or only one side was
                            // seen before. For example, o1.A=X and o2.A=Y, then o1.B=Y and o2.B=Z,
                            // puts Y in the wrong context.
                            result = this.OnInvalidRecursion(new InvalidRecursionEventArgs(parentProperty, o1, o2));
                        }
                    }

                }
            }
            else
            {
                // Both sides are non-null here, which TypeMismatchEventArgs needs for its GetType
                // calls.
                result = this.OnTypeMismatch(new TypeMismatchEventArgs(parentProperty, o1, o2));
            }
            GenericTrace.StaticTraceIf(!result, this, TraceLevels.Verbose, "Objects do not match");
            return result;
        }
        #endregion Private

        #endregion Methods

        #region Nested Types

        public class BaseEventArgs:EventArgs
        {
            public readonly object Object1;
            public readonly object Object2;
            public readonly System.Reflection.PropertyInfo InProperty;

            /// <summary>
            /// Decides wether or not to stop the lookup after emitting the event. The default is <see><c>true</c></see>
            /// </summary>
            public bool AbortTraversation = true;

            public BaseEventArgs(System.Reflection.PropertyInfo parentProperty, object o1, object o2)
            {
                this.Object1 = o1;
                this.Object2 = o2;
                this.InProperty = parentProperty;
            }
        }

        public class TypeMismatchEventArgs:BaseEventArgs
        {
            public readonly Type Type1;
            public readonly Type Type2;

            public TypeMismatchEventArgs(System.Reflection.PropertyInfo parentProperty, object o1, object o2)
                : base(parentProperty, o1, o2)
            {
                // Only built after both null checks, so o1 and o2 are non-null.
                this.Type1 = o1.GetType();
                this.Type2 = o2.GetType();
            }
        }
        public class ValueMismatchEventArgs : BaseEventArgs
        {
            public ValueMismatchEventArgs(System.Reflection.PropertyInfo parentProperty, object o1, object o2) :
                base(parentProperty, o1, o2)
            {
            }
        }

        public class InvalidRecursionEventArgs : BaseEventArgs
        {
            public InvalidRecursionEventArgs(System.Reflection.PropertyInfo parentProperty, object o1, object o2) :
                base(parentProperty, o1, o2)
            {
                
            }
        }

        /// <summary>
        /// Keeps track of the references seen so far and decides wether
        /// two references could be identical or if it is not possible for them to be identical.
        /// That may be the case if a reference pointing to one seen refereced object is 
        /// reachable via an outer context, but not via the same, in the other graph
        /// </summary>
        private class TraversationContext
        {
            /// <summary>
            /// Checks/registers a reference to the given object in a given context
            /// </summary>
            /// <param name="o">Object which is pointed to.</param>
            /// <param name="c">Context in which the o was referenced</param>
            /// <returns>
            /// <para><see cref="Seen.OwnContext"/> if the referenced object was in one context (1 or 2/ this or "other") and the given contest was this context too
            /// or</para>
            /// <para><see cref="Seen.ForeignContext"/> if the referenced object was in one context (1 or 2/ this or "other") and the given contest was the foreign/other context
            /// or</para>
            /// <para><see cref="Seen.Nowhere"/> if the referenced object was not seen yet. In that case the given context is 
            /// attached to it.</para>
            /// </returns>
            public Seen CheckReference(object o, Context c)
            {
                Context ownContext;
                // The dictionary compares keys by reference, so distinct objects that compare
                // equal are tracked as separate references.
                if (this._allReferences.TryGetValue(o, out ownContext))
                {
                    if (c != ownContext)
                    {
                        return Seen.ForeignContext;
                    }
                    else
                    {
                        return Seen.OwnContext;
                    }
                }
                else
                {
                    // The first sighting fixes the context for the object for the rest of the
                    // traversal.
                    this._allReferences.Add(o, c);
                }
                return Seen.Nowhere;
            }

            private System.Collections.Generic.Dictionary<object, Context> _allReferences =
                new System.Collections.Generic.Dictionary<object, Context>(QUARORIO.Caching.Controllers.SyncReflector.ReferenceComparer.Instance);

            public enum Context
            {
                Object1,
                Object2
            }

            public enum Seen
            {
                Nowhere,
                OwnContext,
                ForeignContext
            };
        }
        #endregion

        #region Eventhandling

        public event System.EventHandler<TypeMismatchEventArgs> TypeMismatch;

        public event System.EventHandler<ValueMismatchEventArgs> ValueMismatch;

        public event System.EventHandler<InvalidRecursionEventArgs> InvalidRecursion;

        /// <summary>
        /// Emits the given event
        /// Call this method when the two objects are compared and their types match
        /// </summary>
        /// <param name="e">Event argument to emit</param>
        protected bool OnTypeMismatch(TypeMismatchEventArgs e)
        {
            if (TypeMismatch != null)
            {
                TypeMismatch(this, e);
            }
            // True means continue. A handler turns a mismatch into a pass by setting
            // AbortTraversation to false.
            return !e.AbortTraversation;
        }

        /// <summary>
        /// Emits the given event
        /// Call this method when the two objects are compared and their types match but their values dont
        /// Comparing primitive types, there objects should always simply call/invoke the equals method
        /// </summary>
        /// <param name="e">Event argument to emit</param>
        protected bool OnValueMismatch(ValueMismatchEventArgs e)
        {
            if (ValueMismatch != null)
            {
                ValueMismatch(this, e);
            }
            return !e.AbortTraversation;
        }

        protected bool OnInvalidRecursion(InvalidRecursionEventArgs e)
        {
            if (InvalidRecursion != null)
            {
                InvalidRecursion(this, e);
            }
            return !e.AbortTraversation;
        }

        protected void OnComparing(System.Reflection.PropertyInfo parentProperty, object o1, object o2)
        {
            if (this.Comparing != null)
            {
                this.Comparing(parentProperty, o1, o2);
            }
        }

        #endregion
    }
}
