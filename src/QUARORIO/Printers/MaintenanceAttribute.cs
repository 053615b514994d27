/*
 * Marks a property with a MaintenanceFunctions value, MaintenanceFunctions.No when none is given;
 * the value stays settable through Fct.
 */
using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Printers
{
	[AttributeUsageAttribute(AttributeTargets.Property)]
	public class MaintenanceAttribute : Attribute
	{
		private MaintenanceFunctions _fct;

		public MaintenanceAttribute():this(MaintenanceFunctions.No)
		{
		}

		public MaintenanceAttribute(MaintenanceFunctions fct)
		{
			this._fct=fct;
		}

		public MaintenanceFunctions Fct
		{
			get { return this._fct;}
			set { this._fct = value;}
		}
    }
}
