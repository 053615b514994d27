/*
 * Windows Forms property-editing support. The file defines an attribute that names an editor type
 * and a parameter string for a property, a NumericUpDown that raises an EnterKey event when Return
 * is pressed, and an empty UITypeEditor subclass.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices; 
using System.Security.Permissions; 
using QUARORIO.Tools.Attributes; 

namespace QUARORIO.Controls.PropertyControls
{
	/// <summary>
	/// Marks a property with an editor type and a parameter string. The Quarorio and Custom
	/// property pairs both return the same constructor arguments.
	/// </summary>
	[Guid("569BE5C8-F643-4b2d-B09C-BFFA0B84C89A")]
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class QUARORIOEditorAttribute : QUARORIOAttribute
	{
		#region Fields (4) 

        private Type _quarorioEditorType;
        private String _quarorioEditorParams;
         
        private Type _customEditorType;
        private String _customEditorParams;

        #endregion Fields 

        #region Properties (4) 

        public Type CustomEditorType
        {
            get { return _customEditorType;}
        }

        public string CustomEditorParams
        {
            get { return _customEditorParams;}
        }
        public Type QuarorioEditorType
        {
            get { return _quarorioEditorType; }
        }

        public string QuarorioEditorParams
        {
            get { return _quarorioEditorParams; }
        }

        #endregion Properties 

        #region Constructors (1) 

        public QUARORIOEditorAttribute(Type customEditorType, String customEditorParams)
		{
            _quarorioEditorType = customEditorType;
            _quarorioEditorParams = customEditorParams;
            _customEditorParams = customEditorParams;
            _customEditorType = customEditorType;
		}

        #endregion Constructors 
	}

	[Guid("E05D6B8C-2D76-4e06-B349-1C52DCC41E86")]
	public class SpinNumericUpDown : NumericUpDown 
	{
		/// <summary>
		/// Return is handled before the base class sees it. Returning true consumes the key, so the
		/// base handling does not run; every other key passes through unchanged.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted=true)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) 
		{
			if (keyData == Keys.Return)
			{
				OnEnterKey(new EventArgs());				
				return true; 
			}
			return base.ProcessCmdKey(ref msg, keyData); 
		}
		public event EventHandler<EventArgs> EnterKey;

        /// <summary>
        /// Raises EnterKey only when handlers are attached. The method is virtual so subclasses can
        /// change or extend it.
        /// </summary>
        protected virtual void OnEnterKey(EventArgs e)
        {
			if (EnterKey != null)
			{
				EnterKey(this, e);
			}
		}
	}

    [Guid("08CB662E-0DAE-48b2-ACDE-AE7E99191828")]
    [SuppressMessage("Microsoft.Security", "CA2122")]
    public class GMGUITypeEditor : UITypeEditor
    {

    }
}
