/*
 * Carries the IDs of changed entities; a single ID is wrapped in a one-element array.
 */
using System;

namespace QUARORIO.CP.DatabaseTab
{
	public class EntityChangedEventArgs : EventArgs
	{
		public EntityChangedEventArgs(Guid entity)
		{
            Entities = new [] { entity };
		}

        public EntityChangedEventArgs(Guid[] entity)
        {
            Entities = entity;
        }

		public Guid[] Entities { get; private set; }
	}
}
