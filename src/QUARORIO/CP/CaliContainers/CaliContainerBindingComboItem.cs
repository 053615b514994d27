/*
 * Wraps a calibration container binding as a combo box item, keeping the binding in Tag and an
 * optional calibrated flag, and shows the binding's name, formatted through a localized
 * calibrated-name pattern when the flag is true.
 */
using System;
using QUARORIO.CP.Definitions;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.CaliContainers
{
	public class CaliContainerBindingComboItem : ComboItem		
    {
        // static

		#region properties
		public static ComboItem CustomComboItem
		{
			// Each read builds a new item with an empty Guid and the localized Custom text as both
			// name values.
			get { return new ComboItem(Guid.Empty, Resources.Custom, Resources.Custom); }
		}

        #endregion

        // setter/getter        
        private bool? _isCalibrated;
		/// <summary>
		/// Stays null when the one-argument constructor is used, so ToString then shows the plain
		/// name.
		/// </summary>
		public bool? IsCalibrated
		{
			get { return _isCalibrated; }
		}

		#region construction
		public CaliContainerBindingComboItem(CaliContainer.Binding binding)
			: base(binding.ID, binding.Name, binding.Name)
		{
			this.Tag = binding;		
		}

		public CaliContainerBindingComboItem(CaliContainer.Binding binding, bool isCalibrated)
			: base(binding.ID, binding.Name, binding.Name)
		{
			this.Tag = binding;
            _isCalibrated = isCalibrated;
		}
		#endregion

		#region public methods

		public CaliContainer.Binding GetCaliContainerBinding()
		{
			return this.Tag as CaliContainer.Binding;
		}


        public override string ToString()
        {        	
            CaliContainer.Binding binding = GetCaliContainerBinding();

            // Only true selects the calibrated format; false and null both fall through to the
            // plain binding name.
            if (IsCalibrated != null)
			{
				if(IsCalibrated==true)
                    return String.Format(Resources.ComboBox_CaliContainer_CalibratedNameExt, binding.Name);
			}

            return binding.Name;
        }
		#endregion
	}
}
