using System;
using System.Collections.Generic;
using System.Drawing;
using static QUARORIO.Controls.ScreenEdit;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls
{
	/// <summary>
	/// List view item which is used with screen set control
	/// </summary>
	public class ScreenSetListViewItem
	{
		#region fields

		private Guid mId = Guid.Empty;

		private bool mScreenColourVisible = true;
		private Color mScreenColour = Color.Transparent;
		private string mColourName = String.Empty;
		private ScreenSizeUnit mFormatUnit;
		/// <summary>
		/// Double.Epsilon is the smallest positive double, so both the format value and its minimum
		/// start just above zero rather than at zero.
		/// </summary>
		private double mFormatValue = Double.Epsilon;
		private double mMinFormatValue = Double.Epsilon;
		/// <summary>
		/// No upper limit by default; the row control's own maximum defaults to 10000.
		/// </summary>
		private double mMaxFormatValue = Double.MaxValue;
		/// <summary>
		/// Null by default; fill it to supply the choices for the combo style angle editor.
		/// </summary>
		private double[] mAngleValues;
		private double mAngleValue;
		private double mMinAngleValue = 0;
		/// <summary>
		/// Defaults allow the full 0 to 360 range; when passed to the row control, maxima at or
		/// below 89.5 are raised to 89.5.
		/// </summary>
		private double mMaxAngleValue = 360;
        private QUARORIO.CPTypes.Types.DotForm mDotShape;

		/// <summary>
		/// Left at the enum default unless set; the row control itself starts in Combo mode.
		/// </summary>
		private ScreenSetParameterAngleSubItem.AngleEditMode mAngleEditModeStyle;
		#endregion

		#region properties

		public Guid Id
		{
			get { return mId; }
			set { mId = value; }
		}

		/// <summary>
		/// Visibility of screen colour (cell color)
		/// </summary>
		public bool ScreenColourVisible
		{
			get { return mScreenColourVisible; }
			set { mScreenColourVisible = value; }
		}

		/// <summary>
		/// Screen colour (cell color)
		/// </summary>
		public Color ScreenColour
		{
			get { return mScreenColour; }
			set { mScreenColour = value; }
		}

		/// <summary>
		/// Displayed text of colour sub item
		/// </summary>
		public string ColourName
		{
			get { return mColourName; }
			set { mColourName = value; }
		}

		/// <summary>
		/// Unit of format sub item
		/// </summary>
		public ScreenSizeUnit FormatUnit
		{
			get { return mFormatUnit; }
			set { mFormatUnit = value; }
		}

		/// <summary>
		/// Displayed value of format sub item 
		/// </summary>
		public double FormatValue
		{
			get { return mFormatValue; }
			set { mFormatValue = value; }
		}

		/// <summary>
		/// Minimal value of format sub item
		/// </summary>
		public double MinFormatValue
		{
			get { return mMinFormatValue; }
			set { mMinFormatValue = value; }
		}

		/// <summary>
		/// Maximal value of format sub item
		/// </summary>
		public double MaxFormatValue
		{
			get { return mMaxFormatValue; }
			set { mMaxFormatValue = value; }
		}

		/// <summary>
		/// Angle values for combo box type of angle sub item
		/// </summary>
		public double[] AngleValues
		{
			get { return mAngleValues; }
			set { mAngleValues = value; }
		}

		/// <summary>
		/// Actual angle value of angle sub item
		/// </summary>
		public double AngleValue
		{
			get { return mAngleValue; }
			set { mAngleValue = value; }
		}

		/// <summary>
		/// Minimal angle value of angle sub item
		/// </summary>
		public double MinAngleValue
		{
			get { return mMinAngleValue; }
			set { mMinAngleValue = value; }
		}

		/// <summary>
		/// Maximal value of angle sub item
		/// </summary>
		public double MaxAngleValue
		{
			get { return mMaxAngleValue; }
			set { mMaxAngleValue = value; }
		}

		/// <summary>
		/// E d i t    m o d e   of angle sub item
		/// </summary>
		public ScreenSetParameterAngleSubItem.AngleEditMode AngleEditModeStyle
		{
			get { return mAngleEditModeStyle; }
			set { mAngleEditModeStyle = value; }
		}

		public QUARORIO.CPTypes.Types.DotForm DotShape
		{
			get 	{ return mDotShape; 	}
	        set  	{ mDotShape = value; 	}
		}

		#endregion

	}
}
