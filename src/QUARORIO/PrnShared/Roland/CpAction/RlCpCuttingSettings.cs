/*
 * Holds the blade and perforation settings for a Roland cut job, with defaults that apply until
 * changed, and can copy them from another settings object and write them as an XML fragment.
 * CopyFrom fills every property from a source that implements IRlCpCuttingSettings.
 * DeviceConfiguration builds its text from the current property values each time it is read. The
 * properties are virtual, so subclasses can change what they return, and DeviceConfiguration reads
 * through them.
 */
using System.Text;
using QUARORIO.CPTypes.Printer.Cutting;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	public class RlCpCuttingSettings : IRlCpCuttingSettings
	{
		private BladeType _currentBlade = BladeType.Soft;
		private int _cutomSettings = 1;
		/// <summary>
		/// The default offset of 0.25 is written as 250 by DeviceConfiguration, because that getter
		/// multiplies by 1000.
		/// </summary>
		private double _offset = 0.25;
		private int _pressure = 50;
		private int _speed = 30;
		private int _cutPasses = 1;
		private double _perforationCutLenght = 15;
		private double _perforationBarLenght = 3;
		private int _perforationBarPressure = 50;

		private string _currentBladeName;
		private bool _isPreference;

		private bool _usePerforation;
	

		/// <summary>
		/// Gets or Sets the blade name.
		/// </summary>
		public string CurrentBladeName
		{
			get { return this._currentBladeName; }
			set { this._currentBladeName = value; }
		}

		/// <summary>
		/// Gets or Sets the enumerated blade type.
		/// </summary>
		public BladeType CurrentBlade
		{
			get { return this._currentBlade; }
			set { this._currentBlade = value; }
		}

		public bool IsPreference
		{
			get { return this._isPreference; }
			set { this._isPreference = value; }
		}

		/// <summary>
		/// Gets or Sets the custom settings. 
		/// For CutPro it switches between high and low blade pressure
		/// for RL it first chooses blade settings from the blade table then modifies
		/// with this variable
		/// </summary>
		public int CustomSettings
		{
			get { return this._cutomSettings; }
			set { this._cutomSettings = value; }
		}
		#region IRlCpCuttingSettings Members

		public virtual double Offset
		{
			get { return this._offset; }
			set { this._offset = value; }
		}

		public virtual int Pressure
		{
			get { return this._pressure; }
			set { this._pressure = value; }
		}

		public virtual int Speed
		{
			get { return this._speed; }
			set { this._speed = value; }
		}

		public virtual int CutPasses
		{
			get { return this._cutPasses; }
			set { this._cutPasses = value; }
		}

		public virtual bool UsePerforation
		{
			get { return this._usePerforation; }
			set { this._usePerforation = value; }
		}

		public virtual double PerforationCutLenght
		{
			get { return this._perforationCutLenght; }
			set { this._perforationCutLenght = value; }
		}

		public virtual double PerforationBarLenght
		{
			get { return this._perforationBarLenght; }
			set { this._perforationBarLenght = value; }
		}

		public virtual int PerforationBarPressure
		{
			get { return this._perforationBarPressure; }
			set { this._perforationBarPressure = value; }
		}

		#endregion

		#region ICpCuttingSettings Members

		public void CopyFrom(ICuttingSettings settings)
		{
			// A source that does not implement IRlCpCuttingSettings, including null, leaves every
			// field unchanged, so a plain ICuttingSettings copies nothing.
			if (settings is IRlCpCuttingSettings)
			{
				IRlCpCuttingSettings rcs = settings as IRlCpCuttingSettings;
				this.CurrentBladeName = rcs.CurrentBladeName;
				this.CustomSettings = rcs.CustomSettings;

				// CurrentBlade and IsPreference are read through the ICuttingSettings view of the
				// same source object.
				this.CurrentBlade = settings.CurrentBlade;
				this.IsPreference = settings.IsPreference;

				this.Offset = rcs.Offset;
				this.Pressure = rcs.Pressure;
				this.Speed = rcs.Speed;
				this.CutPasses = rcs.CutPasses;

				this.UsePerforation = rcs.UsePerforation;
				this.PerforationCutLenght = rcs.PerforationCutLenght;
				this.PerforationBarLenght = rcs.PerforationBarLenght;
				this.PerforationBarPressure = rcs.PerforationBarPressure;
			}
		}

		#endregion

        [XmlIgnore]
        public string DeviceConfiguration
        {
            get 
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("<DeviceConfigurations><DeviceConfiguration>");

                sb.Append("<CustomSettings>" + this.CustomSettings.ToString() + "</CustomSettings>");
                // The offset is multiplied by 1000 and the int cast drops the fraction, so 0.25
                // gives 250 and 0.2509 also gives 250.
                sb.Append("<Offset>" + ((int)(this.Offset * 1000)).ToString() + "</Offset>");
                // With perforation on, the bar pressure is written here instead of the normal
                // pressure, so Pressure 50 and PerforationBarPressure 70 give 70. The bar pressure
                // is also written again in its own element below.
                sb.Append("<Pressure>" + (this.UsePerforation ? this.PerforationBarPressure : this.Pressure).ToString() + "</Pressure>");
                sb.Append("<Speed>" + this.Speed.ToString() + "</Speed>");
                sb.Append("<CutPasses>" + this.CutPasses.ToString() + "</CutPasses>");

                // bool.ToString produces True or False, with a capital first letter.
                sb.Append("<UsePerforation>" + this.UsePerforation.ToString() + "</UsePerforation>");
                sb.Append("<PerforationCutLenght>" + this.PerforationCutLenght.ToString() + "</PerforationCutLenght>");
                sb.Append("<PerforationBarLenght>" + this.PerforationBarLenght.ToString() + "</PerforationBarLenght>");
                sb.Append("<PerforationBarPressure>" + this.PerforationBarPressure.ToString() + "</PerforationBarPressure>");

                sb.Append("</DeviceConfiguration></DeviceConfigurations>");

                return sb.ToString();
            }
        }

	}
}
