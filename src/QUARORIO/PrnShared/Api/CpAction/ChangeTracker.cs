/*
 * Records whether a tracked object has been modified since changes were last accepted. Assigning a
 * different Current, or any PropertyChanged event from an INotifyPropertyChanged value, sets
 * IsChanged and raises Changed. GetCurrentAndAcceptChanges stores a clone in Old, clears the flag
 * and raises Accepted. The untyped IChangeTracker members forward to the typed ones.
 */
using QUARORIO.PrnShared.Common.Serialization;
using System;
using System.ComponentModel;



namespace QUARORIO.PrnShared.Api.CpAction
{

	public class ChangeTracker<T> : IChangeTracker where T : class
	{
		#region Variables / Properties

		private bool isChanged = false;
		private T old;

		private T current;
		public T Current
		{
			get { return current; }
			set
			{
				// With T constrained to class, this is a reference comparison, so re-assigning the
				// same instance raises no event.
				if (current == value) return;
				var c = (current as INotifyPropertyChanged);
				// Detach from the outgoing value so that its later edits no longer mark this
				// tracker as changed.
				if (c != null) c.PropertyChanged -= casted_PropertyChanged;
				current = value;
				c = (current as INotifyPropertyChanged);
				if (c != null) c.PropertyChanged += casted_PropertyChanged;
				OnChanged();
			}
		}

		public T Old
		{
			get { return old; }
			protected set { old = value; }
		}
		#endregion

		#region Methods
		public T GetCurrentAndAcceptChanges()
		{
			// Old is updated before OnAccepted runs, so Accepted handlers already see the new
			// snapshot.
			this.Old = Cloner.CloneByXmlSrialization<T>(this.Current);
			OnAccepted();
			return this.Current;
		}
		#endregion


		#region IChangeTracker

		public event EventHandler<ChangedEventArgs<T>> Changed;
		public event EventHandler<ChangedEventArgs<T>> Accepted;

		#region Implementation of IChangeTracker

		object IChangeTracker.Current
		{
			get { return Current; }
			// A value that is not a T throws InvalidCastException, while null passes through.
			set { Current = (T)value; }
		}

		object IChangeTracker.GetCurrentAndAcceptChanges()
		{
			return GetCurrentAndAcceptChanges();
		}
		#endregion


		#endregion

		public bool IsChanged
		{
			get { return isChanged; }
		}

		void casted_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnChanged();
		}

		protected void OnChanged()
		{
			isChanged = true;

			// Raised on every edit, including when IsChanged is already true.
			if (Changed != null) Changed(this, new ChangedEventArgs<T>(Current));
		}
		protected void OnAccepted()
		{
			isChanged = false;
			if (Accepted != null) Accepted(this, new ChangedEventArgs<T>(Current));
		}
	}
}
