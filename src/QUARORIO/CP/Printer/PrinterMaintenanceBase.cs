/*
 * Base for printer maintenance classes, holding the owning printer and a status. RunMaintenance
 * scans the concrete subclass's public properties for a single MaintenanceAttribute matching the
 * requested function and starts it by assigning "Start".
 */
using System;
using System.Reflection;

using QUARORIO.Printers;

namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// The abstract base class for the maintenance classes of all printers.
	/// </summary>
	public abstract class PrinterMaintenanceBase
	{
		public static readonly Guid CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID	= Guid.Parse("99999999-9999-9999-9999-999999999999");
		public static readonly Guid DISABLED_CALIBRATIONS_FOR_MEDIA_ID		= Guid.Empty;

		private readonly PrinterBase _parent;
		protected PrinterMaintenanceBase(PrinterBase parent)
		{
			_parent = parent;
		}

		public PrinterBase Parent
		{
			get { return _parent; }
		}

		private MaintenanceStatus _status;
		public MaintenanceStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public abstract override string ToString();

		public virtual bool RunMaintenance(MaintenanceFunctions fct)
		{
			PropertyInfo[] pl = GetType().GetProperties();
			foreach(PropertyInfo p in pl)
			{
				object[] attrs = p.GetCustomAttributes(typeof(MaintenanceAttribute), false);
				// Properties with no attribute, or with more than one, are skipped.
				if(attrs.Length == 1)
				{
					MaintenanceAttribute attr = (MaintenanceAttribute)attrs[0];
					if(attr.Fct == fct)
					{
						// Only the first match is set; a property whose type cannot take a string
						// makes SetValue throw.
						p.SetValue(this, "Start", null);
						return true;
					}
				}
			}
			return false;
		}
	}
}
