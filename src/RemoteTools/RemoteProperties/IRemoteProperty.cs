using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace RemoteTools.RemoteProperties
{
	/// <summary>
	/// Interface is implemented by classes, which hold link to existing property on any object instance.
	/// </summary>
	/// <seealso cref="RemoteProperty" />
	public interface IRemoteProperty
    {
        /// <summary>
		/// Gets the name of the property.
		/// </summary>
		string Name { get; }
        /// <summary>
        /// Get the property display name
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// Gets the property description.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Gets the property category.
        /// </summary>
        string Category { get; }
        /// <summary>
		/// Gets a value indicating whether this instance is read only.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
		/// </value>
		bool ReadOnly { get; }
        /// <summary>
		/// Gets the type of the property.
		/// </summary>
		/// <value>
		/// The <see cref="System.Type" /> of the property.
		/// </value>
		System.Type PropertyType { get; }
        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        IList<RemoteListItem> Values { get; }

        /// <summary>
		/// Sets the value of property.
		/// </summary>
		/// <param name="value">
		/// New value of the property.
		/// </param>
		void Set(object value);
		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		/// <returns>
		/// Value of the property.
		/// </returns>
		object Get();
	}
}
