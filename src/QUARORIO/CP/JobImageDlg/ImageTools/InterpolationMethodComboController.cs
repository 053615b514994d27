/*
 * Supplies the data for a scale-option combo box. Init fills a BindingSource with one ComboItem
 * per ScaleOption enum value, each labelled with a localized text. A bound combo reads the items
 * through the static display and value member names. The controller keeps the chosen option and
 * raises SelectedScaleOptionChanged only when it actually changes. Dispose releases the
 * BindingSource.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    /// <summary>
    /// Controller for InterpolationMethodCombo in JobInformationPage
    /// </summary>
    internal class InterpolationMethodComboController : IDisposable
    {
        /// <summary>
        /// Raised only from the SelectedScaleOption setter, and only when the value differs.
        /// </summary>
        public event EventHandler SelectedScaleOptionChanged;
        
        #region properties
        public BindingSource TheScaleOption
        {
            get
            {
                return m_scaleOption;
            }
        }

        /// <summary>
        /// The item member names a bound combo reads for its display text ("Name") and its value
        /// ("ID").
        /// </summary>
        public static string ScaleOptionDisplayMember
        {
            get { return "Name"; }
        }

        public static string ScaleOptionValueMember
        {
            get { return "ID"; }
        }

        public ScaleOption SelectedScaleOption
        {
            get { return m_selectedScaleOption; }
            set
            {
                // Setting the same value again, for example when binding writes back the current
                // selection, raises no event.
                if (m_selectedScaleOption == value)
                    return;
                m_selectedScaleOption = value;
                if (SelectedScaleOptionChanged != null)
                    SelectedScaleOptionChanged(this, new EventArgs());
            }
        }
        
        #endregion

        #region fields
        
        private BindingSource m_scaleOption = new BindingSource();

        private ScaleOption m_selectedScaleOption;
        #endregion

        #region constructur
        public InterpolationMethodComboController()
        {
        }
        #endregion

        #region public voids
        
        /// <summary>
        /// Init
        /// </summary>
        public void Init()
        {
            // Each call appends a full set of items to the binding source without clearing it
            // first.
            FillInterpolationMethodCombo();
        }
        
        #endregion
        #region private voids

        /// <summary>
        /// Fill InterpolationMethodCombo
        /// </summary>
        private void FillInterpolationMethodCombo()
        {
            ArrayList integerValuesList = new ArrayList();
            Type type = typeof(ScaleOption);

            // GetNames and GetValues both order by underlying value, so index i pairs a name with
            // its own value.
            string[] aryName = Enum.GetNames(type);
            if (aryName == null)
                return;

            int length = aryName.Length;
            if (length <= 0)
                return;

            Array values = Enum.GetValues(type);
            if (values == null)
                return;

            // A length mismatch would break that index pairing, so the list is left unfilled.
            if (values.Length != length)
                return;

            for (int i = 0; i < length; i++)
            {
                string enumName = aryName[i].ToString();
                string enumValue = string.Empty;

                // Matching is done on the name string; for example, "stBilinear" maps to
                // Resources.ScaleOption_Bilinear.
                enumValue = GetUIStringForInterpolationMethodEnum(enumName);
                ComboItem<ScaleOption> comboItem = new ComboItem<ScaleOption>((ScaleOption)values.GetValue(i), enumValue);
                m_scaleOption.Add(comboItem);
            }
        }

        private string GetUIStringForInterpolationMethodEnum(string enumName)
        {
            if(enumName == ScaleOption.stBicubic.ToString())
            {
                return Resources.ScaleOption_Bicubic;
            }
           
            if (enumName == ScaleOption.stBilinear.ToString())
            {
                return Resources.ScaleOption_Bilinear;
            }
            
            if (enumName == ScaleOption.stRepeatPixel.ToString())
            {
                return Resources.ScaleOption_RepeatPixel;
            }
            
            if (enumName == ScaleOption.stSuperSamp.ToString())
            {
                return Resources.ScaleOption_SuperSamp;
            }

            // Any ScaleOption member without a branch above still gets an item, labelled "n.n.".
            return "n.n.";
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Releases the binding source; the controller should not be used afterwards.
            this.m_scaleOption.Dispose();
        }

        #endregion
    }
}
