/*
 * Holds a current value of type T and lets it change only along the from/to pairs given at
 * construction, throwing StateTransitionException for any other move. PromoteIf checks the
 * condition and the allowed list and swaps the value under a lock on the instance. It calls
 * OnStateChanged only after the lock is released. A request for the value already held does
 * nothing and returns false.
 */
using System;
namespace QUARORIO.PrnShared.Common.CpAction {

	public class ChangeableState<T> : State<T> {
		public class StateTransition {
			private T from;
			private T to;
			public StateTransition(T from, T to) {
				this.from = from;
				this.to = to;
			}
			public override bool Equals(object obj) {
				ChangeableState<T>.StateTransition stateTransition = obj as ChangeableState<T>.StateTransition;
				return stateTransition != null && this.from.Equals(stateTransition.from) && this.to.Equals(stateTransition.to);
			}
			/// <summary>
			/// The XOR gives A→B and B→A the same hash, but Equals still tells them apart because
			/// it compares each endpoint in order.
			/// </summary>
			public override int GetHashCode() {
				return this.from.GetHashCode() ^ this.to.GetHashCode();
			}
			public override string ToString() {
				return string.Format("From {0} to {1}", this.from.ToString(), this.to.ToString());
			}
		}

		public class AllowedStateTransitions {
			private ChangeableState<T>.StateTransition[] list;
			public AllowedStateTransitions(ChangeableState<T>.StateTransition[] list) {
				this.list = list;
			}
			public bool IsAllowed(ChangeableState<T>.StateTransition request) {
				// This is a linear scan of the array, so an empty list refuses every transition.
				return Array.Exists<ChangeableState<T>.StateTransition>(this.list, (ChangeableState<T>.StateTransition t) => t.Equals(request));
			}
			public void Guard(ChangeableState<T>.StateTransition request) {
				if (!this.IsAllowed(request)) {
					throw new StateTransitionException(string.Format("Unallowed state transition {0}", request.ToString()));
				}
			}
		}

		private ChangeableState<T>.AllowedStateTransitions allowedTransitions;

		public ChangeableState(ChangeableState<T>.StateTransition[] list) {
			this.allowedTransitions = new ChangeableState<T>.AllowedStateTransitions(list);
		}

		public void Promote(T newState) {
			this.PromoteIf(null, newState);
		}

		public bool PromoteIf(Predicate<T> condition, T newState) {
			bool promoted = false;
			// This early check avoids taking the lock for a no-op. It is repeated inside the lock
			// because another thread may change currState in between.
			if (!newState.Equals(this.currState)) {
				T oldState;
				lock (this) {
					oldState = this.currState;
					// The condition sees the old state while the lock is held, so no other
					// promotion can slip in between the test and the assignment.
					if (!newState.Equals(oldState) && (condition == null || condition(oldState))) {
						// Guard throws before currState is assigned, so a refused transition
						// leaves the state unchanged.
						this.allowedTransitions.Guard(new ChangeableState<T>.StateTransition(oldState, newState));
						this.currState = newState;
						promoted = true;
					}
				}
				// OnStateChanged runs outside the lock, so handlers do not hold it while they run.
				if (promoted) {
					this.OnStateChanged(oldState, newState);
				}
			}
			return promoted;
		}
	}
}
